/*
 * Fires volleys of the current fire level's prefab while the player drags and the craft can fire,
 * then moves every live unit, tests it against the active enemies and recycles it. The base
 * constructor runs DoInit, which sets type 1 and makes a looping gun sound. bulletParam is set
 * only afterwards, so DoInit must not read it. Spent units go from mBulletUnitList to
 * mBulletUnitCacheList and are parked far above the scene until a later volley of the same prefab
 * takes them back.
 */
using UnityEngine;

/// <summary>
/// The plain gun (bullet type 1): bindCnt shots side by side, straight ahead at the gun's base
/// speed, one volley per base interval.
/// </summary>
public class BulletA : BulletBase
{
    /// <summary>
    /// Gap between two neighbouring shots of a volley.
    /// </summary>
    private const float SHOT_SPACING = 0.8f;

    public BulletA(Transform ownerTrans, BulletParam bulletParam) : base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 1;

        SoundParam param = new SoundParam(new SoundContent("Gun/hurry_gun_more", ESoundType.Game));
        param.pAutoDestroy = true;
        param.pLoop = true;
        mGunSound = AudioSystem.instance.pSound.CreateSound(param);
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

            // Fire level 1 maps to index 0. The tables have four entries, so a level of 0 or above
            // 4 indexes outside them.
            int lvIdx = (int)LogicGame.instance.pCurCraftFireLv - 1;
            int cnt = bulletParam.bindCnt[lvIdx];
            for (int i = 0; i < cnt; i++)
            {
                BulletUnit b = null;
                // Only a cached unit of the current level's prefab can be reused.
                for (int m = 0; m < mBulletUnitCacheList.Count; m++)
                {
                    if (bulletParam.prefabId[lvIdx] == mBulletUnitCacheList[m].mGOInfo.mGOResId)
                    {
                        b = mBulletUnitCacheList[m];
                        mBulletUnitCacheList.RemoveAt(m);
                        break;
                    }
                }
                if (b == null)
                {
                    b = new BulletUnit();
                    b.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[lvIdx]);
                }

                b.mLiveTime = 3;
                b.mCollisionSize = 0.4f;
                // Speed is copied at fire time, so a unit keeps it after pBaseSpeed changes.
                b.mSpeed = LogicGame.instance.pBaseSpeed;
                b.mDamage = LogicGame.instance.pBaseDamage + bulletParam.fireDamage[lvIdx];
                b.mGOInfo.mTrans.forward = pOwnerTrans.forward;
                b.mGOInfo.mTrans.localScale = Vector3.one * 3.5f * bulletParam.bulletScale[lvIdx];
                // The volley is centred on the owner.
                b.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * SHOT_SPACING * (i - (cnt - 1) * 0.5f);
                b.flag = i;
                b.mBulletTypeId = mBulletTypeId;
                mBulletUnitList.Add(b);
            }
            // A negative leftover is dropped, not carried over, and at most one volley fires per
            // frame.
            mGenBulletTi = LogicGame.instance.pBaseBetweenTi;
        }
        else if (!LogicGame.instance.pIsDrag || !LogicGame.instance.pCharacter.IfCanFire())
        {
            // Between volleys, while still dragging, neither branch runs and the sound keeps
            // looping.
            if (mFiring)
            {
                mFiring = false;
                OnStopFire();
            }
        }

        // Walking backwards lets RemoveAt(i) drop a unit without skipping the next one.
        for (int i = mBulletUnitList.Count - 1; i >= 0; i--)
        {
            BulletUnit b = mBulletUnitList[i];
            // The first step matches the world's forward scroll of 3 units per second; the second
            // is the unit's own flight.
            b.mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3;
            b.mGOInfo.mTrans.position += b.mGOInfo.mTrans.forward * b.mSpeed * deltaTime;
            for (int a = LogicGame.instance.mEnemyActiveList.Count - 1; a >= 0; a--)
            {
                EnemyBase e = LogicGame.instance.mEnemyActiveList[a];
                if (e.pIsDead || !e.IfCanHurt())
                {
                    continue;
                }
                // Overlap is tested per axis on x and z, so the hit area is a square rather than a
                // circle, and height is ignored.
                if (Mathf.Abs(b.mGOInfo.mTrans.position.z - e.pGOInfo.mTrans.position.z) > (b.mCollisionSize + e.pCollisionSize))
                {
                    continue;
                }
                if (Mathf.Abs(b.mGOInfo.mTrans.position.x - e.pGOInfo.mTrans.position.x) > (b.mCollisionSize + e.pCollisionSize))
                {
                    continue;
                }
                e.OnHurt(b, 0);
                // A unit hurts one enemy and is spent.
                b.mLiveTime = 0;
                break;
            }
            if (b.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                b.mLiveTime = 0;
            }
            // A spent unit at 0 drops below 0 here, so it is recycled in the same frame.
            b.mLiveTime -= deltaTime;
            if (b.mLiveTime < 0)
            {
                mBulletUnitList.RemoveAt(i);
                mBulletUnitCacheList.Add(b);
                b.mGOInfo.mTrans.position = Vector3.up * 1000;
            }
        }
    }
}
