/// <summary>
/// Fires one homing shot per interval while the player drags and the character can fire, then
/// steers, moves, collides and recycles each live shot every frame. Each shot takes a target from
/// GetRandomEnemy at spawn and turns toward it at a capped rate. Once that target is gone, dead or
/// can't be hurt, the shot looks for a new one, but only after its first half second of flight. A
/// hit hurts one enemy and retires the shot in the same frame. Retired shots are pooled and, since
/// they share one prefab, reused in any order.
/// </summary>
public class BulletPetB : BulletBase
{
    public BulletPetB(UnityEngine.Transform ownerTrans, float damageMul, float gunBulletTi) : base(ownerTrans)
    {
        this.baseBetween = gunBulletTi;
        this.mDamageMul = damageMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 102;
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
                l_tmpUnit.mGOInfo = LogicGOCache.instance.GetGOInfoIns(49);
            }

            l_tmpUnit.mLiveTime = 3.0f;
            l_tmpUnit.mCollisionSize = .4f;
            // For example, base damage 10 and a multiplier of 2 give 10*1.3*2 = 26.
            l_tmpUnit.mDamage = LogicGame.instance.pBaseDamage * 1.3f * mDamageMul;

            l_tmpUnit.mGOInfo.mTrans.position = pOwnerTrans.position;

            l_tmpUnit.mGOInfo.mTrans.forward = pOwnerTrans.forward;
            // Cleared first so a pooled shot does not chase the target from its previous life.
            l_tmpUnit.mEnemy = null;
            // A null or dead result leaves the shot without a target until the retarget check in
            // the update loop finds one.
            var l_tmpEnemy = LogicGame.instance.GetRandomEnemy(0);
            if (l_tmpEnemy != null && !l_tmpEnemy.pIsDead)
            {
                l_tmpUnit.mEnemy = l_tmpEnemy;
            }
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

            // Steering ignores height because the direction is flattened to y=0. RotateTowards
            // turns at most 0.8π radians per second (about 144 degrees), which is about 2.4
            // degrees in a 1/60 s frame.
            if (bullet.mEnemy != null&&!bullet.mEnemy.pIsDead)
            {
                var l_tmpTgPos = bullet.mEnemy.pGOInfo.mTrans.position;
                var l_tmpDis = new UnityEngine.Vector3(l_tmpTgPos.x - bullet.mGOInfo.mTrans.position.x, 0,
                    l_tmpTgPos.z - bullet.mGOInfo.mTrans.position.z);
                bullet.mGOInfo.mTrans.forward = UnityEngine.Vector3.RotateTowards(bullet.mGOInfo.mTrans.forward, l_tmpDis,
                    UnityEngine.Mathf.PI * deltaTime * .8f, 0);
            }

            if (bullet.mEnemy==null||(bullet.mEnemy!=null&&(bullet.mEnemy.pIsDead||!bullet.mEnemy.IfCanHurt())))
            {
                // Life starts at 3.0, so this holds after 0.5 seconds of flight. Before then, a
                // shot without a live target keeps its current heading.
                if (bullet.mLiveTime<=3.0f-.5f)
                {
                    var l_tmpEnemy = LogicGame.instance.GetRandomEnemy(0);
                    if (l_tmpEnemy != null && !l_tmpEnemy.pIsDead)
                    {
                        bullet.mEnemy = l_tmpEnemy;
                    }
                }
                
            }

            // Adds a world +z drift of 3 units per second plus 35 units per second along the
            // steered heading.
            bullet.mGOInfo.mTrans.position += UnityEngine.Vector3.forward * deltaTime * 3f;
            bullet.mGOInfo.mTrans.position += bullet.mGOInfo.mTrans.forward * 35 * deltaTime;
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
                // Hurts only the first overlapping enemy, and the shot retires after this frame's
                // decrement.
                enemy.OnHurt(bullet, 1);
                bullet.mLiveTime = 0;
                break;
            }

            

            // Past the top edge, the shot retires the same way as after a hit.
            if (bullet.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                bullet.mLiveTime = 0;
            }
            bullet.mLiveTime -= deltaTime;
            if (bullet.mLiveTime < 0)
            {
                mBulletUnitList.RemoveAt(i);
                mBulletUnitCacheList.Add(bullet);
                // The shot is parked 1000 units up until a later spawn takes it from the pool.
                bullet.mGOInfo.mTrans.position = UnityEngine.Vector3.up * 1000;
            }
        }
    }
}
