/*
 * Fires up to five lanes per volley: a large centre bullet, a medium pair 1 unit to each side that
 * fires every second volley, and a small outer pair 1.8 units out whose yaw sweeps back and forth.
 * Spawning, movement, hit tests and recycling follow the same flow as the other bullet classes.
 * The per-level count, prefab, damage and scale are read from bulletParam at index level minus
 * one. The outer lanes keep a running angle and a signed step in fields that DoInit resets, so
 * DoInit must run before DoUpdate.
 */
using UnityEngine;

public class BulletSwing : BulletBase
{
    float b3_totalAngle;
    float b4_totalAngle;
    uint bindCnt = 1;
    /// <summary>
    /// These are volley counters. Only entries 1 and 2 are used below, and DoInit does not reset
    /// them.
    /// </summary>
    uint[] shootRound = new uint[5];
    float b3angle = 12;
    float b4angle = -12;
    //-------------------------

    public BulletSwing(Transform ownerTrans, BulletParam bulletParam)
        : base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();

        mBulletTypeId = 12;

        //设置持续音效
        SoundParam sParam = new SoundParam(new SoundContent("Gun/hurry_gun_more", ESoundType.Game));
        sParam.pAutoDestroy = true;
        sParam.pLoop = true;
        mGunSound = AudioSystem.instance.pSound.CreateSound(sParam);
        // Both outer lanes start centred; the left lane sweeps positive first and the right lane
        // negative first.
        b3_totalAngle = 0;
        b4_totalAngle = 0;
        b3angle = 12;
        b4angle = -12;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // While not firing, the timers keep falling, so the first volley of a new run fires at
        // once.
        this.mGenBulletTi -= deltaTime;
        this.mChangeGPIdxTi -= deltaTime;

        //按一定时间产生子弹
        if (this.mGenBulletTi < 0f && LogicGame.instance.pIsDrag && LogicGame.instance.pCharacter.IfCanFire())
        {
            //产生子弹
            bool lgen = false;
            if (!this.mFiring)
            {
                this.mFiring = true;
                this.OnStartFire();
            }

            //子弹定位点
            if (this.mChangeGPIdxTi < 0f)
            {
                this.mGunPointIdx += 1;
                this.mChangeGPIdxTi = 0.1f;
            }
            if (this.mGunPointIdx > 2)
            {
                this.mGunPointIdx = 0;
            }

            //从缓存中查找子弹进行复用
            for (int j = 0; j < bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1]; j++)
            {
                lgen = false;
                // Lanes 1 and 2 fire only on every second volley, which halves their rate.
                if (j == 1 || j == 2)
                {
                    shootRound[j]++;
                    if (shootRound[j] == 2)
                    {
                        shootRound[j] = 0;
                        lgen = true;
                    }
                }
                else
                {
                    lgen = true;
                }
                if (lgen)
                {
                    BulletUnit tbullet = null;
                    bool lcache_get = false;
                    // Reuses a cached bullet with the same prefab id, or creates one from
                    // LogicGOCache.
                    for (int i = 0; i < this.mBulletUnitCacheList.Count; i++)
                    {
                        if (bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1] == this.mBulletUnitCacheList[i].mGOInfo.mGOResId)
                        {
                            tbullet = this.mBulletUnitCacheList[i];
                            this.mBulletUnitCacheList.RemoveAt(i);
                            lcache_get = true;
                            break;
                        }
                    }

                    if (!lcache_get)
                    {
                        tbullet = new BulletUnit();
                        tbullet.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1], -1f, null, EFollowIgnore.NONE);
                    }

                    // These bullets live 1 s and deal the full base damage plus the level bonus.
                    tbullet.mLiveTime = 1f;
                    tbullet.mCollisionSize = 0.4f;
                    tbullet.mDamage = LogicGame.instance.pBaseDamage + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv - 1];

                    //初始位置
                    tbullet.mGOInfo.mTrans.forward = this.pOwnerTrans.forward;
                    if (j == 0)
                    {
                        // Scale multipliers are 8 for the centre, 6 for the inner pair and 5 for
                        // the outer pair, each applied to the level scale.
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 8 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position;
                        tbullet.mGOInfo.mTrans.Rotate(0, 0, 0);
                    }
                    else if (j == 1)
                    {
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 6 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 1;
                    }
                    else if (j == 2)
                    {
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 6 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1;
                    }
                    else if (j == 3)
                    {
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 5 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 1.8f;
                        // Yaw is -30 plus the total plus the step, and then the total grows by the
                        // step. From total 0 and step 12, shots go -18, -6, 6, 18, 30, 42. The
                        // total reaches 72 before the step turns negative, then falls to -36
                        // before turning back, so yaw spans -66 to 42.
                        tbullet.mGOInfo.mTrans.Rotate(0, -30f + b3_totalAngle + b3angle, 0);
                        b3_totalAngle += b3angle;
                        if (60f < b3_totalAngle || -30f > b3_totalAngle)
                        {
                            b3angle *= -1;
                        }

                    }
                    else if (j == 4)
                    {
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 5 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                        // Mirrors lane 3 with base +30, step -12 and bounds 30 and -60, so its yaw
                        // spans -42 to 66.
                        tbullet.mGOInfo.mTrans.Rotate(0, +30f + b4_totalAngle + b4angle, 0);
                        b4_totalAngle += b4angle;
                        if (30f < b4_totalAngle || -60f > b4_totalAngle)
                        {
                            b4angle *= -1;
                        }

                    }
                    // flag records which lane produced the bullet.
                    tbullet.flag = j;
                    tbullet.mBulletTypeId = this.mBulletTypeId;
                    this.mBulletUnitList.Add(tbullet);
                }
            }

            // The next volley comes after exactly the base interval.
            this.mGenBulletTi = LogicGame.instance.pBaseBetweenTi;
        }
        else if (!LogicGame.instance.pIsDrag || !LogicGame.instance.pCharacter.IfCanFire())
        {
            //停止产生子弹
            if (this.mFiring)
            {
                this.mFiring = false;
                this.OnStopFire();
            }
        }

        //子弹移动
        for (int i = this.mBulletUnitList.Count - 1; i >= 0; i--)
        {
            BulletUnit tbullet = this.mBulletUnitList[i];
            tbullet.mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3f;
            // Speed is the constant 45 along the bullet's forward, plus a 3 units/s drift along
            // world +z.
            tbullet.mGOInfo.mTrans.position += (tbullet.mGOInfo.mTrans.forward * 45f * deltaTime);

            //子弹碰撞检测
            for (int j = LogicGame.instance.mEnemyActiveList.Count - 1; j >= 0; j--)
            {
                EnemyBase tenemyBase = LogicGame.instance.mEnemyActiveList[j];

                if (tenemyBase.pIsDead || !tenemyBase.IfCanHurt())
                {
                    continue;
                }

                // This is an axis-aligned overlap on z and then x, using the summed collision
                // sizes. The loop stops at the first enemy that is hit.
                if (Mathf.Abs(tbullet.mGOInfo.mTrans.position.z - tenemyBase.pGOInfo.mTrans.position.z) > tbullet.mCollisionSize + tenemyBase.pCollisionSize)
                {
                    continue;
                }

                if (Mathf.Abs(tbullet.mGOInfo.mTrans.position.x - tenemyBase.pGOInfo.mTrans.position.x) > tbullet.mCollisionSize + tenemyBase.pCollisionSize)
                {
                    continue;
                }

                tenemyBase.OnHurt(tbullet, 0);
                tbullet.mLiveTime = 0f; //碰到敌机立刻消失

                break;
            }

            if (tbullet.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                tbullet.mLiveTime = 0f;
            }

            //存在时间减少
            tbullet.mLiveTime -= deltaTime;
            // Hits and bullets beyond pTopPos.z have a zeroed lifetime, so they move to the cache
            // and are parked at y = 1000 in this same frame.
            if (tbullet.mLiveTime < 0f)
            {
                this.mBulletUnitList.RemoveAt(i);
                this.mBulletUnitCacheList.Add(tbullet);

                tbullet.mGOInfo.mTrans.position = Vector3.up * 1000f;
            }
        }
    }
}
