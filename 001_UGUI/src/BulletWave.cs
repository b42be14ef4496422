/*
 * Fires one bullet per interval while the player drags and the character can fire, stepping its
 * spawn point through four positions. Each shot reuses the oldest cached unit or creates one, and
 * sets damage to 1.5 times base damage times the multiplier. Every update then moves the live
 * bullets, tests them against active enemies and caches the spent ones.
 */
using UnityEngine;

public class BulletWave : BulletBase
{
    public BulletWave(Transform ownerTrans, float damageMul, float gunBulletTi) : base(ownerTrans)
    {
        baseBetween = gunBulletTi;
        mDamageMul = damageMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 105;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        mGenBulletTi -= deltaTime;
        mChangeGPIdxTi -= deltaTime;
        if (mGenBulletTi < 0 && LogicGame.instance.pIsDrag && LogicGame.instance.pCharacter.IfCanFire())
        {
            if (!mFiring)
            {
                mFiring = true;
                OnStartFire();
            }
            // The index advances at most once per 0.1 s and wraps through 0 to 3. Index 0 spawns
            // 0.7 left, 2 spawns 0.7 right, and 1 and 3 spawn at the owner, giving left, centre,
            // right, centre. When baseBetween is under 0.1 s, consecutive shots can share a point.
            if (mChangeGPIdxTi < 0)
            {
                mGunPointIdx++;
                mChangeGPIdxTi = 0.1f;
            }
            if (mGunPointIdx > 3)
            {
                mGunPointIdx = 0;
            }
            
            BulletUnit b = null;
            // Units created here all use prefab 94, so the first cached one is taken without a
            // prefab check.
            if (mBulletUnitCacheList.Count > 0)
            {
                b = mBulletUnitCacheList[0];
                mBulletUnitCacheList.RemoveAt(0);
            }
            else
            {
                b = new BulletUnit();
                b.mGOInfo = LogicGOCache.instance.GetGOInfoIns(94);
            }
            b.mLiveTime = 3;
            b.mCollisionSize = 0.4f;
            b.mDamage = LogicGame.instance.pBaseDamage * 1.5f * mDamageMul;

            b.mGOInfo.mTrans.localScale = Vector3.one * 0.9f;
            if (mGunPointIdx % 4 == 0)
            {
                b.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 0.7f;
            }
            else if (mGunPointIdx % 4 == 2)
            {
                b.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * 0.7f;
            }
            else
            {
                b.mGOInfo.mTrans.position = pOwnerTrans.position;
            }
            b.mGOInfo.mTrans.forward = pOwnerTrans.forward;
            b.mBulletTypeId = mBulletTypeId;
            mBulletUnitList.Add(b);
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
            BulletUnit b = mBulletUnitList[i];
            b.mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3;

            // Moves 30 units per second along forward plus 3 of +z drift, so deltaTime 0.02
            // advances a bullet 0.66 units.
            b.mGOInfo.mTrans.position += (b.mGOInfo.mTrans.forward * 30 * deltaTime);
            for (int a = LogicGame.instance.mEnemyActiveList.Count - 1; a >= 0; a--)
            {
                EnemyBase e = LogicGame.instance.mEnemyActiveList[a];
                if (e.pIsDead)
                {
                    continue;
                }
                if (!e.IfCanHurt())
                {
                    continue;
                }
                if (Mathf.Abs(b.mGOInfo.mTrans.position.z - e.pGOInfo.mTrans.position.z) > (b.mCollisionSize + e.pCollisionSize))
                {
                    continue;
                }
                if (Mathf.Abs(b.mGOInfo.mTrans.position.x - e.pGOInfo.mTrans.position.x) > (b.mCollisionSize + e.pCollisionSize))
                {
                    continue;
                }
                // A hit zeroes lifetime so the bullet is recycled this update and damages one
                // enemy.
                e.OnHurt(b,1);
                b.mLiveTime = 0;
                break;
            }
            if (b.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                b.mLiveTime = 0;
            }
            b.mLiveTime -= deltaTime;
            if (b.mLiveTime < 0)
            {
                mBulletUnitList.RemoveAt(i);
                mBulletUnitCacheList.Add(b);

                // Spent units are parked far above play and stay cached for the next shot.
                b.mGOInfo.mTrans.position = Vector3.up * 1000;
            }
        }
    }
}
