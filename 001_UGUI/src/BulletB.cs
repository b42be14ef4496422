/// <summary>
/// Weapon of pet 40001: one straight shot ahead per baseBetween seconds.
/// </summary>
public class BulletB : BulletBase
{
    /// <summary>
    /// LogicGOCache resource id of every unit this weapon makes.
    /// </summary>
    private const int UNIT_GO_ID = 53;

    private const float SHOT_SPEED = 30f;

    /// <summary>
    /// DoInit runs from the base constructor and resets mDamageMul to 1 before this body runs, so
    /// the multiplier must be set here and not earlier.
    /// </summary>
    public BulletB(UnityEngine.Transform ownerTrans, float damageMul, float gunBulletTi) : base(ownerTrans)
    {
        this.baseBetween = gunBulletTi;
        this.mDamageMul = damageMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 100;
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

            BulletUnit unit = null;
            // All units share one prefab, so any cached unit can be reused; the first one is
            // taken.
            if (mBulletUnitCacheList.Count > 0)
            {
                unit = mBulletUnitCacheList[0];
                mBulletUnitCacheList.RemoveAt(0);
            }
            else
            {
                unit = new BulletUnit();
                unit.mGOInfo = LogicGOCache.instance.GetGOInfoIns(UNIT_GO_ID);
            }

            unit.mLiveTime = 3.0f;
            unit.mCollisionSize = .4f;
            // With pBaseDamage 10 and mDamageMul 0.5, a unit deals 5.
            unit.mDamage = LogicGame.instance.pBaseDamage * mDamageMul;
            unit.mGOInfo.mTrans.position = pOwnerTrans.position;
            // Shots always fly straight along +z from the owner's position, whichever way the
            // owner faces.
            unit.mGOInfo.mTrans.forward = UnityEngine.Vector3.forward;
            unit.mBulletTypeId = mBulletTypeId;

            mBulletUnitList.Add(unit);
            // The interval is fixed at construction, unlike the gun weapons, which read
            // pBaseDamage-style values and pBaseBetweenTi each volley.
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
            BulletUnit bullet = mBulletUnitList[i];
            // The world scroll of 3 plus SHOT_SPEED gives 33 units per second forward.
            bullet.mGOInfo.mTrans.position += UnityEngine.Vector3.forward * deltaTime * 3f;
            bullet.mGOInfo.mTrans.position += bullet.mGOInfo.mTrans.forward * SHOT_SPEED * deltaTime;
            for (int j = LogicGame.instance.mEnemyActiveList.Count - 1; j >= 0; j--)
            {
                EnemyBase enemy = LogicGame.instance.mEnemyActiveList[j];
                if (enemy.pIsDead || !enemy.IfCanHurt())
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
                // The first enemy touched takes the hit and the unit is spent.
                enemy.OnHurt(bullet, 1);
                bullet.mLiveTime = 0;
                break;
            }

            // Leaving past the top edge ends the unit; it is recycled below in the same frame.
            if (bullet.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                bullet.mLiveTime = 0;
            }
            bullet.mLiveTime -= deltaTime;
            if (bullet.mLiveTime < 0)
            {
                mBulletUnitList.RemoveAt(i);
                mBulletUnitCacheList.Add(bullet);
                // The unit is parked far above the scene instead of being deactivated, until the
                // next shot reuses it.
                bullet.mGOInfo.mTrans.position = UnityEngine.Vector3.up * 1000;
            }
        }
    }
}
