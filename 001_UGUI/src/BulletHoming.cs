/// <summary>
/// Fires homing shots in timed volleys while the player drags and the character can fire, then
/// moves, steers and collides every live shot each frame. A volley runs every 0.8 s and spawns
/// bindCnt units for the current fire level in a fan around the owner, each reusing a cached unit
/// with the same prefab id when one exists. Each frame every unit turns toward its target enemy on
/// the XZ plane, looks for a new target once its remaining life falls to 2.7 s, speeds up, and
/// hurts the first active enemy whose box it overlaps. Spent units leave mBulletUnitList for
/// mBulletUnitCacheList and are parked far above the field.
/// </summary>
public class BulletHoming : BulletBase
{
    public BulletHoming(UnityEngine.Transform ownerTrans, BulletParam bulletParam)
        : base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();
        // Each unit this class spawns gets this type id copied onto it.
        mBulletTypeId = 8;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // Both timers only count down here, and mGenBulletTi is reset to 0.8 after each volley, so
        // a long frame cannot bank extra volleys.
        mGenBulletTi -= deltaTime;
        mChangeGPIdxTi -= deltaTime;

        if (mGenBulletTi < 0 && LogicGame.instance.pIsDrag && LogicGame.instance.pCharacter.IfCanFire())
        {
            if (!mFiring)
            {
                mFiring = true;
                OnStartFire();
            }

            // Advances the gun point index at most once per 0.1 s and wraps 2 back to 0, so it
            // cycles 0, 1, 2 while volleys fire.
            if (mChangeGPIdxTi < 0)
            {
                ++mGunPointIdx;
                mChangeGPIdxTi = 0.1f;
            }
            if (mGunPointIdx > 2)
            {
                mGunPointIdx = 0;
            }

            // Fire level is 1-based, so level 1 reads index 0 of bindCnt, prefabId, fireDamage and
            // bulletScale, and each of these arrays needs one entry per level.
            for (int i = 0; i < bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1]; ++i)
            {
                BulletUnit bu = null;
                bool bCache = false;
                // Takes the first cached unit whose resource id matches this level's prefab;
                // cached units of other prefabs stay in the cache for a later level.
                for (int j = 0; j < mBulletUnitCacheList.Count; ++j)
                {
                    if (bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1] == mBulletUnitCacheList[j].mGOInfo.mGOResId)
                    {
                        bu = mBulletUnitCacheList[j];
                        mBulletUnitCacheList.RemoveAt(j);
                        bCache = true;
                        break;
                    }
                }

                if (!bCache)
                {
                    bu = new BulletUnit();
                    bu.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1]);
                }

                // A reused unit still holds the state it had when it was recycled, so life,
                // retarget flag and hit size must be reset here.
                bu.mLiveTime = 4;
                bu.randomParam = 0;
                bu.mCollisionSize = 0.4f;
                // Example: pBaseDamage 10 and fireDamage 5 at this level give 10 * 4 + 5 = 45 per
                // hit.
                bu.mDamage = LogicGame.instance.pBaseDamage * 4 + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv - 1];
                // Heading is set from the owner first, so each Rotate below turns the unit
                // relative to the owner's forward.
                bu.mGOInfo.mTrans.position = pOwnerTrans.position;
                bu.mGOInfo.mTrans.forward = pOwnerTrans.forward;

                // Fan layout by shot count, for example 4 shots turn -30, -15, 15 and 30 degrees,
                // with the two left shots 1.8 units to the left and the two right shots 1.8 units
                // to the right.
                if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 1)
                {
                    if (i == 0)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 0, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 2)
                {
                    if (i == 0)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, -10, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 1)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 10, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 3)
                {
                    if (i == 0)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, -20, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 1)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 0, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position;
                    }
                    else if (i == 2)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 20, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 4)
                {
                    if (i == 0)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, -30, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 1)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, -15, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 2)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 15, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                    else if (i == 3)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 30, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 5)
                {
                    if (i == 0)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, -40, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 1)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, -20, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 2)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 0, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position;
                    }
                    else if (i == 3)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 20, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                    else if (i == 4)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 40, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 6)
                {
                    if (i == 0)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, -50, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 1)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, -35, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 2)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, -20, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 3)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 20, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                    else if (i == 4)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 35, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                    else if (i == 5)
                    {
                        bu.mGOInfo.mTrans.Rotate(0, 50, 0);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                }

                // Start speed lies between 6 and 6.6 and then grows by 4% per frame in the update
                // loop.
                bu.mSpeed = 6 * UnityEngine.Random.Range(1f, 1.1f);
                bu.mGOInfo.mTrans.localScale = UnityEngine.Vector3.one * 0.8f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                // A target is picked at spawn time; if none is alive the unit flies straight until
                // the retarget rule below finds one.
                EnemyBase eb = LogicGame.instance.GetRandomEnemy(0);
                if (null != eb && !eb.pIsDead)
                {
                    bu.mEnemy = eb;
                }
                bu.mBulletTypeId = mBulletTypeId;
                // Range(0, 2) on ints returns 0 or 1, so half the units spin their model one way
                // and half the other.
                int rot = UnityEngine.Random.Range(0, 2);
                if (rot == 0)
                {
                    bu.mRandomRotation = new UnityEngine.Vector3(0, -10, 0);
                }
                else
                {
                    bu.mRandomRotation = new UnityEngine.Vector3(0, 10, 0);
                }
                mBulletUnitList.Add(bu);
            }

            mGenBulletTi = 0.8f;
        }
        else if (!LogicGame.instance.pIsDrag || !LogicGame.instance.pCharacter.IfCanFire())
        {
            if (mFiring)
            {
                mFiring = false;
                OnStopFire();
            }
        }

        // Walks the list backwards so RemoveAt(i) does not skip the next unit.
        for (int i = mBulletUnitList.Count - 1; i >= 0; --i)
        {
            BulletUnit bu = mBulletUnitList[i];
            if (null != bu.mEnemy && !bu.mEnemy.pIsDead)
            {
                // The direction is flattened to y = 0 and the turn is capped at 0.8π rad per
                // second, about 144 degrees per second, so at 50 fps a unit turns at most about
                // 2.9 degrees per frame.
                UnityEngine.Vector3 dir = new UnityEngine.Vector3(bu.mEnemy.pGOInfo.mTrans.position.x - bu.mGOInfo.mTrans.position.x, 0, bu.mEnemy.pGOInfo.mTrans.position.z - bu.mGOInfo.mTrans.position.z);
                bu.mGOInfo.mTrans.forward = UnityEngine.Vector3.RotateTowards(bu.mGOInfo.mTrans.forward, dir, UnityEngine.Mathf.PI * deltaTime * 0.8f, 0);
            }
            // Retargeting starts only after 1.3 s of flight (life 4 falling to 2.7); a failed
            // search sets randomParam to -1, which stops further searches for that unit.
            if (null == bu.mEnemy || (null != bu.mEnemy && (bu.mEnemy.pIsDead || !bu.mEnemy.IfCanHurt())))
            {
                if (bu.mLiveTime <= 2.7f && bu.randomParam >= 0)
                {
                    EnemyBase eb = LogicGame.instance.GetRandomEnemy(0);
                    if (null != eb && !eb.pIsDead)
                    {
                        bu.mEnemy = eb;
                    }
                    else
                    {
                        bu.randomParam = -1;
                    }
                }
            }
            // Adds a fixed world +z drift of 3 units per second whatever the unit's heading.
            bu.mGOInfo.mTrans.position += UnityEngine.Vector3.forward * deltaTime * 3f;
            // Growth is per frame, not per second: after 10 frames a speed of 6 becomes about 8.9.
            bu.mSpeed *= 1.04f;
            bu.mGOInfo.mTrans.position += bu.mGOInfo.mTrans.forward * bu.mSpeed * deltaTime;
            bu.mGOInfo.mTrans.GetChild(0).Rotate(bu.mRandomRotation);
            //碰撞
            for (int j = LogicGame.instance.mEnemyActiveList.Count - 1; j >= 0; --j)
            {
                EnemyBase eb = LogicGame.instance.mEnemyActiveList[j];
                if (eb.pIsDead || !eb.IfCanHurt())
                {
                    continue;
                }
                // Square overlap test on x and z separately against the summed hit sizes; with
                // enemy size 0.6, a hit needs both gaps to be at most 1.0.
                if (UnityEngine.Mathf.Abs(bu.mGOInfo.mTrans.position.z - eb.pGOInfo.mTrans.position.z) > bu.mCollisionSize + eb.pCollisionSize)
                {
                    continue;
                }
                if (UnityEngine.Mathf.Abs(bu.mGOInfo.mTrans.position.x - eb.pGOInfo.mTrans.position.x) > bu.mCollisionSize + eb.pCollisionSize)
                {
                    continue;
                }
                eb.OnHurt(bu, 0);

                // Zero life makes the decrement below go negative, so a unit that hits is recycled
                // in the same frame and hurts only one enemy.
                bu.mLiveTime = 0;

                break;//一个子弹打一个怪
            }

            bu.mLiveTime -= deltaTime;
            if (bu.mLiveTime < 0)
            {
                //回收子弹
                mBulletUnitList.RemoveAt(i);
                mBulletUnitCacheList.Add(bu);
                // Units are not deactivated, only moved 1000 units up to be out of sight until
                // reused.
                bu.mGOInfo.mTrans.position = UnityEngine.Vector3.up * 1000f;
            }
        }
    }
}
