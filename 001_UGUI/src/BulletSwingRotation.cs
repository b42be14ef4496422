/*
 * Fires two mirrored, swinging projectiles per volley while the player drags and the character can
 * fire. Each update also moves every live projectile, tests it against active enemies and recycles
 * it. Units come from the inherited cache list or are created, and go into the live list. Two yaw
 * accumulators sweep bullet 0 and bullet 1 back and forth in opposite directions. A projectile
 * returns to the cache after a hit, after passing the top boundary or when its lifetime runs out.
 */
using UnityEngine;

public class BulletSwingRotation : BulletBase
{
    private float b1_totalAngle = 0;
    private float b2_totalAngle = 0;
    private uint bindCnt = 1;
    /// <summary>
    /// Per-volley yaw steps for bullet 0 and bullet 1. A step's sign flips when its total leaves
    /// -20..20 degrees, and DoInit restores these values so a reused weapon starts centred.
    /// </summary>
    private float b1angle = 13;
    private float b2angle = -13;
    public BulletSwingRotation(Transform ownerTrans, float damageMul, float gunBulletTi, uint count = 1) : base(ownerTrans)
    {
        bindCnt = count;
        baseBetween = gunBulletTi;
        mDamageMul = damageMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 104;
        b1_totalAngle = 0;
        b2_totalAngle = 0;
        b1angle = 13;
        b2angle = -13;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        mGenBulletTi -= deltaTime;
        mChangeGPIdxTi -= deltaTime;
        // A shot waits until the countdown drops below zero. It is reset to baseBetween only after
        // a volley, so between volleys the weapon stays in the firing state.
        if (mGenBulletTi < 0 && LogicGame.instance.pIsDrag && LogicGame.instance.pCharacter.IfCanFire())
        {
            if (!mFiring)
            {
                mFiring = true;
                OnStartFire();
            }
            if (mChangeGPIdxTi < 0)
            {
                mGunPointIdx++;
                mChangeGPIdxTi = 0.1f;
            }
            if (mGunPointIdx > 2)
            {
                mGunPointIdx = 0;
            }
            for (int i = 0; i < bindCnt; i++)
            {
                BulletUnit b = null;
                if (mBulletUnitCacheList.Count > 0)
                {
                    b = mBulletUnitCacheList[0];
                    mBulletUnitCacheList.RemoveAt(0);
                }
                else
                {
                    b = new BulletUnit();
                    b.mGOInfo = LogicGOCache.instance.GetGOInfoIns(55);
                }
                b.mLiveTime = 1.5f;
                b.mCollisionSize = 0.4f;
                b.mDamage = LogicGame.instance.pBaseDamage * 2 * mDamageMul;


                // Forward is reset to the owner's before Rotate. A pooled transform therefore
                // starts from a known heading, and the yaw is absolute instead of adding to its
                // earlier spin.
                b.mGOInfo.mTrans.forward = pOwnerTrans.forward;
                if (i == 0)
                {
                    b.mGOInfo.mTrans.localScale = Vector3.one * 1;
                    b.mGOInfo.mTrans.position = pOwnerTrans.position;
                    b.mGOInfo.mTrans.Rotate(0, b1_totalAngle + b1angle, 0);
                    b1_totalAngle += b1angle;
                    // From step 13, bullet-0 yaws run 13, 26 (the total of 26 flips the step to
                    // -13), 13, 0, -13, -26 (flips back), -13, 0, 13. The sweep covers -26 to 26
                    // degrees.
                    if (20 < b1_totalAngle || -20 > b1_totalAngle)
                    {
                        b1angle *= -1;
                    }
                }
                else if (i == 1)
                {
                    b.mGOInfo.mTrans.localScale = Vector3.one * 1;
                    b.mGOInfo.mTrans.position = pOwnerTrans.position;
                    b.mGOInfo.mTrans.Rotate(0, b2_totalAngle + b2angle, 0);
                    b2_totalAngle += b2angle;
                    if (20 < b2_totalAngle || -20 > b2_totalAngle)
                    {
                        b2angle *= -1;
                    }
                }
                
                // The spawn heading is stored because the per-update spin below turns the
                // transform. Movement uses this stored vector, so the 12-degree spin is only
                // visual.
                b.mTargetForward = b.mGOInfo.mTrans.forward;
                b.flag = i;
                b.mBulletTypeId = mBulletTypeId;
                mBulletUnitList.Add(b);
            }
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
            if (b.flag == 0)
            {
                b.mGOInfo.mTrans.Rotate(0, 12, 0);
            }
            else if (b.flag == 1)
            {
                b.mGOInfo.mTrans.Rotate(0, -12, 0);
            }

            // Adds a world +z drift of 3 units per second plus 45 per second along the stored
            // heading. With deltaTime 0.02 that is 0.06 + 0.9 units.
            b.mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3;

            b.mGOInfo.mTrans.position += (b.mTargetForward * 45 * deltaTime);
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
                // The hit test checks x and z only. Both gaps must be within the summed collision
                // sizes, e.g. 0.4 + 0.5 = 0.9.
                if (Mathf.Abs(b.mGOInfo.mTrans.position.z - e.pGOInfo.mTrans.position.z) > (b.mCollisionSize + e.pCollisionSize))
                {
                    continue;
                }
                if (Mathf.Abs(b.mGOInfo.mTrans.position.x - e.pGOInfo.mTrans.position.x) > (b.mCollisionSize + e.pCollisionSize))
                {
                    continue;
                }
                e.OnHurt(b, 1);
                // Zeroed lifetime goes negative below when deltaTime is positive, so the bullet is
                // recycled this update after damaging one enemy.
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

                // Spent units are parked far above play and kept for reuse.
                b.mGOInfo.mTrans.position = Vector3.up * 1000;
            }
        }
    }
}
