/*
 * Fires slow volleys of large shots at the current fire level. Each shot passes through enemies
 * and hurts each one at most once, so it can strike several in one flight. Firing, pooling by
 * prefab id, drift and recycling follow the plain gun's pattern, with wider spacing, a fixed
 * SHOT_SPEED and three times the interval. Each unit's mHitEnemyIdList holds the ids already
 * struck and is cleared whenever the unit is launched.
 */
using UnityEngine;

/// <summary>
/// Big shot (bullet type 11): slow volleys of large shots that pass through enemies, hurting each
/// enemy once.
/// </summary>
public class BulletBigShot : BulletBase
{
    /// <summary>
    /// Wider than the plain gun's gap so the larger shots sit apart: with cnt 2 they are at -0.6
    /// and +0.6.
    /// </summary>
    private const float SHOT_SPACING = 1.2f;

    private const float SHOT_SPEED = 30f;

    /// <summary>
    /// Seconds between volleys, this many base intervals.
    /// </summary>
    private const float INTERVAL_MUL = 3f;

    public BulletBigShot(Transform ownerTrans, BulletParam bulletParam) : base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 11;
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

            int lvIdx = (int)LogicGame.instance.pCurCraftFireLv - 1;
            int cnt = bulletParam.bindCnt[lvIdx];
            for (int i = 0; i < cnt; i++)
            {
                BulletUnit b = null;
                // Units of another level's prefab stay cached; a new unit is made only when none
                // matches.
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

                // A reused unit still carries the enemies it hit last time.
                b.mHitEnemyIdList.Clear();
                b.mLiveTime = 3;
                // Reach grows with the shot's scale: a bulletScale of 1.5 gives a collision size
                // of 1.5.
                b.mCollisionSize = 1f * bulletParam.bulletScale[lvIdx];
                // With pBaseDamage 10 and fireDamage 5, a shot deals 35.
                b.mDamage = LogicGame.instance.pBaseDamage * 3 + bulletParam.fireDamage[lvIdx];
                b.mGOInfo.mTrans.forward = pOwnerTrans.forward;
                b.mGOInfo.mTrans.localScale = Vector3.one * 6f * bulletParam.bulletScale[lvIdx];
                b.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * SHOT_SPACING * (i - (cnt - 1) * 0.5f);
                b.flag = i;
                b.mBulletTypeId = mBulletTypeId;
                mBulletUnitList.Add(b);
            }
            // With pBaseBetweenTi 0.2, a volley comes every 0.6 seconds.
            mGenBulletTi = LogicGame.instance.pBaseBetweenTi * INTERVAL_MUL;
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
            b.mGOInfo.mTrans.position += b.mGOInfo.mTrans.forward * SHOT_SPEED * deltaTime;
            for (int a = LogicGame.instance.mEnemyActiveList.Count - 1; a >= 0; a--)
            {
                EnemyBase e = LogicGame.instance.mEnemyActiveList[a];
                // Enemies already in the list are passed over, so a shot that overlaps an enemy
                // for several frames hurts it only once.
                if (e.pIsDead || !e.IfCanHurt() || b.mHitEnemyIdList.Contains(e.pInsId))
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
                // No break follows, so one frame can hurt every overlapping enemy, and hitting
                // does not spend the shot.
                b.mHitEnemyIdList.Add(e.pInsId);
                e.OnHurt(b, 0);
            }
            // Only the top edge or the three-second life ends a shot.
            if (b.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                b.mLiveTime = 0;
            }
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
