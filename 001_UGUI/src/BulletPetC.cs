/// <summary>
/// Fires a ring of six spinning shots at an interval set by the constructor while the player drags
/// and the character can fire, then moves, collides and recycles every live shot each frame. The
/// ring sits one unit around the owner, with spawn points 60 degrees apart, and each shot's heading
/// is turned by a matching multiple of 60 degrees. All shots share one prefab, so pooled shots are
/// reused in any order. Each hit hurts one enemy and retires that shot in the same frame.
/// </summary>
public class BulletPetC : BulletBase
{
    public BulletPetC(UnityEngine.Transform ownerTrans, float damageMul, float gunBulletTi) : base(ownerTrans)
    {
        this.baseBetween = gunBulletTi;
        this.mDamageMul = damageMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 103;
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
            
            // Always six shots per volley, with no dependence on fire level.
            for (var i = 0; i < 6; i++)
            {
                BulletUnit l_tmpUnit = null;
                if (mBulletUnitCacheList.Count > 0)
                {
                    l_tmpUnit = mBulletUnitCacheList[0];
                    mBulletUnitCacheList.RemoveAt(0);
                }
                else
                {
                    l_tmpUnit = new BulletUnit();
                    l_tmpUnit.mGOInfo = LogicGOCache.instance.GetGOInfoIns(98);
                }
                
                l_tmpUnit.mLiveTime = 3.0f;
                l_tmpUnit.mCollisionSize = .4f;
                // Each shot deals half the base damage times the multiplier, for example 10*.5*2 =
                // 10. If all six shots land, the volley deals six times that.
                l_tmpUnit.mDamage = LogicGame.instance.pBaseDamage * .5f * mDamageMul;

                l_tmpUnit.mGOInfo.mTrans.position = pOwnerTrans.position;

                l_tmpUnit.mGOInfo.mTrans.forward = pOwnerTrans.forward;
                // .87 approximates the sine of 60 degrees, so each point lies one unit from the
                // owner. For example, i=0 sits at x -0.5, z 0.87, and i=2 sits at x 1, z 0.
                if (i==0)
                {
                    l_tmpUnit.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.forward*.87f;
                    l_tmpUnit.mGOInfo.mTrans.position += UnityEngine.Vector3.left*.5f;
                    // Rotate turns about the shot's own y axis after its heading was reset to the
                    // owner's. The angle is therefore relative to the owner, not left over from a
                    // pooled shot's last flight.
                    l_tmpUnit.mGOInfo.mTrans.Rotate(0,60,0);
                }
                else if (i==1)
                {
                    l_tmpUnit.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.forward*.87f;
                    l_tmpUnit.mGOInfo.mTrans.position += UnityEngine.Vector3.right*.5f;
                    l_tmpUnit.mGOInfo.mTrans.Rotate(0,120,0);
                }
                else if (i==2)
                {
                    l_tmpUnit.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right*1f;
                    l_tmpUnit.mGOInfo.mTrans.Rotate(0,180,0);
                }
                else if (i==3)
                {
                    l_tmpUnit.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.back*.87f;
                    l_tmpUnit.mGOInfo.mTrans.position += UnityEngine.Vector3.right*.5f;
                    l_tmpUnit.mGOInfo.mTrans.Rotate(0,240,0);
                }
                else if (i==4)
                {
                    l_tmpUnit.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.back*.87f;
                    l_tmpUnit.mGOInfo.mTrans.position += UnityEngine.Vector3.left*.5f;
                    l_tmpUnit.mGOInfo.mTrans.Rotate(0,300,0);
                }
                else if (i==5)
                {
                    l_tmpUnit.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left*1f;
                    l_tmpUnit.mGOInfo.mTrans.Rotate(0,0,0);
                }
                
                // randomParam scales the drift, speed and spin in the update loop. At 1, they keep
                // their base values.
                l_tmpUnit.randomParam = 1f;
                l_tmpUnit.mBulletTypeId = mBulletTypeId;

                mBulletUnitList.Add(l_tmpUnit);
            }
            
            // The cooldown restarts only after a full ring has spawned.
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
           
            // Adds a world +z drift of 36 units per second (3*12) and 20 units per second along
            // the heading, both multiplied by randomParam.
            bullet.mGOInfo.mTrans.position += UnityEngine.Vector3.forward * deltaTime * 3f *12*bullet.randomParam;
            bullet.mGOInfo.mTrans.position += bullet.mGOInfo.mTrans.forward * 20 * deltaTime*bullet.randomParam;
            // At 15 degrees per frame, the heading makes a full turn every 24 frames, so each shot
            // curls while drifting upward.
            bullet.mGOInfo.mTrans.Rotate(0, 15*bullet.randomParam, 0);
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
                // Only the first overlapping enemy is hurt, and the break stops the scan for this
                // shot.
                enemy.OnHurt(bullet, 1);
                bullet.mLiveTime = 0;
                break;
            }

            

            // Shots past the top edge retire the same way as after a hit.
            if (bullet.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                bullet.mLiveTime = 0;
            }
            bullet.mLiveTime -= deltaTime;
            if (bullet.mLiveTime < 0)
            {
                mBulletUnitList.RemoveAt(i);
                mBulletUnitCacheList.Add(bullet);
                // The shot is parked 1000 units up until a later volley takes it from the pool.
                bullet.mGOInfo.mTrans.position = UnityEngine.Vector3.up * 1000;
            }
        }
    }
}
