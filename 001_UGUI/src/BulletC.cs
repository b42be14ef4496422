/*
 * Runs a spread-shot weapon. While the player drags and the character can fire, every
 * pBaseBetweenTi seconds it fires a volley of bindCnt lanes for the current fire level. Lane 0
 * fires every volley, and lanes 1 to 4 fire on every second volley. Each lane spawns at or beside
 * the owner with its own yaw, scale and per-frame turn, and the lane number is stored in the
 * unit's flag. Each frame, bullets move, are tested against active enemies, and expire after a
 * hit, after one second, or past the top edge, returning to the pool.
 */
using UnityEngine;

// 散弹
public class BulletC : BulletBase
{
    /// <summary>
    /// Per-lane volley counters for lanes 1 to 4. bindCnt for the current level must not exceed 5,
    /// the array length.
    /// </summary>
    private uint[] shootRound = new uint[5];

    public BulletC(Transform ownerTrans, BulletParam bulletParam)
        : base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();

        mBulletTypeId = 5;

        // A looping, auto-destroying gun sound is created once at init, and its handle is kept in
        // mGunSound.
        SoundParam soundParam = new SoundParam(new SoundContent("Gun/hurry_gun_more", ESoundType.Game));
        soundParam.pAutoDestroy = true;
        soundParam.pLoop = true;
        mGunSound = AudioSystem.instance.pSound.CreateSound(soundParam);

    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        mGenBulletTi -= deltaTime;
        mChangeGPIdxTi -= deltaTime;
        // 生成子弹
        if (mGenBulletTi < 0 && LogicGame.instance.pIsDrag && LogicGame.instance.pCharacter.IfCanFire())
        {
            bool isFire = false;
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

            // 一次造几个
            for (int i = 0; i < bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1]; i++)
            {
                // Each lane other than 0 counts volleys and fires when its count reaches 2, then
                // resets. With bindCnt 3, volley 1 fires lane 0 only, volley 2 fires lanes 0, 1
                // and 2, and volley 3 fires lane 0 only again.
                isFire = false;
                if (i == 0)
                {
                    isFire = true;
                }
                else
                {
                    shootRound[i]++;
                    if (shootRound[i] == 2)
                    {
                        shootRound[i] = 0;
                        isFire = true;
                    }
                }

                if (isFire)
                {
                    BulletUnit bulletUnit = null;
                    // 查看缓存有没有可用的
                    bool isHadCache = false;
                    for (int idx = 0; idx < mBulletUnitCacheList.Count; idx++)
                    {
                        // A pooled unit is reused only if it was built from the current level's
                        // prefab.
                        if (bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1] == mBulletUnitCacheList[idx].mGOInfo.mGOResId)
                        {
                            bulletUnit = mBulletUnitCacheList[idx];
                            mBulletUnitCacheList.RemoveAt(idx);

                            isHadCache = true;
                            break;
                        }
                    }

                    if (!isHadCache)
                    {
                        // 缓存没有
                        bulletUnit = new BulletUnit();
                        bulletUnit.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1]);
                    }

                    // Life is 1 s, so at 54 units/s plus drift a bullet covers about 57 units
                    // before expiring. Damage is base plus fireDamage, e.g. 10+20 = 30.
                    bulletUnit.mLiveTime = 1;
                    bulletUnit.mCollisionSize = 0.4f;
                    bulletUnit.mDamage = LogicGame.instance.pBaseDamage + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv - 1];

                    // forward is reset from the owner before any Rotate, so lane angles apply to
                    // the owner's heading and do not pile up on a reused unit.
                    bulletUnit.mGOInfo.mTrans.forward = pOwnerTrans.forward;
                    // Lane 0 fires from the owner straight ahead. Lanes 1 and 2 start 0.8 left and
                    // right, turned -25 and +25 degrees, at scale 4.3. Lanes 3 and 4 use the same
                    // offsets turned -5 and +5 degrees, at scale 2.8.
                    if (i == 0)
                    {
                        bulletUnit.mGOInfo.mTrans.localScale = Vector3.one * 3.7f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        bulletUnit.mGOInfo.mTrans.position = pOwnerTrans.position;
                    }
                    else if (i == 1)
                    {
                        bulletUnit.mGOInfo.mTrans.localScale = Vector3.one * 4.3f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        bulletUnit.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 0.8f;
                        bulletUnit.mGOInfo.mTrans.Rotate(0, -25f, 0f);
                    }
                    else if (i == 2)
                    {
                        bulletUnit.mGOInfo.mTrans.localScale = Vector3.one * 4.3f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        bulletUnit.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * 0.8f;
                        bulletUnit.mGOInfo.mTrans.Rotate(0, 25f, 0f);
                    }
                    else if (i == 3)
                    {
                        bulletUnit.mGOInfo.mTrans.localScale = Vector3.one * 2.8f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        bulletUnit.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 0.8f;
                        bulletUnit.mGOInfo.mTrans.Rotate(0, -5f, 0f);
                    }
                    else if (i == 4)
                    {
                        bulletUnit.mGOInfo.mTrans.localScale = Vector3.one * 2.8f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        bulletUnit.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * 0.8f;
                        bulletUnit.mGOInfo.mTrans.Rotate(0, 5f, 0f);
                    }
                    // flag holds the lane index so the movement loop can apply that lane's turn.
                    bulletUnit.flag = i;
                    bulletUnit.mBulletTypeId = mBulletTypeId;

                    mBulletUnitList.Add(bulletUnit);
                }
            }

            // The volley interval comes from the game state, not from bulletParam.
            mGenBulletTi = LogicGame.instance.pBaseBetweenTi;

        }
        else if (!LogicGame.instance.pIsDrag || !LogicGame.instance.pCharacter.IfCanFire())
        {
            // Reached only when dragging ends or the character cannot fire, not between volleys.
            if (mFiring)
            {
                mFiring = false;
                OnStopFire();
            }
        }
        // 检查子弹移动
        for (int idx = mBulletUnitList.Count - 1; idx >= 0; idx--)
        {

            // Iterating from the end lets RemoveAt below drop the current bullet without skipping
            // the next.
            BulletUnit bullet = mBulletUnitList[idx];

            // Outer lanes turn back against their launch angle each frame, not scaled by
            // deltaTime. Lane 1 starts at -25 degrees and adds 3 per frame, so it is at -1 after 8
            // frames and +5 after 10, crossing lane 2. Lanes 3 and 4 turn 1 degree per frame the
            // same way.
            if (bullet.flag == 1)
            {
                bullet.mGOInfo.mTrans.Rotate(0, 3, 0);
            }
            else if (bullet.flag == 2)
            {
                bullet.mGOInfo.mTrans.Rotate(0, -3, 0);
            }
            else if (bullet.flag == 3)
            {
                bullet.mGOInfo.mTrans.Rotate(0, 1, 0);
            }
            else if (bullet.flag == 4)
            {
                bullet.mGOInfo.mTrans.Rotate(0, -1, 0);
            }

            // 移动
            bullet.mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3;
            // Along its own forward the bullet moves 54 units/s, on top of the world +z drift of 3
            // units/s.
            bullet.mGOInfo.mTrans.position += bullet.mGOInfo.mTrans.forward * 54 * deltaTime;

            // 检查碰撞
            for (int idx1 = LogicGame.instance.mEnemyActiveList.Count - 1; idx1 >= 0; idx1--)
            {
                EnemyBase enemy = LogicGame.instance.mEnemyActiveList[idx1];
                if (enemy.pIsDead || !enemy.IfCanHurt())
                {
                    continue;
                }
                // Box overlap on x and z: both axis gaps must be within the summed collision
                // sizes.
                if (Mathf.Abs(bullet.mGOInfo.mTrans.position.z - enemy.pGOInfo.mTrans.position.z) > bullet.mCollisionSize + enemy.pCollisionSize)
                {
                    continue;
                }
                if (Mathf.Abs(bullet.mGOInfo.mTrans.position.x - enemy.pGOInfo.mTrans.position.x) > bullet.mCollisionSize + enemy.pCollisionSize)
                {
                    continue;
                }

                // Each bullet damages only the first overlapping enemy, scanning the list from the
                // end, then expires.
                enemy.OnHurt(bullet,0);

                bullet.mLiveTime = 0.0f;
                break;
            }

            // 检查超出上屏幕外边界
            if (bullet.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                // Bullets past the top edge expire this frame instead of waiting out their second.
                bullet.mLiveTime = 0;
            }

            // 根据存活时间决定消亡
            bullet.mLiveTime -= deltaTime;
            if (bullet.mLiveTime < 0)
            {
                // Recycled units go back to the pool and are parked 1000 units up until a matching
                // prefab request reuses them.
                mBulletUnitList.RemoveAt(idx);
                mBulletUnitCacheList.Add(bullet);

                bullet.mGOInfo.mTrans.position = Vector3.up * 1000;
            }
        }
    }
}
