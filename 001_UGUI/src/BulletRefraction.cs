/// <summary>
/// Fires ricocheting shots every 1.8 seconds while the player drags and the character can fire, and
/// moves, collides and recycles every live shot each frame. A volley holds bindCnt shots for the
/// current fire level, each aimed at an enemy from GetRandomEnemy and homing on it. On each hit,
/// the shot records the enemy id, asks GetRandomEnemy for a next target and snaps toward it, so it
/// can hurt several enemies but never the same one twice. It retires when no next target comes back
/// or its 2.4-second life runs out. Pooled shots are reused only for a matching prefab id and are
/// hidden while parked.
/// </summary>
public class BulletRefraction : BulletBase
{
    public BulletRefraction(UnityEngine.Transform ownerTrans, BulletParam bulletParam) : base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 7;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        mGenBulletTi -= deltaTime;
        mChangeGPIdxTi -= deltaTime;
        if (mGenBulletTi < 0 && LogicGame.instance.pIsDrag&&LogicGame.instance.pCharacter.IfCanFire())
        {
            if (!mFiring)
            {
                mFiring = true;
                OnStartFire();
            }

            // Only runs inside the fire branch, which comes around every 1.8 seconds, so
            // mGunPointIdx steps about once per volley. The check below wraps it so it cycles 0,
            // 1, 2.
            if (mChangeGPIdxTi < 0)
            {
                mGunPointIdx += 1;
                mChangeGPIdxTi = .1f;
            }
            
            if (mGunPointIdx > 2)
            {
                mGunPointIdx = 0;
            }

            for (var i = 0; i < bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv-1]; i++)
            {
                BulletUnit bullet = null;
                bool ifFindFromCache = false;
                // Reuses a pooled shot only if it was built from this level's prefab. Otherwise a
                // new instance is created.
                for (int l_cacheIdx = 0; l_cacheIdx < mBulletUnitCacheList.Count; l_cacheIdx++)
                {
                    if (bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv-1] == mBulletUnitCacheList[l_cacheIdx].mGOInfo.mGOResId)
                    {
                        bullet = mBulletUnitCacheList[l_cacheIdx];
                        mBulletUnitCacheList.RemoveAt(l_cacheIdx);
                        ifFindFromCache = true;
                        break;
                    }
                }
                if (!ifFindFromCache)
                {
                    bullet = new BulletUnit();
                    bullet.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv-1]);
                }

                // Life of 2.4 seconds (3*.8).
                bullet.mLiveTime = 3f * .8f;
                bullet.mCollisionSize = .3f;
                // For example, base damage 10 and a fireDamage of 5 give 10*3+5 = 35.
                bullet.mDamage = LogicGame.instance.pBaseDamage*3+bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv-1];
                // Cleared so a pooled shot can hit enemies it struck in a previous life.
                bullet.mHitEnemyIdList.Clear();
                bullet.mGOInfo.mTrans.position = pOwnerTrans.position;
                // A single shot leaves the owner at speed 32. A pair starts 1.8 units to each side
                // at a random speed from 22.4 to 25.6 (32 times .7 to .8).
                if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv-1] == 1)
                {
                    bullet.mSpeed = 32.0f;
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv-1] == 2)
                {
                    if (i == 0)
                    {
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 1)
                    {
                        bullet.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                    bullet.mSpeed = 32.0f * (UnityEngine.Random.Range(.7f, .8f));
                }
                bullet.mGOInfo.mTrans.localScale = UnityEngine.Vector3.one * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv-1];
                
                bullet.mGOInfo.mTrans.forward = pOwnerTrans.forward;
                bullet.flag = 0;
                // With no target found, the shot flies straight.
                bullet.mEnemy = null;
                var queryEnemy = LogicGame.instance.GetRandomEnemy(0);
                if (queryEnemy != null && !queryEnemy.pIsDead)
                {
                    bullet.mEnemy = queryEnemy;
                }
                if (bullet.mEnemy != null && !bullet.mEnemy.pIsDead)
                {
                    // The initial aim points straight at the target from the spawn point, with
                    // height dropped, before any turn-rate limit applies.
                    var tmpForward = (bullet.mEnemy.pGOInfo.mTrans.position - bullet.mGOInfo.mTrans.position).normalized;
                    tmpForward.y = 0;
                    bullet.mGOInfo.mTrans.forward = tmpForward;
                }
                bullet.mBulletTypeId = mBulletTypeId;
                // Picks 0 or 1, giving the child model a spin of 10 degrees per frame in one
                // direction or the other.
                int l_tmpRand = UnityEngine.Random.Range(0, 2);
                if (l_tmpRand == 0)
                {
                    bullet.mRandomRotation = new UnityEngine.Vector3(0, -10, 0);
                }
                else
                {
                    bullet.mRandomRotation = new UnityEngine.Vector3(0, 10, 0);
                }
                
                mBulletUnitList.Add(bullet);
                // Shown here because retired shots are deactivated in the update loop.
                bullet.mGOInfo.mGO.SetActive(true);
            }
            
            mGenBulletTi = 1.8f;
        }
        else if (!LogicGame.instance.pIsDrag||!LogicGame.instance.pCharacter.IfCanFire())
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
            // Between hits, the shot homes on its target with a flattened direction and a turn
            // limit of 0.8π radians per second, about 2.4 degrees per 1/60 s frame.
            if (bullet.mEnemy != null && !bullet.mEnemy.pIsDead)
            {
                var l_tmpTgPos = bullet.mEnemy.pGOInfo.mTrans.position;
                var l_tmpDis = new UnityEngine.Vector3(l_tmpTgPos.x - bullet.mGOInfo.mTrans.position.x, 0,
                    l_tmpTgPos.z - bullet.mGOInfo.mTrans.position.z);
                bullet.mGOInfo.mTrans.forward = UnityEngine.Vector3.RotateTowards(bullet.mGOInfo.mTrans.forward, l_tmpDis,
                    UnityEngine.Mathf.PI * deltaTime * .8f, 0);
            }
            bullet.mGOInfo.mTrans.position += UnityEngine.Vector3.forward * deltaTime * 3f;
            bullet.mGOInfo.mTrans.position += bullet.mGOInfo.mTrans.forward * bullet.mSpeed * deltaTime;

            // Spins only the first child, so the root's heading used for movement is not affected.
            bullet.mGOInfo.mTrans.GetChild(0).Rotate(bullet.mRandomRotation);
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

                // Overlapping an already-hit enemy does not count as a hit, so the shot passes
                // through it.
                if (bullet.mHitEnemyIdList.Contains(enemy.pInsId))
                {
                    continue;
                }
                // No break follows, so in the same frame the shot can also hurt other overlapping
                // enemies, each recorded in mHitEnemyIdList.
                enemy.OnHurt(bullet, 0);
                bullet.mHitEnemyIdList.Add(enemy.pInsId);
                bullet.mEnemy = null;
                var queryEnemy = LogicGame.instance.GetRandomEnemy(enemy.pInsId);
                // With no next enemy, the shot's life is set to zero and it retires after this
                // frame's decrement.
                if (queryEnemy == null)
                {
                    bullet.mLiveTime = 0;
                }
                // A next target that is dead or already hit is not taken. The shot then flies on
                // along its current heading with no homing.
                if (queryEnemy != null && !queryEnemy.pIsDead && !bullet.mHitEnemyIdList.Contains(queryEnemy.pInsId))
                {
                    bullet.mEnemy = queryEnemy;
                    
                }
                if (bullet.mEnemy != null && !bullet.mEnemy.pIsDead)
                {
                    // Snaps the heading straight at the new target instead of turning gradually.
                    var tmpForward = (bullet.mEnemy.pGOInfo.mTrans.position - bullet.mGOInfo.mTrans.position).normalized;
                    tmpForward.y = 0;
                    bullet.mGOInfo.mTrans.forward = tmpForward;
                    bullet.flag = 1;
                }
            }

            bullet.mLiveTime -= deltaTime;
            if (bullet.mLiveTime < 0)
            {
                // The shot is hidden and parked far above the field until a volley with the same
                // prefab id reuses it.
                bullet.mGOInfo.mGO.SetActive(false);
                mBulletUnitList.RemoveAt(i);
                mBulletUnitCacheList.Add(bullet);
                bullet.mGOInfo.mTrans.position = UnityEngine.Vector3.up * 1000;
            }
        }
    }
}
