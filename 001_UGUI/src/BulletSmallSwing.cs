/*
 * Fires up to six lanes of bullets per volley, with yaw that swings back and forth over time, and
 * moves, hit-tests and recycles them each frame in the same flow as the side shot. The lane count
 * comes from bulletParam.bindCnt at the current level. Lanes 0 and 1 are large centre bullets, and
 * lanes 2 to 5 are smaller ones placed 1.8 units to either side. Each swinging lane keeps a
 * running angle and a signed step in fields that persist between volleys, and lanes 2 and 3 fire
 * only on every second volley. DoInit resets the angles and steps, so it must run before DoUpdate.
 */
using UnityEngine;

public class BulletSmallSwing : BulletBase
{
    float b1_totalAngle;
    float b2_totalAngle;
    float b3_totalAngle;
    float b4_totalAngle;
    float b5_totalAngle;
    float b6_totalAngle;
    uint bindCnt = 1;
    /// <summary>
    /// These are per-lane volley counters. Only entries 2 and 3 are used below, and DoInit does not
    /// reset them.
    /// </summary>
    uint[] shootRound = new uint[5];
    /// <summary>
    /// DoInit assigns all six steps again, so lanes 2 to 5 actually move by 4 degrees per shot.
    /// </summary>
    float b1angle = 2;
    float b2angle = -2;
    float b3angle = 1;
    float b4angle = -1;
    float b5angle = -1;
    float b6angle = 1;
    //-------------------------

    public BulletSmallSwing(Transform ownerTrans, BulletParam bulletParam)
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
        // Each lane starts centred, and the sign of its step decides which way it sweeps first.
        b1_totalAngle = 0;
        b2_totalAngle = 0;
        b1angle = 2;
        b2angle = -2;
        b3_totalAngle = 0;
        b4_totalAngle = 0;
        b3angle = 4;
        b4angle = -4;
        b5_totalAngle = 0;
        b6_totalAngle = 0;
        b5angle = -4;
        b6angle = 4;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // Both timers keep running down while not firing, so a new firing run shoots on its first
        // eligible frame.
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
                // Lanes 2 and 3 count volleys and fire on every second one, which halves their
                // rate compared with the other lanes. Their count carries over between firing
                // runs.
                if (j == 2 || j == 3)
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
                    // Reuses the first cached bullet with a matching prefab id, or creates a new
                    // one from LogicGOCache.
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
                        // Centre lanes use 4 times the level scale, and side lanes use 2 times.
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 4 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 0f;
                        // Yaw is the base offset plus the running total plus the step, and then
                        // the total advances by the step. The step flips once the total passes 2
                        // or -2. Starting from total 0 and step 2, lane 0 fires at yaw 0, 2, 0,
                        // -2, -4, -6, -4, -2, 0, 2 and then repeats.
                        tbullet.mGOInfo.mTrans.Rotate(0, -2f + b1_totalAngle + b1angle, 0);
                        b1_totalAngle += b1angle;
                        if (2f < b1_totalAngle || -2f > b1_totalAngle)
                        {
                            b1angle *= -1;
                        }
                    }
                    else if (j == 1)
                    {
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 4 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 0f;
                        // Mirrors lane 0, with a base of +2 and a step that starts negative.
                        tbullet.mGOInfo.mTrans.Rotate(0, 2f + b2_totalAngle + b2angle, 0);
                        b2_totalAngle += b2angle;
                        if (2f < b2_totalAngle || -2f > b2_totalAngle)
                        {
                            b2angle *= -1;
                        }
                    }
                    else if (j == 2)
                    {
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 2 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 1.8f;
                        // The bounds of 1 and -10 are checked after adding, so the total
                        // overshoots by up to one step before turning. With step 4, the total goes
                        // to 4, flips, then falls to -12 before turning again.
                        tbullet.mGOInfo.mTrans.Rotate(0, -10f + b3_totalAngle + b3angle, 0);
                        b3_totalAngle += b3angle;
                        if (1f < b3_totalAngle || -10f > b3_totalAngle)
                        {
                            b3angle *= -1;
                        }

                    }
                    else if (j == 3)
                    {
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 2 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                        // Lane 3 mirrors lane 2 on the right, with base +10 and bounds 10 and -1.
                        tbullet.mGOInfo.mTrans.Rotate(0f, +10f + b4_totalAngle + b4angle, 0);
                        b4_totalAngle += b4angle;
                        if (10f < b4_totalAngle || -1f > b4_totalAngle)
                        {
                            b4angle *= -1;
                        }

                    }
                    else if (j == 4)
                    {
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 2 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 1.8f;
                        // Lanes 4 and 5 share the positions of lanes 2 and 3, but swap bounds and
                        // starting step direction, so their sweeps differ.
                        tbullet.mGOInfo.mTrans.Rotate(0, -10f + b5_totalAngle + b5angle, 0);
                        b5_totalAngle += b5angle;
                        if (10f < b5_totalAngle || -1f > b5_totalAngle)
                        {
                            b5angle *= -1;
                        }

                    }
                    else if (j == 5)
                    {
                        tbullet.mGOInfo.mTrans.localScale = Vector3.one * 2 * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                        tbullet.mGOInfo.mTrans.Rotate(0, +10f + b6_totalAngle + b6angle, 0);
                        b6_totalAngle += b6angle;
                        if (1f < b6_totalAngle || -10f > b6_totalAngle)
                        {
                            b6angle *= -1;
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
            // Speed here is the constant 45 along the bullet's forward, plus a 3 units/s drift
            // along world +z.
            tbullet.mGOInfo.mTrans.position += (tbullet.mGOInfo.mTrans.forward * 45f * deltaTime);

            //子弹碰撞检测
            for (int j = LogicGame.instance.mEnemyActiveList.Count - 1; j >= 0; j--)
            {
                EnemyBase tenemyBase = LogicGame.instance.mEnemyActiveList[j];

                if (tenemyBase.pIsDead || !tenemyBase.IfCanHurt())
                {
                    continue;
                }

                // A hit needs the x and z gaps both within the sum of the two collision sizes.
                // Only the first eligible enemy scanned from the list end is hurt.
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
            // Hits and bullets beyond pTopPos.z have a zeroed lifetime, so they are cached and
            // parked out of view in this same frame.
            if (tbullet.mLiveTime < 0f)
            {
                this.mBulletUnitList.RemoveAt(i);
                this.mBulletUnitCacheList.Add(tbullet);

                tbullet.mGOInfo.mTrans.position = Vector3.up * 1000f;
            }
        }
    }
}
