/*
 * Main player weapon driven by BulletParam arrays indexed by fire level minus one: volley size,
 * prefab, damage bonus and scale. While the player drags and the character can fire, each elapsed
 * interval fires a centre bullet and up to four side bullets. The side bullets fire on slower
 * cycles counted in shootRound. Cached units are reused only when their prefab matches the current
 * level. Every update then moves the live bullets, checks them against active enemies and caches
 * the spent ones.
 */
using UnityEngine;

public class BulletTest : BulletBase
{
    /// <summary>
    /// Per-slot volley counters. Slot 0 ignores its entry; slots 1 and 2 fire when their count
    /// reaches 2, slots 3 and 4 when it reaches 3, and then reset to 0.
    /// </summary>
    private uint[] shootRound = new uint[5];
    public BulletTest(Transform ownerTrans, BulletParam bulletParam) : base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 6;

        SoundParam param = new SoundParam(new SoundContent("Gun/hurry_gun_more", ESoundType.Game));
        param.pAutoDestroy = true;
        param.pLoop = true;
        mGunSound = AudioSystem.instance.pSound.CreateSound(param);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        mGenBulletTi -= deltaTime;
        mChangeGPIdxTi -= deltaTime;
        // Fires once the countdown is below zero. After the volley the timer is reset to
        // pBaseBetweenTi.
        if (mGenBulletTi < 0 && LogicGame.instance.pIsDrag && LogicGame.instance.pCharacter.IfCanFire())
        {
            bool inShoot = false;
            if (!mFiring)
            {
                mFiring = true;
                OnStartFire();
            }
            // The gun point index advances at most once per 0.1 s and cycles 0, 1, 2.
            if (mChangeGPIdxTi < 0)
            {
                mGunPointIdx++;
                mChangeGPIdxTi = 0.1f;
            }
            if (mGunPointIdx > 2)
            {
                mGunPointIdx = 0;
            }
            // Level 1 reads element 0, so every per-level array needs an entry for each reachable
            // fire level.
            for (int i = 0; i < bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1]; i++)
            {
                inShoot = false;
                if (i == 0)
                {
                    inShoot = true;
                }
                else
                {
                    // From fresh counters, volley 1 leaves slots 1-4 at 1 with no side shots.
                    // Volley 2 fires slots 1 and 2 (reset to 0) while slots 3 and 4 reach 2.
                    // Volley 3 fires slots 3 and 4.
                    shootRound[i]++;
                    if (i == 3 || i == 4)
                    {
                        if (shootRound[i] == 3)
                        {
                            shootRound[i] = 0;
                            inShoot = true;
                        }
                    }
                    else
                    {
                        if (shootRound[i] == 2)
                        {
                            shootRound[i] = 0;
                            inShoot = true;
                        }
                    }
                }
                if (inShoot)
                {
                    BulletUnit b = null;
                    bool hadCache = false;
                    // Takes the first cached unit whose prefab id matches the current level. Units
                    // with other prefabs stay cached for when that level returns, and a miss
                    // creates a new instance.
                    for (int m = 0; m < mBulletUnitCacheList.Count; m++)
                    {
                        if (bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1] == mBulletUnitCacheList[m].mGOInfo.mGOResId)
                        {
                            b = mBulletUnitCacheList[m];
                            mBulletUnitCacheList.RemoveAt(m);
                            hadCache = true;
                            break;
                        }
                    }
                    if (!hadCache)
                    {
                        b = new BulletUnit();
                        b.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1]);
                    }
                    b.mLiveTime = 3;
                    b.mCollisionSize = 0.4f;
                    // Damage is additive: base 10 with a level bonus of 5 gives 15.
                    b.mDamage = LogicGame.instance.pBaseDamage + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv - 1];


                    b.mGOInfo.mTrans.forward = pOwnerTrans.forward;
                    if (i == 0)
                    {
                        // The centre bullet scales by 3.5, the inner pair by 2.7 and the outer
                        // pair by 2.1, each times the level's bulletScale. The side pairs sit 0.8
                        // and 1.6 units out and 0.1 and 0.2 units back.
                        b.mGOInfo.mTrans.localScale = Vector3.one * 3.5f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        b.mGOInfo.mTrans.position = pOwnerTrans.position;
                        b.mGOInfo.mTrans.Rotate(0, 0, 0);
                    }
                    else if (i == 1)
                    {
                        b.mGOInfo.mTrans.localScale = Vector3.one * 2.7f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        b.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 0.8f + Vector3.back * 0.1f;
                    }
                    else if (i == 2)
                    {
                        b.mGOInfo.mTrans.localScale = Vector3.one * 2.7f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        b.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * 0.8f + Vector3.back * 0.1f;
                    }
                    else if (i == 3)
                    {
                        b.mGOInfo.mTrans.localScale = Vector3.one * 2.1f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        b.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 1.6f + Vector3.back * 0.2f;
                    }
                    else if (i == 4)
                    {
                        b.mGOInfo.mTrans.localScale = Vector3.one * 2.1f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        b.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * 1.6f + Vector3.back * 0.2f;
                    }
                    b.flag = i;
                    b.mBulletTypeId = mBulletTypeId;
                    mBulletUnitList.Add(b);
                }
            }
            mGenBulletTi = LogicGame.instance.pBaseBetweenTi;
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

            // Moves along the bullet's own forward at 45 units per second, plus a world +z drift
            // of 3. Nothing turns these bullets after spawn, so each path is straight.
            b.mGOInfo.mTrans.position += (b.mGOInfo.mTrans.forward * 45 * deltaTime);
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
                // enemy. The test compares the x and z gaps with the summed collision sizes.
                e.OnHurt(b, 0);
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

                // Spent units are parked at y = 1000 and kept in the cache rather than destroyed.
                b.mGOInfo.mTrans.position = Vector3.up * 1000;
            }
        }
    }
}
