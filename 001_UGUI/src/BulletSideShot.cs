/*
 * Fires a side-mounted spread of bullets each time a fire timer runs out while the player is
 * dragging and the character can fire, and it moves, hit-tests and recycles those bullets every
 * frame. DoInit must run first, because it sets the type id copied onto each bullet and creates
 * the looping gun sound. DoUpdate works in three stages: volley spawning, start/stop transitions
 * tracked by mFiring, and a pass over live bullets. The upgrade level pCurCraftFireLv picks the
 * bullet count, prefab, damage bonus and scale from bulletParam at index level minus one, so level
 * 1 reads entry 0. Spent bullets go into a cache list and are reused when their prefab id matches.
 */
using UnityEngine;

/*=============================================================
// 坦克侧发炮弹,一次生成多发
//==============================================================*/
public class BulletSideShot : BulletBase
{

    //-------------------------

    public BulletSideShot(Transform ownerTrans, BulletParam bulletParam)
        : base(ownerTrans)
    {
        // Every spawn indexes these per-level tables with the current level minus one, so each
        // array needs an entry for every level the game can reach.
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();

        // Copied onto every bullet this weapon spawns, at the end of each spawn step.
        this.mBulletTypeId = 13;

        //设置持续音效
        SoundParam sParam = new SoundParam(new SoundContent("Gun/hurry_gun_more", ESoundType.Game));
        sParam.pAutoDestroy = true;
        sParam.pLoop = true;
        // The looping, auto-destroying sound is created once per DoInit call and kept in
        // mGunSound.
        mGunSound = AudioSystem.instance.pSound.CreateSound(sParam);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // Both timers keep counting down while not firing. After a pause, the first volley
        // therefore comes out on the first frame where the drag and fire checks pass again.
        this.mGenBulletTi -= deltaTime;
        this.mChangeGPIdxTi -= deltaTime;

        //按一定时间产生子弹
        if (this.mGenBulletTi < 0f && LogicGame.instance.pIsDrag && LogicGame.instance.pCharacter.IfCanFire())
        {
            //产生子弹
            if (!this.mFiring)
            {
                // mFiring makes OnStartFire run once at the start of a firing run rather than on
                // every volley.
                this.mFiring = true;
                this.OnStartFire();
            }

            //子弹定位点
            if (this.mChangeGPIdxTi < 0f)
            {
                // The gun point index steps at most once per 0.1 s of firing and wraps from 3 back
                // to 0, so it cycles 0, 1, 2.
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
                BulletUnit tbullet = null;
                bool lcache_get = false;
                // Takes the first cached bullet whose resource id matches this level's prefab and
                // removes it from the cache, so one bullet is never live twice. After a level
                // change to another prefab, older cached bullets stay in the cache unused.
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
                // On a cache miss, a fresh instance of this level's prefab is wrapped from
                // LogicGOCache.
                if (!lcache_get)
                {
                    tbullet = new BulletUnit();
                    tbullet.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1], -1f, null, EFollowIgnore.NONE);
                }

                // A reused bullet still holds values from its last use, so lifetime, size, damage,
                // pose, scale, speed and type are all overwritten here.
                tbullet.mLiveTime = 3f;
                tbullet.mCollisionSize = 0.4f;
                // Side shots deal 60% of the base damage plus the level bonus. With pBaseDamage 10
                // and a bonus of 2, that is 10 * 0.6 + 2 = 8.
                tbullet.mDamage = LogicGame.instance.pBaseDamage*0.6f + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv-1];

                //初始位置
                tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position;
                // Setting forward clears any yaw a reused bullet kept from an earlier Rotate, so
                // the fan angles below start from the owner's heading.
                tbullet.mGOInfo.mTrans.forward = this.pOwnerTrans.forward;

                //子弹旋转、偏移角度
                if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 1)
                {
                    //只有1个点，怎么枪口为中间，不做位移
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 2)
                {
                    // With two guns, one bullet starts 1.8 units to the left and one to the right.
                    // Vector3.left and Vector3.right are world axes, not the owner's sides.
                    if (j == 0)
                    {
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 1)
                    {
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 3)
                {
                    // With an odd count, lane 0 stays at the owner's centre and the remaining
                    // lanes split across both sides.
                    if (j == 0)
                    {
                    }
                    else if (j == 1)
                    {
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 2)
                    {
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 4)
                {
                    // With four guns, each side gets a pair fanned out by +2 and -2 degrees of yaw
                    // about the bullet's own up axis.
                    if (j == 0)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +2f, 0f);
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 1)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -2f, 0f);
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 2)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +2f, 0f);
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                    else if (j == 3)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -2f, 0f);
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 5)
                {
                    // Five guns use a centre bullet plus the four-gun fan.
                    if (j == 0)
                    {
                    }
                    else if (j == 1)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 2)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 3)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                    else if (j == 4)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 6)
                {
                    // Six guns give each side one straight bullet and a ±2 degree pair.
                    if (j == 0)
                    {
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 1)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 2)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 3)
                    {
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                    else if (j == 4)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                    else if (j == 5)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 7)
                {
                    // Seven guns use a centre bullet plus the six-gun layout.
                    if (j == 0)
                    {
                    }
                    else if (j == 1)
                    {
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 2)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 3)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 4)
                    {
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                    else if (j == 5)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                    else if (j == 6)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                }
                else if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] == 8)
                {
                    // Eight guns give each side the ±2 degree pair at the gun, plus an outer pair
                    // turned ±14 degrees and started 3 units back along -z, which widens the
                    // spread.
                    if (j == 0)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -14f, 0f);
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 1.8f + Vector3.back * 3f;
                    }
                    else if (j == 1)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 2)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.left * 1.8f;
                    }
                    else if (j == 3)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +14f, 0f);
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.left * 1.8f + Vector3.back * 3f;
                    }
                    else if (j == 4)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -14f, 0f);
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * 1.8f + Vector3.back * 3f;
                    }
                    else if (j == 5)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, -2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                    else if (j == 6)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +2f, 0f);
                        tbullet.mGOInfo.mTrans.position = this.pOwnerTrans.position + Vector3.right * 1.8f;
                    }
                    else if (j == 7)
                    {
                        tbullet.mGOInfo.mTrans.Rotate(0f, +14f, 0f);
                        tbullet.mGOInfo.mTrans.position = pOwnerTrans.position + Vector3.right * 1.8f + Vector3.back * 3f;
                    }
                }

                // Counts outside 1 to 8 match no branch above, so such bullets start at the
                // owner's position facing straight ahead. Scale is assigned absolutely, so a
                // reused bullet does not keep an earlier level's size.
                tbullet.mGOInfo.mTrans.localScale = Vector3.one * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
                // The movement pass below reads this speed.
                tbullet.mSpeed = 45f; //速度45m/s
                tbullet.mBulletTypeId = this.mBulletTypeId;

                this.mBulletUnitList.Add(tbullet);
            }

            // The next volley comes after 1.3 times the base interval. With pBaseBetweenTi 0.1,
            // that is 0.13 s.
            this.mGenBulletTi = LogicGame.instance.pBaseBetweenTi * 1.3f;
        }
        else if (!LogicGame.instance.pIsDrag || !LogicGame.instance.pCharacter.IfCanFire())
        {
            //停止产生子弹
            if (this.mFiring)
            {
                // This is reached only when dragging stops or the character cannot fire. A timer
                // that is still running does not end the firing run.
                this.mFiring = false;
                this.OnStopFire();
            }
        }

        //子弹移动
        for (int i = this.mBulletUnitList.Count - 1; i >= 0; i--)
        {
            // Iterating from the end lets RemoveAt(i) drop a bullet without skipping the next one.
            BulletUnit tbullet = this.mBulletUnitList[i];
            // Each frame adds a world +z drift of 3 units/s on top of mSpeed along the bullet's
            // own forward. At deltaTime 0.02 with speed 45, that is 0.06 + 0.9 units.
            tbullet.mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3f;
            tbullet.mGOInfo.mTrans.position += (tbullet.mGOInfo.mTrans.forward * tbullet.mSpeed * deltaTime);

            //子弹碰撞检测
            for (int j = LogicGame.instance.mEnemyActiveList.Count - 1; j >= 0; j--)
            {
                EnemyBase tenemyBase = LogicGame.instance.mEnemyActiveList[j];

                // Dead enemies, or enemies that cannot currently be hurt, are skipped and do not
                // stop the bullet.
                if (tenemyBase.pIsDead || !tenemyBase.IfCanHurt())
                {
                    continue;
                }

                // The hit test is a box overlap on x and z only, using the sum of both collision
                // sizes. With a bullet of 0.4 and an enemy of 1.0, both gaps must be at most 1.4.
                if (Mathf.Abs(tbullet.mGOInfo.mTrans.position.z - tenemyBase.pGOInfo.mTrans.position.z) > tbullet.mCollisionSize + tenemyBase.pCollisionSize)
                {
                    continue;
                }

                if (Mathf.Abs(tbullet.mGOInfo.mTrans.position.x - tenemyBase.pGOInfo.mTrans.position.x) > tbullet.mCollisionSize + tenemyBase.pCollisionSize)
                {
                    continue;
                }

                // A bullet damages only the first eligible enemy found while scanning from the end
                // of the list.
                tenemyBase.OnHurt(tbullet, 0);
                tbullet.mLiveTime = 0f; //碰到敌机立刻消失

                break;
            }

            // Bullets beyond pTopPos.z are retired the same way as hits.
            if (tbullet.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                tbullet.mLiveTime = 0f;
            }

            //存在时间减少
            tbullet.mLiveTime -= deltaTime;
            // A zeroed lifetime drops below zero after the subtraction whenever deltaTime is
            // positive, so hit and off-screen bullets are recycled in this same frame.
            if (tbullet.mLiveTime < 0f)
            {
                this.mBulletUnitList.RemoveAt(i);
                this.mBulletUnitCacheList.Add(tbullet);

                // Moves the cached object far out of view until a later spawn places it again.
                tbullet.mGOInfo.mTrans.position = Vector3.up * 1000f;
            }
        }
    }
}
