/*
 * Runs a blast-type weapon each frame. While the player drags and the character can fire, it
 * launches one bullet every 0.8 seconds from alternating points beside the character. It reuses
 * pooled BulletUnit instances whose resource id matches the current fire level's prefab. The same
 * DoUpdate then moves each live bullet and tests it against active enemies. On the first overlap
 * it deals direct damage and calls BulletBlastEnemy to splash nearby enemies. Expired bullets move
 * from mBulletUnitList to mBulletUnitCacheList and are parked far above the scene, so a bullet
 * instance sits in one of the two lists.
 */
using UnityEngine;
using System;

public class BulletBlast : BulletBase
{
    public BulletBlast(Transform ownerTrans,BulletParam bulletParam)
        :base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();

        // Stamped onto every unit this weapon spawns.
        mBulletTypeId = 9;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // Both timers count down every frame, even while not firing, so the first shot after a
        // pause comes at once if 0.8 s have already passed.
        mGenBulletTi -= deltaTime;
        mChangeGPIdxTi -= deltaTime;
        // 生成子弹
        if (mGenBulletTi < 0 && LogicGame.instance.pIsDrag && LogicGame.instance.pCharacter.IfCanFire())
        {
            if (!mFiring)
            {
                mFiring = true;
                OnStartFire();
            }

            // In steady fire the 0.1 s muzzle timer has expired by the time of each shot, since
            // shots are 0.8 s apart. Each shot therefore advances the index, and the two muzzles
            // alternate left, right, left.
            if (mChangeGPIdxTi < 0)
            {
                mGunPointIdx++;
                mChangeGPIdxTi = 0.1f;
            }
            if (mGunPointIdx > 1)
            {
                mGunPointIdx = 0;
            }
            BulletUnit bulletUnit = null;
            // 查看缓存有没有可用的
            bool isHadCache = false;
            for (int idx = 0; idx < mBulletUnitCacheList.Count; idx++)
            {
                // The fire level is used as 1-based: level 1 reads index 0 of prefabId and
                // fireDamage.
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
                bulletUnit.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1],
                    -1f);
            }

            bulletUnit.mLiveTime = 3f;
            bulletUnit.mCollisionSize = 0.4f;
            // Direct-hit damage, e.g. base damage 10 and fireDamage 20 gives 10*3+20 = 50.
            // BulletBlastEnemy later overwrites mDamage with the splash value.
            bulletUnit.mDamage = LogicGame.instance.pBaseDamage * 3 + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv - 1];
            // Pooled units keep their old hit list, so it is cleared before reuse; otherwise the
            // splash would skip enemies hit in an earlier life.
            bulletUnit.mHitEnemyIdList.Clear();

            if (mGunPointIdx == 0)
            {
                bulletUnit.mGOInfo.mTrans.position = LogicGame.instance.pCharacter.pGOInfo.mTrans.position + Vector3.left*1.7f;

            }
            else if (mGunPointIdx == 1)
            {
                bulletUnit.mGOInfo.mTrans.position = LogicGame.instance.pCharacter.pGOInfo.mTrans.position + Vector3.right*1.7f;

            }

            // Resetting forward from the owner on every spawn discards any heading the pooled unit
            // had.
            bulletUnit.mGOInfo.mTrans.forward = pOwnerTrans.forward;

            bulletUnit.mBulletTypeId = mBulletTypeId;

            // Random.Range with int bounds excludes the upper bound, so rnd is 0 or 1. That picks
            // a spin of -3 or +3 degrees per frame for the child model.
            int rnd = UnityEngine.Random.Range(0,2);
            if (rnd == 0)
            {
                bulletUnit.mRandomRotation = new Vector3(0,-3,0);
            }
            else
            {
                bulletUnit.mRandomRotation = new Vector3(0, 3, 0);
            }
            mBulletUnitList.Add(bulletUnit);

            mGenBulletTi = 0.8f;

        }
        else if(!LogicGame.instance.pIsDrag || !LogicGame.instance.pCharacter.IfCanFire())
        {
            // Reached only when dragging ends or the character cannot fire. While dragging with
            // the timer still running, mFiring stays true between shots.
            if (mFiring)
            {
                mFiring = false;
                OnStopFire();
            }
        }
        // 检查子弹移动
        for (int idx = mBulletUnitList.Count - 1; idx >= 0; idx--)
        {

            // Iterating from the end lets RemoveAt below drop the current bullet without shifting
            // bullets still to be visited.
            BulletUnit bullet = mBulletUnitList[idx];

            // 移动
            bullet.mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3;
            // Movement is a world +z drift of 3 units/s plus 30 units/s along the bullet's own
            // forward.
            bullet.mGOInfo.mTrans.position += bullet.mGOInfo.mTrans.forward * 30 * deltaTime;
            // 自身旋转
            bullet.mGOInfo.mTrans.GetChild(0).Rotate(bullet.mRandomRotation);

            // 检查碰撞
            for (int idx1 = LogicGame.instance.mEnemyActiveList.Count - 1; idx1 >= 0; idx1--)
            {
                EnemyBase enemy = LogicGame.instance.mEnemyActiveList[idx1];
                if (enemy.pIsDead || !enemy.IfCanHurt())
                {
                    continue;
                }
                // The overlap test is a box on x and z, ignoring y. With bullet 0.4 and enemy 0.6,
                // a hit needs |dz| and |dx| each at most 1.0.
                if (Mathf.Abs(bullet.mGOInfo.mTrans.position.z - enemy.pGOInfo.mTrans.position.z) > bullet.mCollisionSize + enemy.pCollisionSize)
                {
                    continue;
                }
                if (Mathf.Abs(bullet.mGOInfo.mTrans.position.x - enemy.pGOInfo.mTrans.position.x) > bullet.mCollisionSize + enemy.pCollisionSize)
                {
                    continue;
                }

                enemy.OnHurt(bullet,0);
                // Zeroing life makes the countdown below go negative this same frame, recycling
                // the bullet.
                bullet.mLiveTime = 0.0f;
                // The direct target's id is added before the splash, so BulletBlastEnemy skips it
                // and this bullet does not damage it twice.
                bullet.mHitEnemyIdList.Add(enemy.pInsId);
                BulletBlastEnemy(bullet, 8,0.5f);

                // The effect instance is placed at the impact point and aligned with the bullet.
                // Play(true) also starts child particle systems.
                GOInfo effect = LogicGOCache.instance.GetGOInfoIns(37, 3f);//子弹碰撞特效
                effect.mTrans.position = bullet.mGOInfo.mTrans.position;
                effect.mTrans.forward = bullet.mGOInfo.mTrans.forward;
                ParticleSystem ps = effect.mTrans.GetComponent<ParticleSystem>();
                ps.Play(true);

                //每一个敌人被打到的时候，播放一次音效
                SoundParam _enemySoundParam = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
                _enemySoundParam.pAutoDestroy = true;
                AudioSystem.instance.pSound.PlaySound(_enemySoundParam);
                // break limits each bullet to one direct hit; other enemies are reached only
                // through the splash.
                break;
            }

            // 检查超出上屏幕外边界
            if (bullet.mGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z)
            {
                // Bullets past the top edge expire this frame instead of waiting out their 3
                // seconds.
                bullet.mLiveTime = 0;
            }

            // 根据存活时间决定消亡
            bullet.mLiveTime -= deltaTime;
            if (bullet.mLiveTime < 0)
            {
                mBulletUnitList.RemoveAt(idx);
                mBulletUnitCacheList.Add(bullet);

                // Parking far above the scene hides the recycled bullet while keeping its object
                // for reuse.
                bullet.mGOInfo.mTrans.position = Vector3.up * 1000;
            }
        }
    }

    /// <summary>
    /// Damages every live, hurtable enemy not already in the unit's hit list whose x/z distance
    /// from the bullet is below blastRadius; returns true if any enemy was damaged.
    /// </summary>
    public bool BulletBlastEnemy(BulletUnit bulletUnit, float blastRadius, float damageReduce)
    {
        bool isSucceed = false;
        EnemyBase enemy = null;
        for (int i = 0; i < LogicGame.instance.mEnemyActiveList.Count; i++)
        {
            enemy = LogicGame.instance.mEnemyActiveList[i];
            if (enemy.pIsDead || !enemy.IfCanHurt())
            {
                continue;
            }
            // Only the direct target's id is in the list here; splash victims are not added.
            if (bulletUnit.mHitEnemyIdList.Contains(enemy.pInsId))
            {
                continue;
            }
            // Distance is measured on the x/z plane, a circle of radius blastRadius (8 from
            // DoUpdate), unlike the box test used for direct hits.
            if (Vector2.Distance(new Vector2(enemy.pGOInfo.mTrans.position.x, enemy.pGOInfo.mTrans.position.z), new Vector2(bulletUnit.mGOInfo.mTrans.position.x, bulletUnit.mGOInfo.mTrans.position.z)) < blastRadius)
            {
                // A zero or negative factor falls back to 0.5.
                if (0 >= damageReduce)
                {
                    damageReduce = 0.5f;
                }
                // Only the fireDamage part is scaled. Base 10, fireDamage 15 and factor 0.5 give
                // 30 + 7.5 = 37.5, and the uint cast drops the fraction, giving 37.
                uint damageVal = (uint)Math.Abs(LogicGame.instance.pBaseDamage * 3 + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv - 1] * damageReduce);
                // The splash value is written into the unit itself, so after this call the unit's
                // mDamage holds the reduced damage.
                bulletUnit.mDamage = damageVal;
                enemy.OnHurt(bulletUnit,0);

                isSucceed = true;
            }
        }
        return isSucceed;
    }
}
