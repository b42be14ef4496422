/// <summary>
/// Drives laser beams that stay attached to the owner for as long as the player keeps dragging and
/// the character can fire. A volley of bindCnt beams is built only when no beam is live, and beams
/// never expire on their own: stopping fire or a change of fire level sets their life to zero so
/// the update loop recycles them. Each frame every beam is moved back to its slot offset, finds the
/// nearest hurtable enemy ahead of it within its lane, stretches its z scale to reach that enemy or
/// the top of the field, and places a looping hit effect at its end. Damage is dealt at most once
/// per pBaseBetweenTi to the enemy being hit.
/// </summary>
public class BulletLaser : BulletBase
{
    /// <summary>
    /// Default span, replaced in DoInit by the measured distance between the field's top and
    /// bottom.
    /// </summary>
    float TopBottomDis = 10;

    public BulletLaser(UnityEngine.Transform ownerTrans, BulletParam bulletParam)
        : base(ownerTrans)
    {
        this.bulletParam = bulletParam;
    }

    public override void DoInit()
    {
        base.DoInit();
        mBulletTypeId = 3;
        SoundParam gunSoundParam = new SoundParam(new SoundContent("Gun/laser_gun", ESoundType.Game));
        gunSoundParam.pAutoDestroy = true;
        gunSoundParam.pLoop = true;
        // The looping gun sound is created once per instance here, not per volley.
        mGunSound = AudioSystem.instance.pSound.CreateSound(gunSoundParam);
        // Absolute z span between the field's top and bottom positions, for example top z 12 and
        // bottom z -8 give 20.
        TopBottomDis = System.Math.Abs(LogicGame.instance.pTopPos.z - LogicGame.instance.pBottomPos.z);
    }
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // While beams are live this branch is skipped, so a volley is built once and then kept
        // alive rather than respawned.
        if (mBulletUnitList.Count <= 0 && LogicGame.instance.pIsDrag && LogicGame.instance.pCharacter.IfCanFire())
        {
            if (!mFiring)
            {
                mFiring = true;
                OnStartFire();
            }

            for (int i = 0; i < bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1]; ++i)
            {
                BulletUnit bu = null;
                bool bCache = false;
                for (int j = 0; j < mBulletUnitCacheList.Count; ++j)
                {
                    if (bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1] == mBulletUnitCacheList[j].mGOInfo.mGOResId)
                    {
                        bu = mBulletUnitCacheList[j];
                        mBulletUnitCacheList.RemoveAt(j);
                        bCache = true;
                        break;
                    }
                }

                // Only a newly built unit creates its hit effect object; a reused unit keeps the
                // one it was built with.
                if (!bCache)
                {
                    bu = new BulletUnit();
                    bu.mGOInfo = LogicGOCache.instance.GetGOInfoIns(bulletParam.prefabId[LogicGame.instance.pCurCraftFireLv - 1]);
                    bu.mJizhongGOInfo = new GOInfo();
                    bu.mJizhongGOInfo.mGO = UnityEngine.GameObject.Instantiate(UnityEngine.Resources.Load("BearFlyBattle/Effect/jizhong-jiguang")) as UnityEngine.GameObject;
                    bu.mJizhongGOInfo.mTrans = bu.mJizhongGOInfo.mGO.transform;
                    bu.mJizhongGOInfo.mPS = bu.mJizhongGOInfo.mTrans.GetChild(0).particleSystem;
                }

                bu.mBulletTypeId = mBulletTypeId;
                // Beams have effectively no timeout and are ended only by setting their life to
                // zero.
                bu.mLiveTime = float.MaxValue;
                bu.mCollisionSize = 0.85f;
                // The timer starts at 0 and is decremented before it is tested, so the first
                // contact with an enemy hurts it in that same frame.
                bu.mHurtTi = 0;// 激光的HurtTi表示此次激光与一个怪伤害的间隔
                // Damage is dealt once per hurt interval, not once per frame, for example base 10
                // plus fireDamage 4 gives 14 per tick.
                bu.mDamage = LogicGame.instance.pBaseDamage + bulletParam.fireDamage[LogicGame.instance.pCurCraftFireLv - 1];
                bu.mGOInfo.mTrans.forward = pOwnerTrans.forward;

                bu.mGOInfo.mTrans.localScale = UnityEngine.Vector3.one;

                // With an odd count, slot 0 is a full-width center beam and slots 1 to 4 are
                // narrow side beams at ±1.8 and ±1.4; with an even count there is no center beam
                // and slots 0 to 3 use the same side offsets.
                if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] % 2 != 0)
                {
                    if (i == 0)
                    {
                        bu.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(UnityEngine.Vector3.one.x * 1f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1], UnityEngine.Vector3.one.y, UnityEngine.Vector3.one.z);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position;
                        bu.mGOInfo.mTrans.forward = pOwnerTrans.forward;
                    }
                    else if (i == 1)
                    {
                        bu.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(UnityEngine.Vector3.one.x * 0.3f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1], UnityEngine.Vector3.one.y, UnityEngine.Vector3.one.z);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                    }
                    else if (i == 2)
                    {
                        bu.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(UnityEngine.Vector3.one.x * 0.3f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1], UnityEngine.Vector3.one.y, UnityEngine.Vector3.one.z);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                    else if (i == 3)
                    {
                        bu.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(UnityEngine.Vector3.one.x * 0.3f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1], UnityEngine.Vector3.one.y, UnityEngine.Vector3.one.z);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.4f;
                    }
                    else if (i == 4)
                    {
                        bu.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(UnityEngine.Vector3.one.x * 0.3f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1], UnityEngine.Vector3.one.y, UnityEngine.Vector3.one.z);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.4f;
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        bu.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(UnityEngine.Vector3.one.x * 0.3f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1], UnityEngine.Vector3.one.y, UnityEngine.Vector3.one.z);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left  * 1.8f;
                    }
                    else if (i == 1)
                    {
                        bu.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(UnityEngine.Vector3.one.x * 0.3f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1], UnityEngine.Vector3.one.y, UnityEngine.Vector3.one.z);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                    }
                    else if (i == 2)
                    {
                        bu.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(UnityEngine.Vector3.one.x * 0.3f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1], UnityEngine.Vector3.one.y, UnityEngine.Vector3.one.z);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.4f;
                    }
                    else if (i == 3)
                    {
                        bu.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(UnityEngine.Vector3.one.x * 0.3f * bulletParam.bulletScale[LogicGame.instance.pCurCraftFireLv - 1], UnityEngine.Vector3.one.y, UnityEngine.Vector3.one.z);
                        bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.4f;
                    }
                }

                // The slot number is what the update loop uses to put the beam back at its offset
                // every frame.
                bu.flag = i;
                // Until an enemy is found, the beam reaches from the owner to the top of the
                // field.
                bu.mLaserZLen = LogicGame.instance.pTopPos.z - pOwnerTrans.position.z;
                bu.mBulletTypeId = mBulletTypeId;
                mBulletUnitList.Add(bu);
            }
        }
        else if (!LogicGame.instance.pIsDrag || !LogicGame.instance.pCharacter.IfCanFire())
        {
            if (mFiring)
            {
                mFiring = false;

                // Setting all lives to zero lets the loop below recycle every beam in this same
                // frame.
                if (mBulletUnitList.Count >= 1)
                {
                    for (int i = 0; i < mBulletUnitList.Count; ++i)
                    {
                        mBulletUnitList[i].mLiveTime = 0;
                    }
                }

                OnStopFire();
            }
        }

        for (int i = mBulletUnitList.Count - 1; i >= 0; --i)
        {
            BulletUnit bu = mBulletUnitList[i];

            // The layout is chosen again from the current level's count, so after a level change
            // the beams are placed by the new parity in the one frame before they are recycled.
            if (bulletParam.bindCnt[LogicGame.instance.pCurCraftFireLv - 1] % 2 != 0)
            {
                if (bu.flag == 0 && null != pOwnerTrans)
                {
                    bu.mGOInfo.mTrans.position = pOwnerTrans.position;
                }
                else if (bu.flag == 1 && null != pOwnerTrans)
                {
                    bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                }
                else if (bu.flag == 2 && null != pOwnerTrans)
                {
                    bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                }
                else if (bu.flag == 3 && null != pOwnerTrans)
                {
                    bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.4f;
                }
                else if (bu.flag == 4 && null != pOwnerTrans)
                {
                    bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.4f;
                }
            }
            else
            {
                if (bu.flag == 0 && null != pOwnerTrans)
                {
                    bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.8f;
                }
                else if (bu.flag == 1 && null != pOwnerTrans)
                {
                    bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.8f;
                }
                else if (bu.flag == 2 && null != pOwnerTrans)
                {
                    bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.left * 1.4f;
                }
                else if (bu.flag == 3 && null != pOwnerTrans)
                {
                    bu.mGOInfo.mTrans.position = pOwnerTrans.position + UnityEngine.Vector3.right * 1.4f;
                }
            }
            if (null != pOwnerTrans)
            {
                bu.mGOInfo.mTrans.forward = pOwnerTrans.forward;
            }

            EnemyBase tmpEB = null;
            float minZ = float.MaxValue;
            float absXLen = 0;
            float zLen = 0;
            EnemyBase curEB = null;
            // Finds the enemy closest along z among those not behind the beam and laterally within
            // 0.85 plus the enemy's hit size.
            for (int j = LogicGame.instance.mEnemyActiveList.Count - 1; j >= 0; --j)
            {
                tmpEB = LogicGame.instance.mEnemyActiveList[j];

                if (tmpEB.pIsDead || !tmpEB.IfCanHurt() || tmpEB.pGOInfo.mTrans.position.z < bu.mGOInfo.mTrans.position.z)
                {
                    continue;
                }

                absXLen = tmpEB.pGOInfo.mTrans.position.x - bu.mGOInfo.mTrans.position.x;
                if (absXLen < 0)
                {
                    absXLen *= -1;
                }

                if (absXLen < bu.mCollisionSize + tmpEB.pCollisionSize)
                {
                    zLen = tmpEB.pGOInfo.mTrans.position.z - bu.mGOInfo.mTrans.position.z;

                    if (zLen < minZ)
                    {
                        minZ = zLen;

                        // The beam stops at the enemy's near edge: a beam at z 0 and an enemy at z
                        // 7 with hit size 1 give a length of 6.
                        bu.mLaserZLen = minZ - tmpEB.pCollisionSize;
                        curEB = tmpEB;
                    }
                }
            }

            // The timer keeps counting down with no target, so an enemy that enters the beam after
            // a gap is hurt at once.
            bu.mHurtTi -= deltaTime;
            if (null != curEB)
            {
                if (bu.mHurtTi < 0)
                {
                    bu.mHurtTi = LogicGame.instance.pBaseBetweenTi;
                    curEB.OnHurt(bu, 0);
                }

                // The hit effect is started only when it is idle, so it is not restarted on every
                // frame of contact.
                if (!bu.mJizhongGOInfo.mPS.isPlaying)
                {
                    bu.mJizhongGOInfo.mPS.loop = true;
                    bu.mJizhongGOInfo.mPS.enableEmission = true;
                    bu.mJizhongGOInfo.mPS.Play(true);
                }
            }
            else
            {
                // With no enemy in its lane, the beam goes back to full length and its hit effect
                // stops.
                bu.mLaserZLen = LogicGame.instance.pTopPos.z - pOwnerTrans.position.z;
                if (bu.mJizhongGOInfo.mPS.isPlaying)
                {
                    bu.mJizhongGOInfo.mPS.Stop(true);
                }
            }

            // Only z scale changes, so x keeps the slot's width and the beam's length equals
            // mLaserZLen.
            bu.mGOInfo.mTrans.localScale = new UnityEngine.Vector3(bu.mGOInfo.mTrans.localScale.x, bu.mGOInfo.mTrans.localScale.y, bu.mLaserZLen);
            // Puts the hit effect at the beam's far end along its forward direction.
            bu.mJizhongGOInfo.mTrans.position = bu.mGOInfo.mTrans.position + bu.mGOInfo.mTrans.forward * bu.mLaserZLen;

            // Because life starts at float.MaxValue, this removes a beam only after something has
            // set its life to zero.
            bu.mLiveTime -= deltaTime;
            if (bu.mLiveTime < 0)
            {
                //回收子弹
                mBulletUnitList.RemoveAt(i);
                mBulletUnitCacheList.Add(bu);
                // Recycled beams are moved 1000 units up rather than deactivated, and their hit
                // effect is stopped.
                bu.mGOInfo.mTrans.position = UnityEngine.Vector3.up * 1000f;
                if (bu.mJizhongGOInfo.mPS.isPlaying)
                {
                    bu.mJizhongGOInfo.mPS.Stop(true);
                }
            }
        }
    }

    /// <summary>
    /// A real level change ends every beam; they are recycled in the next update, and a volley for
    /// the new level is built in the update after that because spawning runs before the loop and
    /// sees the list still full.
    /// </summary>
    public override void OnCraftFireLvlChange(uint oldLvl, uint curLvl)
    {
        base.OnCraftFireLvlChange(oldLvl, curLvl);

        if (oldLvl != curLvl)
        {
            for (int i = mBulletUnitList.Count - 1; i >= 0; --i)
            {
                mBulletUnitList[i].mLiveTime = 0;
            }
        }
    }
}
