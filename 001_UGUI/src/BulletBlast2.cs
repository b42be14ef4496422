/*
 * Runs a splitting weapon. While the player drags and the character can fire, it launches a main
 * shot (flag 0) every 0.5 seconds from alternating muzzles beside the character. When a main shot
 * overlaps an enemy, it damages that enemy and expires. BulletBlast_2 then spawns three weaker
 * sub-shots (flag 1) fanned at 0, -30 and +30 degrees, all given one random enemy as target.
 * Sub-shots steer toward their target, look for a new one when it dies, and damage only that
 * target. Both kinds share mBulletUnitList and the pool mBulletUnitCacheList and are told apart by
 * flag.
 */
using UnityEngine;
using System;

// 第三套
public class BulletBlast2 : BulletBase
{
    public BulletBlast2(Transform ownerTrans, BulletParam bulletParam)
        : base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();

        // Stamped onto main shots and sub-shots alike.
        mBulletTypeId = 10;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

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

            // With 0.5 s between shots, the 0.1 s muzzle timer has expired by each shot in steady
            // fire, so the muzzles alternate left and right.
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
            // Only main-shot units (flag 0) made with the current level's prefab are taken from the
            // pool here; sub-shot units are reused only by BulletBlast_2.
            if (mBulletUnitCacheList.Count > 0)
            {
                for (int idx = 0; idx < mBulletUnitCacheList.Count; idx++)
                {
                    if (mBulletUnitCacheList[idx].flag == 0 && bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1] == mBulletUnitCacheList[idx].mGOInfo.mGOResId)
                    {
                        bulletUnit = mBulletUnitCacheList[idx];
                        mBulletUnitCacheList.RemoveAt(idx);
                        isHadCache = true;
                        break;
                    }
                }
            }

            if (!isHadCache)
            {
                // 缓存没有
                bulletUnit = new BulletUnit();
                bulletUnit.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1]);
            }

            // Main shots live 2.5 s and travel at mSpeed 30 along their forward.
            bulletUnit.mLiveTime = 2.5f;
            bulletUnit.randomParam = 0;
            bulletUnit.mCollisionSize = 0.4f;
            // Main-shot damage is tripled base plus fireDamage, e.g. 10*3+20 = 50. A sub-shot at
            // the same level gets 10+20 = 30.
            bulletUnit.mDamage = LogicGame.instance.pBaseDamage * 3 + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv - 1];
            bulletUnit.mSpeed = 30;
            bulletUnit.mHitEnemyIdList.Clear();

            if (mGunPointIdx == 0)
            {
                bulletUnit.mGOInfo.mTrans.position = LogicGame.instance.pCharacter.pGOInfo.mTrans.position + Vector3.left * 1.7f;

            }
            else if (mGunPointIdx == 1)
            {
                bulletUnit.mGOInfo.mTrans.position = LogicGame.instance.pCharacter.pGOInfo.mTrans.position + Vector3.right * 1.7f;

            }

            // Scale is 0.9 times the level's bulletScale; sub-shots use 0.8.
            bulletUnit.mGOInfo.mTrans.localScale = Vector3.one * 0.9f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
            bulletUnit.mGOInfo.mTrans.forward = pOwnerTrans.forward;
            // The pool lookup above and the collision branches below both key on flag 0 as a main
            // shot.
            bulletUnit.flag = 0;

            bulletUnit.mBulletTypeId = mBulletTypeId;

            // rnd is 0 or 1, picking a spin of -10 or +10 degrees per frame for the child model.
            int rnd = UnityEngine.Random.Range(0, 2);
            if (rnd == 0)
            {
                bulletUnit.mRandomRotation = new Vector3(0, -10, 0);
            }
            else
            {
                bulletUnit.mRandomRotation = new Vector3(0, 10, 0);
            }

            mBulletUnitList.Add(bulletUnit);

            mGenBulletTi = 0.5f;

        }
        else if (!LogicGame.instance.pIsDrag || !LogicGame.instance.pCharacter.IfCanFire())
        {
            // Reached only when dragging ends or the character cannot fire, not between shots.
            if (mFiring)
            {
                mFiring = false;
                OnStopFire();
            }
        }
        // 检查子弹移动
        for (int idx = mBulletUnitList.Count - 1; idx >= 0; idx--)
        {

            // Backward iteration also covers units added mid-loop. Sub-shots appended by
            // BulletBlast_2 land above idx, so they are first moved next frame, and RemoveAt(idx)
            // still removes the current unit.
            BulletUnit bullet = mBulletUnitList[idx];

            if(bullet.flag == 1)
            {
                // A sub-shot whose target is missing, dead or unhurtable looks for a new one. It
                // does so only once its life is at or below 2.2 s, which is at least 0.3 s after
                // spawn, and only while randomParam is not negative.
                if(bullet.mEnemy == null || (bullet.mEnemy != null && (bullet.mEnemy.pIsDead || !bullet.mEnemy.IfCanHurt()) ))
                {
                    if (bullet.mLiveTime<=2.2f && bullet.randomParam>=0)
                    {
                        EnemyBase _enemy = LogicGame.instance.GetRandomEnemy(0);
                        if (_enemy != null && !_enemy.pIsDead)
                        {
                            bullet.mEnemy = _enemy;
                        }
                        else
                        {
                            // With no live enemy found, -1 stops further searches for the rest of
                            // this sub-shot's life, and it keeps its current heading.
                            bullet.randomParam = -1;
                        }
                    }
                }
            }

            if(bullet.flag == 1 && bullet.mEnemy != null && !bullet.mEnemy.pIsDead)
            {
                
                Vector3 _toTarget = new Vector3(bullet.mEnemy.pGOInfo.mTrans.position.x - bullet.mGOInfo.mTrans.position.x,
                    0,
                    bullet.mEnemy.pGOInfo.mTrans.position.z - bullet.mGOInfo.mTrans.position.z);
                // Turns the heading toward the target on the x/z plane by at most 2π·deltaTime
                // radians per frame, about 360 degrees per second, without changing length. Main
                // shots never enter this branch.
                bullet.mGOInfo.mTrans.forward = Vector3.RotateTowards(bullet.mGOInfo.mTrans.forward, _toTarget, 3.1415926f * deltaTime * 2, 0);
                
            }

            // 移动
            bullet.mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3;
            // On top of the +z drift of 3 units/s, each unit moves at its own mSpeed: 30 for main
            // shots, 20 for sub-shots.
            bullet.mGOInfo.mTrans.position += bullet.mGOInfo.mTrans.forward * bullet.mSpeed * deltaTime;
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

                if(bullet.flag == 0)
                {
                    bullet.mHitEnemyIdList.Add(enemy.pInsId);
                }
                //对主弹头射击到的怪物,产生3个小弹
                if (bullet.flag == 0 && 0f<bullet.mLiveTime)
                {
                    // The three sub-shots start at the main shot's position and heading and choose
                    // a target other than this enemy. The split happens only while the main shot
                    // still has life left.
                    BulletBlast_2(bullet, enemy);
                    SoundParam _enemySoundParam = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
                    _enemySoundParam.pAutoDestroy = true;
                    AudioSystem.instance.pSound.PlaySound(_enemySoundParam);
                }

                //对3个主弹头或3个小弹头都计算和击到的怪物的伤害
                if (bullet.flag == 0)
                {               
                    // Order matters here. The split above reads the still-positive mLiveTime
                    // before it is zeroed, and the main shot hits only the first overlapping
                    // enemy.
                    enemy.OnHurt(bullet,0);
                    bullet.mLiveTime = 0.0f;
                    break;
                }
                else if (bullet.mEnemy != null)
                {
                    // A sub-shot damages only its own target. Overlapping other enemies makes the
                    // loop keep searching instead of stopping.
                    if(bullet.mEnemy.pInsId == enemy.pInsId)
                    {
                        enemy.OnHurt(bullet,0);
                        bullet.mLiveTime = 0.0f;
                        break;
                    }
                }else
                {
                    // A sub-shot with no target passes through enemies without dealing damage.
                    break;
                }
            }



            // 根据存活时间决定消亡
            bullet.mLiveTime -= deltaTime;
            // Expired units of both kinds return to the same pool, parked 1000 units up. This loop
            // has no top-edge check, so units leave only by running out of life or by a hit.
            if (bullet.mLiveTime < 0)
            {
                mBulletUnitList.RemoveAt(idx);
                mBulletUnitCacheList.Add(bullet);

                bullet.mGOInfo.mTrans.position = Vector3.up * 1000;
            }
        }
    }

    /// <summary>
    /// Spawns three sub-shots from a main shot's impact. GetRandomEnemy is called once with the hit
    /// enemy's pInsId, and that result is shared by all three, so they converge on one enemy.
    /// </summary>
    public void BulletBlast_2(BulletUnit bulletUnit, EnemyBase exceptEnemy)
    {
        EnemyBase _targetEnemy = LogicGame.instance.GetRandomEnemy(exceptEnemy.pInsId);

        for (int i = 0; i < 3; i++ )
        {
            BulletUnit _subShot = null;
            bool _isHadCache = false;
            if (mBulletUnitCacheList.Count > 0)
            {
                for (int idx = 0; idx < mBulletUnitCacheList.Count; idx++)
                {
                    // Any pooled sub-shot is reusable regardless of prefab, because in this class
                    // flag 1 is set only on units made here from resource 112.
                    if (mBulletUnitCacheList[idx].flag == 1)
                    {
                        _subShot = mBulletUnitCacheList[idx];
                        mBulletUnitCacheList.RemoveAt(idx);
                        _isHadCache = true;
                        break;
                    }
                }
            }

            if (!_isHadCache)
            {
                // 缓存没有
                _subShot = new BulletUnit();
                _subShot.mGOInfo = LogicGOCache.instance.GetGOInfoIns(112);
            }

            // Sub-shots also live 2.5 s but use a smaller 0.3 collision size and untripled damage.
            // Resetting randomParam to 0 re-enables target searching on a reused unit that had
            // given up with -1.
            _subShot.mLiveTime = 2.5f;
            _subShot.randomParam = 0;
            _subShot.mCollisionSize = 0.3f;
            _subShot.mDamage = LogicGame.instance.pBaseDamage + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv - 1];
            _subShot.mHitEnemyIdList.Clear();

            _subShot.mGOInfo.mTrans.position = bulletUnit.mGOInfo.mTrans.position;
            // Copying position and forward before Rotate resets a pooled unit's heading, so the
            // yaw offsets apply to the main shot's direction and not to an old one.
            _subShot.mGOInfo.mTrans.forward = bulletUnit.mGOInfo.mTrans.forward;
            

            if (i == 0)
            {
                // Rotate turns about the unit's local Y axis: 0, -30 or +30 degrees for the three
                // shots.
                _subShot.mGOInfo.mTrans.Rotate(0, 0f, 0f);
            } else if(i == 1){
                _subShot.mGOInfo.mTrans.Rotate(0, -30f, 0f);
            } else if (i == 2)
            {
                _subShot.mGOInfo.mTrans.Rotate(0, 30f, 0f);
            }
            

            _subShot.mSpeed = 20;
            _subShot.mGOInfo.mTrans.localScale = Vector3.one * 0.8f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1];
            _subShot.flag = 1;
            _subShot.mEnemy = null;
            // Without a live target, the sub-shot flies straight and starts searching once its
            // life drops to 2.2 s.
            if(_targetEnemy !=null && !_targetEnemy.pIsDead){
                _subShot.mEnemy = _targetEnemy;
            }

            _subShot.mBulletTypeId = mBulletTypeId;

            int _rnd = UnityEngine.Random.Range(0, 2);
            if (_rnd == 0)
            {
                _subShot.mRandomRotation = new Vector3(0, -10, 0);
            }
            else
            {
                _subShot.mRandomRotation = new Vector3(0, 10, 0);
            }

            mBulletUnitList.Add(_subShot);
        }

    }
}
