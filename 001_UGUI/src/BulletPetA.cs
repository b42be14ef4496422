/// <summary>
/// Fires one spinning shot from a fixed prefab at an interval set by the constructor, while the
/// player drags and the character can fire. Each frame it also moves, collides and recycles every
/// live shot. Because all shots use the same prefab, any pooled shot can be reused, and it is taken
/// from the front of the cache list. Damage scales with the global base damage and the per-pet
/// multiplier.
/// </summary>
public class BulletPetA : BulletBase
{
    public BulletPetA(UnityEngine.Transform ownerTrans, float damageMul, float gunBulletTi) : base(ownerTrans)
    {
        this.baseBetween = gunBulletTi;
        this.mDamageMul = damageMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 101;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        mGenBulletTi -= deltaTime;
        if (mGenBulletTi < 0 && LogicGame.instance.pIsDrag && LogicGame.instance.pCharacter.IfCanFire())
        {
            if (!mFiring)
            {
                mFiring = true;
                OnStartFire();
            }

            BulletUnit l_tmpUnit = null;
            if (mBulletUnitCacheList.Count > 0)
            {
                l_tmpUnit = mBulletUnitCacheList[0];
                mBulletUnitCacheList.RemoveAt(0);
            }
            else
            {
                l_tmpUnit = new BulletUnit();
                l_tmpUnit.mGOInfo = LogicGOCache.instance.GetGOInfoIns(54);
            }

            l_tmpUnit.mLiveTime = 3.0f;
            l_tmpUnit.mCollisionSize = .4f;
            // For example, base damage 10 and a multiplier of 2 give 10*1.7*2 = 34.
            l_tmpUnit.mDamage = LogicGame.instance.pBaseDamage * 1.7f * mDamageMul;

            l_tmpUnit.mGOInfo.mTrans.position = pOwnerTrans.position;

            l_tmpUnit.mGOInfo.mTrans.forward = pOwnerTrans.forward;
            // The shot starts 35 degrees to the left of the owner's heading, turned about its own
            // y axis.
            l_tmpUnit.mGOInfo.mTrans.Rotate(0, -35, 0);
            l_tmpUnit.mBulletTypeId = mBulletTypeId;

            mBulletUnitList.Add(l_tmpUnit);
            mGenBulletTi = baseBetween;
        }
        else if (!LogicGame.instance.pIsDrag || !LogicGame.instance.pCharacter.IfCanFire())
        {
            if (mFiring)
            {
                mFiring = false;
                OnStopFire();
            }
        }

        for (int i = mBulletUnitList.Count - 1; i >= 0; i--)
        {
            var bullet = mBulletUnitList[i];
            // Adds a world +z drift of 24 units per second (3*8) plus 20 units per second along
            // the shot's own heading.
            bullet.mGOInfo.mTrans.position += UnityEngine.Vector3.forward * deltaTime * 3f * 8;
            bullet.mGOInfo.mTrans.position += bullet.mGOInfo.mTrans.forward * 20 * deltaTime;
            // Turning 20 degrees every frame brings the heading full circle every 18 frames. The
            // shot therefore loops sideways while the drift carries it upward, and the size of the
            // loop depends on frame rate.
            bullet.mGOInfo.mTrans.Rotate(0, 20, 0);
            for (int j = LogicGame.instance.mEnemyActiveList.Count - 1; j >= 0 ; j--)
            {
                var enemy = LogicGame.instance.mEnemyActiveList[j];
                if (enemy.pIsDead||!enemy.IfCanHurt())
                {
                    continue;
                }
                if (UnityEngine.Mathf.Abs(bullet.mGOInfo.mTrans.position.z - enemy.pGOInfo.mTrans.position.z) >
                    bullet.mCollisionSize + enemy.pCollisionSize)
                {
                    continue;
                }
                if (UnityEngine.Mathf.Abs(bullet.mGOInfo.mTrans.position.x - enemy.pGOInfo.mTrans.position.x) >
                    bullet.mCollisionSize + enemy.pCollisionSize)
                {
                    continue;
                }
                // Hurts only the first overlapping enemy, then sets the shot to retire this frame.
                enemy.OnHurt(bullet, 1);
                bullet.mLiveTime = 0;
                break;
            }

            if (bullet.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                bullet.mLiveTime = 0;
            }
            bullet.mLiveTime -= deltaTime;
            if (bullet.mLiveTime < 0)
            {
                mBulletUnitList.RemoveAt(i);
                mBulletUnitCacheList.Add(bullet);
                // The shot is parked far above the play area until the pool reuses it.
                bullet.mGOInfo.mTrans.position = UnityEngine.Vector3.up * 1000;
            }
        }
    }
}
