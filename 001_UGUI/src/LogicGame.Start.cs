/*
 * Sets up one battle run for LogicGame. StartGame stores the mode and runs StartMission or
 * StartEndless. Each of these resets the run's counters and flags and rebuilds hero, tech and gun
 * stats from the player archive and item configs. It then prepares the camera, planes, clouds and
 * screen bounds, creates the character, pet and weapons, and starts the music. Mission mode also
 * builds linked enemy spawn rules in AddEnemyReady. RestartGame tears the run down with DoDestroy,
 * can swap in the trial gun, lines the planes up again and calls StartGame with the stored mode;
 * the remaining methods open diamond purchase dialogs that report back to this object as the
 * ISysMsgDlg.
 */
using UnityEngine;
using TorlaBex;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UGUI;
using UI;

public partial class LogicGame : ISysMsgDlg
{
    /// <summary>
    /// Prepares a mission-mode run, and the order of its steps matters. The camera is set up before
    /// the screen bounds are cast from it, and mCharacter is created before the pointer position
    /// and the weapons read its transform. Most values are set from scratch on each call, so a
    /// restart begins from the same state. The plane strip and the cloud object are the exception:
    /// they are kept once made.
    /// </summary>
    private void StartMission()
    {
        #region 发育英雄
        // Hero modifiers start from fixed defaults, and only the skill-three branch below may
        // change one of them. A character with no archive or config therefore plays with critical
        // multiplier 1.5, coin multiplier 1 and miss 0.
        pCharacterCriticalMul = 1.5f;
        mCharacterCoinMul = 1f;
        pCharacterMissMul = 0f;
        pNewPlayerGameFlag = 0;

        mEnemyHpMul = 1f;
        mCurMissionWaveChestCnt = 0;
        ifPlayGoogleAdOnFinish = false;
        promptSkillTween = false;
        // Hero stats need both the archive, which holds the level, and the item config, which
        // holds the per-level values; if either lookup returns null, every default above stays.
        ItemArchiveInfo tmpItemArchive = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurCharacterId);
        if (null != tmpItemArchive)
        {
            ItemInfo tmpItem = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurCharacterId);
            if (null != tmpItem)
            {
                // Levels start at 1 while pLevelList is 0-based, so a level-3 hero reads
                // pLevelList[2]. The archive level must lie between 1 and the list length, or the
                // index throws.
                pCharacterCriticalChange = tmpItem.pCharacterCfg.pLevelList[(int)tmpItemArchive.pCharacterLevel - 1].pSkillTwoValue;

                // Skill three is matched by its text key and touches at most one stat. ZhanYi adds
                // to the critical multiplier (1.5 plus a value of 0.3 gives 1.8), JiZhong adds to
                // the coin multiplier, and XunJie sets the miss value outright. Any other name
                // changes nothing.
                if (tmpItem.pCharacterCfg.pSkillThreeName == "Character.Skill.ZhanYi")
                {
                    pCharacterCriticalMul += tmpItem.pCharacterCfg.pLevelList[(int)tmpItemArchive.pCharacterLevel - 1].pSkillThreeValue;
                }
                else if (tmpItem.pCharacterCfg.pSkillThreeName == "Character.Skill.JiZhong")
                {
                    mCharacterCoinMul += tmpItem.pCharacterCfg.pLevelList[(int)tmpItemArchive.pCharacterLevel - 1].pSkillThreeValue;
                }
                else if (tmpItem.pCharacterCfg.pSkillThreeName == "Character.Skill.XunJie")
                {
                    pCharacterMissMul = tmpItem.pCharacterCfg.pLevelList[(int)tmpItemArchive.pCharacterLevel - 1].pSkillThreeValue;
                }
            }
        }
        #endregion

        #region 发育科技 -- 升级时重新获得数据
        // Each tech multiplier stays zero unless that tech's archive exists with level 1 or more.
        // From there it grows geometrically from pParam_init: init 0.05 and inc 0.2 at level 3
        // give 0.05 × 1.2² = 0.072.
        pTechnoHpMul = 0f;
        ItemInfo tmpItem1 = ItemSystem.instance.pSkillCfgMgr.GetData(11001);
        SkillArchiveInfo tmpSkillArchive1 = PlayerArchiveMgr.instance.GetSkillArchive(11001);
        if (null != tmpSkillArchive1 && tmpSkillArchive1.pLvl >= 1)
        {
            // Math.Pow works in double and the result is cast to float; at level 1 the exponent is
            // 0, so the multiplier equals pParam_init exactly.
            pTechnoHpMul = (float)(tmpItem1.pSkillCfg.pParam_init * Math.Pow(1 + tmpItem1.pSkillCfg.pParam_inc, tmpSkillArchive1.pLvl - 1));
        }

        pTechnoDamageMul = 0f;
        ItemInfo tmpItem2 = ItemSystem.instance.pSkillCfgMgr.GetData(11002);
        SkillArchiveInfo tmpSkillArchive2 = PlayerArchiveMgr.instance.GetSkillArchive(11002);
        if (null != tmpSkillArchive2 && tmpSkillArchive2.pLvl >= 1)
        {
            // Same formula as the hp tech, read from this id's own config and archive.
            pTechnoDamageMul = (float)(tmpItem2.pSkillCfg.pParam_init * Math.Pow(1 + tmpItem2.pSkillCfg.pParam_inc, tmpSkillArchive2.pLvl - 1));
        }

        pTechnoDropMul = 0f;
        ItemInfo tmpItem3 = ItemSystem.instance.pSkillCfgMgr.GetData(11003);
        SkillArchiveInfo tmpSkillArchive3 = PlayerArchiveMgr.instance.GetSkillArchive(11003);
        if (null != tmpSkillArchive3 && tmpSkillArchive3.pLvl >= 1)
        {
            // Same formula again, for the drop multiplier.
            pTechnoDropMul = (float)(tmpItem3.pSkillCfg.pParam_init * Math.Pow(1 + tmpItem3.pSkillCfg.pParam_inc, tmpSkillArchive3.pLvl - 1));
        }
        #endregion

        #region 数据
        mTotalDamageTest = 0f;

        // Counts mission starts in the player archive; RestartGame also passes through here, so
        // each restart adds one as well.
        ++PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMissionPlayAccCnt;

        // Per-run flags, timers and counters go back to their start values so that nothing from an
        // earlier run carries into a restart.
        mStopUpdate = false;
        mIfFirstPass = false;
		mUpdateState = 0;
        mUpdateStateTimeElapse = 0f;
        mShowFinishPageDelayTime = 3f;
        mFlightSpeedUpClouds = 5f;
        // The battle page is fetched again on each start; its ResetUI call comes only after all of
        // these fields have been set.
        mBattlePage = UI.UIPageSystem.instance.GetUIPage<UIPBattleMenu>();
        mScore = 0;
        mCoin = 0;
        mChest = 0;
        mCrystal = 0;
        mFragment = 0;
        mBaseCoinCnt = 0;
        mBaseCrystalCnt = 0;
        mBaseFragmentCnt = 0;
        mGet3StarCnt = 0;

        mAllEnemyCnt = 0;
        mKilledEnemyCnt = 0;
        mCraftFireMaxLvlTime = 0f;

        mWasPlayStartClickSound = false;
        mWasCheckAndShowYuanbao = false;
        mIfToShowStartFight = true;
        mIfRequestGunProbation = false;
        mIfRequestInvincible = false;
        // m_ReLiveCnt back at 0 makes the first revive offer of this run cost 10 again, since
        // ShowReLive prices it at 10 × (1 + m_ReLiveCnt).
        m_IsReLiveUI = false;
        m_ReLiveCnt = 0;
        mBattlePage.ResetUI();
        #endregion

        mGameTimeElapse = 0f;
        mIsDrag = false;
        
        #region 镜头初始化
        // The boundary rays below are cast through CameraMgr.instance.pMainCamera, so these two
        // calls come before them.
        CameraMgr.instance.LoadCamera();
        CameraMgr.instance.DoInit();
        #endregion

        #region 飞机初始化
        // The three planes are looked up by name only while mPlaneList is empty; later starts
        // reuse them, and RestartGame moves them back into line. GameObject.Find returns null when
        // no object has the name, so the scene must hold all three or the transform read throws.
        if (mPlaneList.Count <= 0)
        {
            GOInfo tmpPlaneInfo1 = new GOInfo();
            GOInfo tmpPlaneInfo2 = new GOInfo();
            GOInfo tmpPlaneInfo3 = new GOInfo();
            tmpPlaneInfo1.mGO = GameObject.Find("P1x");
            tmpPlaneInfo2.mGO = GameObject.Find("P2x");
            tmpPlaneInfo3.mGO = GameObject.Find("P3x");
            tmpPlaneInfo1.mTrans = tmpPlaneInfo1.mGO.transform;
            tmpPlaneInfo2.mTrans = tmpPlaneInfo2.mGO.transform;
            tmpPlaneInfo3.mTrans = tmpPlaneInfo3.mGO.transform;
            mPlaneList.Add(tmpPlaneInfo1);
            mPlaneList.Add(tmpPlaneInfo2);
            mPlaneList.Add(tmpPlaneInfo3);
            // mCurIdx starts at 1, the middle of the three entries; RestartGame sets the same
            // value.
            mCurIdx = 1;
        }
        #endregion

        #region 云层初始化
        // The cloud wrapper and its instance are made once and survive restarts. Resources.Load
        // returns null for a missing asset, and Instantiate then throws.
        if (null == mClouds)
        {
            mClouds = new GOInfo();
        }
        if (null == mClouds.mGO)
        {
            mClouds.mGO = GameObject.Instantiate(Resources.Load("BearFlyBattle/Effect/jingtouyun")) as GameObject;
            mClouds.mTrans = mClouds.mGO.transform;
        }
        // The clouds go back to this fixed position on every start, whether just created or
        // reused.
        mClouds.mTrans.position = new Vector3(0f, 28.9f, -12f);
        #endregion




        #region 到上下边界位置
        // Casts a ray through the bottom-right screen corner and finds the point on it 37.1 world
        // units below the ray origin. A Unity ray's direction has unit length, so tmpH is how far
        // y drops per unit travelled, and 37.1 / tmpH is the distance to go. For example,
        // direction.y -0.5 gives tmpH 0.5 and a point 74.2 along the ray. A ray that does not
        // point downward gives tmpH of zero or less, sending the point to infinity or above the
        // origin.
        Ray tmpRay1 = RectTransformUtility.ScreenPointToRay(CameraMgr.instance.pMainCamera, new Vector2(Screen.width, 0));
        Vector3 tmpPos02 = tmpRay1.origin;
        tmpPos02 += tmpRay1.direction.normalized;
        float tmpH = tmpRay1.origin.y - tmpPos02.y;
        mBottomPos = tmpRay1.origin + tmpRay1.direction * (37.1f / tmpH);

        // Same construction from the top-left corner; the point ends 37.1 below this ray's own
        // origin.
        Ray tmpRay2 = RectTransformUtility.ScreenPointToRay(CameraMgr.instance.pMainCamera, new Vector2(0, Screen.height));
        Vector3 tmpPos03 = tmpRay2.origin;
        tmpPos03 += tmpRay2.direction.normalized;
        tmpH = tmpRay2.origin.y - tmpPos03.y;
        mTopPos = tmpRay2.origin + tmpRay2.direction * (37.1f / tmpH);
        #endregion




        #region 实例化指针位置
        // The pointer starts where the new character stands, with no distance or rotation speed
        // carried over from the last run.
        mDisToPointer = 0f;
        mRotateSpeed = 0f;


        // A fresh character is made on every start; each weapon created below is bound to its
        // transform, so it must exist first.
        mCharacter = new CharacterBase();
        mPointerPos = mCharacter.pGOInfo.mTrans.position;

        #endregion
        




        // A pet is added only when PetBase.NewPetBase returns one; otherwise mPetList gains
        // nothing.
        PetBase tmpPetBase1 = PetBase.NewPetBase();
        if (null != tmpPetBase1)
        {
            mPetList.Add(tmpPetBase1);
        }

        mBattlePage.CtrlSkillPrompt(false);

        // An owned gun has an archive and uses its upgrade levels. A gun with no archive gets
        // weapons only while pIfProbationGun is set, and then plays at the top levels. With
        // neither, no weapon is added here.
        ItemArchiveInfo ia = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
        if (null != ia)
        {
            // Fire level is capped at 3, and the cap is written into the archive object itself,
            // not only into pCurCraftFireLv.
            if (3 < ia.pLv_GunParam_3)
            {
                ia.pLv_GunParam_3 = 3;
            }
            pCurCraftFireLv = ia.pLv_GunParam_3;

            ItemInfo ii = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
            if (null != ii)
            {
                // UpdateBaseDamage runs before the weapons are built, so base damage, interval and
                // speed are already set when they are made.
                UpdateBaseDamage(ia, ii);
                // One weapon per entry of pBulletTypeArr. Entry i also picks row i of the
                // two-dimensional prefab, bind count, damage and scale tables, copied for each of
                // the BulletParam.FIRE_LV_CNT fire levels.
                for (int i = 0; i < ii.pGunCfg.pBulletTypeArr.Length; ++i)
                {
                    BulletParam tmpBulletParam = new BulletParam();
                    for (int j = 0; j < BulletParam.FIRE_LV_CNT; ++j)
                    {
                        tmpBulletParam.prefabId[j] = ii.pGunCfg.pBulletPrefabId[i, j];
                        tmpBulletParam.bindCnt[j] = ii.pGunCfg.pBindCnt[i, j];
                        tmpBulletParam.fireDamage[j] = ii.pGunCfg.pFireDamage[i, j];
                        tmpBulletParam.bulletScale[j] = ii.pGunCfg.pBulletScale[i, j];
                    }

                    // Type codes map to weapon classes. A code with no branch here, such as 2 or
                    // 15, adds no weapon, although its table row was still copied.
                    int tmpBulletType = ii.pGunCfg.pBulletTypeArr[i];
                    if (1 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletA(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (3 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletLaser(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (4 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletMissile(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (5 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletC(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (6 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletTest(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (7 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletRefraction(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (8 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletHoming(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (9 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBlast(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (10 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBlast2(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (11 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBigShot(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (12 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSwing(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (13 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSideShot(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (14 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSmallSwing(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                }
            }
        }
        else if (pIfProbationGun)
        {
            // The trial gun fires at level 3 and passes a null archive, so UpdateBaseDamage takes
            // pMaxLv for both its levels.
            pCurCraftFireLv = 3;

            ItemInfo ii = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
            if (null != ii)
            {
                UpdateBaseDamage(null, ii);
                for (int i = 0; i < ii.pGunCfg.pBulletTypeArr.Length; ++i)
                {
                    BulletParam tmpBulletParam = new BulletParam();
                    for (int j = 0; j < BulletParam.FIRE_LV_CNT; ++j)
                    {
                        tmpBulletParam.prefabId[j] = ii.pGunCfg.pBulletPrefabId[i, j];
                        tmpBulletParam.bindCnt[j] = ii.pGunCfg.pBindCnt[i, j];
                        tmpBulletParam.fireDamage[j] = ii.pGunCfg.pFireDamage[i, j];
                        tmpBulletParam.bulletScale[j] = ii.pGunCfg.pBulletScale[i, j];
                    }

                    int tmpBulletType = ii.pGunCfg.pBulletTypeArr[i];
                    if (1 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletA(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (3 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletLaser(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (4 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletMissile(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (5 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletC(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (6 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletTest(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (7 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletRefraction(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (8 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletHoming(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (9 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBlast(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (10 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBlast2(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (11 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBigShot(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (12 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSwing(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (13 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSideShot(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (14 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSmallSwing(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                }
            }
        }

        // Enemy setup has three sources. An empty test mission has no spawn rules and also sets
        // mWasCheckAndShowYuanbao true. The enemy test flag builds rules through
        // AddEnemyReadyTest. Otherwise AddEnemyReady reads the mission's own table.
        if (MainObj.instance.pEmptyMissionTest)
        {
            mEnemyReadyRuleList.Clear();
            mWasCheckAndShowYuanbao = true;
        }
        else if(MainObj.instance.pEnemyTest)
        {
            AddEnemyReadyTest();
        }
        else
        {
            AddEnemyReady();
        }

        // The track is chosen by testing, in order, show id 3 or 7, then the boss flag, then show
        // id 2, 5 or 9. Because the boss test comes second, a boss mission with show id 5 plays
        // "bgm", not "bgm2". Every other mission plays "bgm1".
        if(3==mCurMissionInfo.pMissionCfg.pMissionShowId || 7==mCurMissionInfo.pMissionCfg.pMissionShowId)
        {
            mBgMusic = "bgm";
        }
        else if(mCurMissionInfo.pMissionCfg.pIsBoss)
        {
            mBgMusic = "bgm";
        }
        else if(2==mCurMissionInfo.pMissionCfg.pMissionShowId || 5==mCurMissionInfo.pMissionCfg.pMissionShowId || 9==mCurMissionInfo.pMissionCfg.pMissionShowId)
        {
            mBgMusic = "bgm2";
        }
        else
        {
            mBgMusic = "bgm1";
        }
        // The chosen name stays in mBgMusic as well as being played.
        AudioSystem.instance.pBGMusic.Play(mBgMusic);
    }

    /// <summary>
    /// Prepares an endless run through the same steps as StartMission, with these differences. The
    /// hurt parameter is reset to 1 here, the endless play count and LogicEndless's wave, score and
    /// stop flag are reset, and mEndlessTimeElapse is cleared. No spawn rules are built, and the
    /// music follows LogicEndless.instance.pSelectedMapId.
    /// </summary>
    private void StartEndless()
    {
        #region 发育英雄
        pCharacterCriticalMul = 1.5f;
        // Missions set this from their config in AddEnemyReady; an endless run starts it at 1
        // here.
        pCharacterHurtParam = 1f;
        mCharacterCoinMul = 1f;
        pCharacterMissMul = 0f;
        pNewPlayerGameFlag = 0;

        mEnemyHpMul = 1f;
        ifPlayGoogleAdOnFinish = false;
        promptSkillTween = false;
        // Same hero rules as in StartMission: the level indexes pLevelList at level minus 1, and
        // skill three changes at most one stat.
        ItemArchiveInfo tmpItemArchive = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurCharacterId);
        if (null != tmpItemArchive)
        {
            ItemInfo tmpItem = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurCharacterId);
            if (null != tmpItem)
            {
                pCharacterCriticalChange = tmpItem.pCharacterCfg.pLevelList[(int)tmpItemArchive.pCharacterLevel - 1].pSkillTwoValue;

                if (tmpItem.pCharacterCfg.pSkillThreeName == "Character.Skill.ZhanYi")
                {
                    pCharacterCriticalMul += tmpItem.pCharacterCfg.pLevelList[(int)tmpItemArchive.pCharacterLevel - 1].pSkillThreeValue;
                }
                else if (tmpItem.pCharacterCfg.pSkillThreeName == "Character.Skill.JiZhong")
                {
                    mCharacterCoinMul += tmpItem.pCharacterCfg.pLevelList[(int)tmpItemArchive.pCharacterLevel - 1].pSkillThreeValue;
                }
                else if (tmpItem.pCharacterCfg.pSkillThreeName == "Character.Skill.XunJie")
                {
                    pCharacterMissMul = tmpItem.pCharacterCfg.pLevelList[(int)tmpItemArchive.pCharacterLevel - 1].pSkillThreeValue;
                }
            }
        }
        #endregion

        #region 发育科技 -- 升级时重新获得数据
        // Same tech formulas and ids as in StartMission; each multiplier is zero without an
        // archive at level 1 or more.
        pTechnoHpMul = 0f;
        ItemInfo tmpItem1 = ItemSystem.instance.pSkillCfgMgr.GetData(11001);
        SkillArchiveInfo tmpSkillArchive1 = PlayerArchiveMgr.instance.GetSkillArchive(11001);
        if (null != tmpSkillArchive1 && tmpSkillArchive1.pLvl >= 1)
        {
            pTechnoHpMul = (float)(tmpItem1.pSkillCfg.pParam_init * Math.Pow(1 + tmpItem1.pSkillCfg.pParam_inc, tmpSkillArchive1.pLvl - 1));
        }

        pTechnoDamageMul = 0f;
        ItemInfo tmpItem2 = ItemSystem.instance.pSkillCfgMgr.GetData(11002);
        SkillArchiveInfo tmpSkillArchive2 = PlayerArchiveMgr.instance.GetSkillArchive(11002);
        if (null != tmpSkillArchive2 && tmpSkillArchive2.pLvl >= 1)
        {
            pTechnoDamageMul = (float)(tmpItem2.pSkillCfg.pParam_init * Math.Pow(1 + tmpItem2.pSkillCfg.pParam_inc, tmpSkillArchive2.pLvl - 1));
        }

        pTechnoDropMul = 0f;
        ItemInfo tmpItem3 = ItemSystem.instance.pSkillCfgMgr.GetData(11003);
        SkillArchiveInfo tmpSkillArchive3 = PlayerArchiveMgr.instance.GetSkillArchive(11003);
        if (null != tmpSkillArchive3 && tmpSkillArchive3.pLvl >= 1)
        {
            pTechnoDropMul = (float)(tmpItem3.pSkillCfg.pParam_init * Math.Pow(1 + tmpItem3.pSkillCfg.pParam_inc, tmpSkillArchive3.pLvl - 1));
        }
        #endregion

        #region 数据
        mTotalDamageTest = 0f;

        // Counts endless starts; a restart through RestartGame counts again.
        ++PlayerArchiveMgr.instance.pPlayerArchiveInfo.pEndlessPlayAccCnt;

        // Endless runs clear the stop flag on LogicEndless rather than this class's mStopUpdate.
        LogicEndless.instance.pStopUpdate = false;

        mIfFirstPass = false;
		mUpdateState = 0;
        mUpdateStateTimeElapse = 0f;
        mShowFinishPageDelayTime = 3f;
        mFlightSpeedUpClouds = 5f;
        mBattlePage = UI.UIPageSystem.instance.GetUIPage<UIPBattleMenu>();
        mScore = 0;
        mCoin = 0;
        mChest = 0;
        mCrystal = 0;
        mFragment = 0;
        mBaseCoinCnt = 0;
        mBaseCrystalCnt = 0;
        mBaseFragmentCnt = 0;
        mGet3StarCnt = 0;

        mAllEnemyCnt = 0;
        mKilledEnemyCnt = 0;
        mCraftFireMaxLvlTime = 0f;

        mWasPlayStartClickSound = false;
        // True from the start in endless, the same value the empty test mission sets in
        // StartMission.
        mWasCheckAndShowYuanbao = true;
        mIfToShowStartFight = true;
        mIfRequestGunProbation = false;
        mIfRequestInvincible = false;
        // Wave, score and the new-record flag on LogicEndless start at zero for each run.
        LogicEndless.instance.pCurMonsterWave = 0;
        LogicEndless.instance.pCurScore = 0;
        LogicEndless.instance.pIfNewScore = false;
        m_IsReLiveUI = false;
        m_ReLiveCnt = 0;
        mBattlePage.ResetUI();
        #endregion

        mGameTimeElapse = 0f;
        // Endless keeps a second timer besides mGameTimeElapse, and both are cleared together.
        mEndlessTimeElapse = 0f;
        mIsDrag = false;
        
        #region 镜头初始化
        CameraMgr.instance.LoadCamera();
        CameraMgr.instance.DoInit();
        #endregion

        #region 飞机初始化
        // Planes and clouds follow the same rules as in StartMission: made once, then reused and
        // repositioned.
        if (mPlaneList.Count <= 0)
        {
            GOInfo tmpPlaneInfo1 = new GOInfo();
            GOInfo tmpPlaneInfo2 = new GOInfo();
            GOInfo tmpPlaneInfo3 = new GOInfo();
            tmpPlaneInfo1.mGO = GameObject.Find("P1x");
            tmpPlaneInfo2.mGO = GameObject.Find("P2x");
            tmpPlaneInfo3.mGO = GameObject.Find("P3x");
            tmpPlaneInfo1.mTrans = tmpPlaneInfo1.mGO.transform;
            tmpPlaneInfo2.mTrans = tmpPlaneInfo2.mGO.transform;
            tmpPlaneInfo3.mTrans = tmpPlaneInfo3.mGO.transform;
            mPlaneList.Add(tmpPlaneInfo1);
            mPlaneList.Add(tmpPlaneInfo2);
            mPlaneList.Add(tmpPlaneInfo3);
            mCurIdx = 1;
        }
        #endregion

        #region 云层初始化
        if (null == mClouds)
        {
            mClouds = new GOInfo();
        }
        if (null == mClouds.mGO)
        {
            mClouds.mGO = GameObject.Instantiate(Resources.Load("BearFlyBattle/Effect/jingtouyun")) as GameObject;
            mClouds.mTrans = mClouds.mGO.transform;
        }
        mClouds.mTrans.position = new Vector3(0f, 28.9f, -12f);
        #endregion




        #region 到上下边界位置
        // Same bottom and top bounds as in StartMission, each 37.1 below its own ray origin.
        Ray tmpRay1 = RectTransformUtility.ScreenPointToRay(CameraMgr.instance.pMainCamera, new Vector2(Screen.width, 0));
        Vector3 tmpPos02 = tmpRay1.origin;
        tmpPos02 += tmpRay1.direction.normalized;
        float tmpH = tmpRay1.origin.y - tmpPos02.y;
        mBottomPos = tmpRay1.origin + tmpRay1.direction * (37.1f / tmpH);

        Ray tmpRay2 = RectTransformUtility.ScreenPointToRay(CameraMgr.instance.pMainCamera, new Vector2(0, Screen.height));
        Vector3 tmpPos03 = tmpRay2.origin;
        tmpPos03 += tmpRay2.direction.normalized;
        tmpH = tmpRay2.origin.y - tmpPos03.y;
        mTopPos = tmpRay2.origin + tmpRay2.direction * (37.1f / tmpH);
        #endregion




        #region 实例化指针位置
        mDisToPointer = 0f;
        mRotateSpeed = 0f;


        // The new character must exist before the weapons below, which bind to its transform.
        mCharacter = new CharacterBase();
        mPointerPos = mCharacter.pGOInfo.mTrans.position;

        #endregion








        PetBase tmpPetBase1 = PetBase.NewPetBase();
        if (null != tmpPetBase1)
        {
            mPetList.Add(tmpPetBase1);
        }

        mBattlePage.CtrlSkillPrompt(false);

        // Weapon setup matches StartMission: archive levels for an owned gun, top levels for the
        // trial gun, and no weapons otherwise.
        ItemArchiveInfo ia = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
        if(null != ia)
        {
            // The cap of 3 is written back into the archive object here too.
            if(3 < ia.pLv_GunParam_3)
            {
                ia.pLv_GunParam_3 = 3;
            }
            pCurCraftFireLv = ia.pLv_GunParam_3;

            ItemInfo ii = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
            if (null != ii)
            {
                // Base stats are set before any weapon is built.
                UpdateBaseDamage(ia, ii);
                for (int i = 0; i < ii.pGunCfg.pBulletTypeArr.Length; ++i)
                {
                    BulletParam tmpBulletParam = new BulletParam();
                    for(int j=0;j<BulletParam.FIRE_LV_CNT;++j)
                    {
                        tmpBulletParam.prefabId[j] = ii.pGunCfg.pBulletPrefabId[i, j];
                        tmpBulletParam.bindCnt[j] = ii.pGunCfg.pBindCnt[i, j];
                        tmpBulletParam.fireDamage[j] = ii.pGunCfg.pFireDamage[i, j];
                        tmpBulletParam.bulletScale[j] = ii.pGunCfg.pBulletScale[i, j];
                    }

                    int tmpBulletType = ii.pGunCfg.pBulletTypeArr[i];
                    if (1 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletA(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (3 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletLaser(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (4 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletMissile(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (5 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletC(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (6 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletTest(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (7 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletRefraction(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (8 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletHoming(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (9 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBlast(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (10 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBlast2(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (11 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBigShot(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (12 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSwing(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (13 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSideShot(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (14 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSmallSwing(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                }
            }
        }
        else if (pIfProbationGun)
        {
            // Trial gun at fire level 3, with pMaxLv for damage and interval through the null
            // archive.
            pCurCraftFireLv = 3;

            ItemInfo ii = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
            if (null != ii)
            {
                UpdateBaseDamage(null, ii);
                for (int i = 0; i < ii.pGunCfg.pBulletTypeArr.Length; ++i)
                {
                    BulletParam tmpBulletParam = new BulletParam();
                    for (int j = 0; j < BulletParam.FIRE_LV_CNT; ++j)
                    {
                        tmpBulletParam.prefabId[j] = ii.pGunCfg.pBulletPrefabId[i, j];
                        tmpBulletParam.bindCnt[j] = ii.pGunCfg.pBindCnt[i, j];
                        tmpBulletParam.fireDamage[j] = ii.pGunCfg.pFireDamage[i, j];
                        tmpBulletParam.bulletScale[j] = ii.pGunCfg.pBulletScale[i, j];
                    }

                    int tmpBulletType = ii.pGunCfg.pBulletTypeArr[i];
                    if (1 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletA(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (3 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletLaser(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (4 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletMissile(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (5 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletC(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (6 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletTest(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (7 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletRefraction(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (8 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletHoming(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (9 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBlast(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (10 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBlast2(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (11 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletBigShot(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (12 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSwing(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (13 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSideShot(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                    else if (14 == tmpBulletType)
                    {
                        mBulletList.Add(new BulletSmallSwing(mCharacter.pGOInfo.mTrans, tmpBulletParam));
                    }
                }
            }
        }

        // Map 1 plays "bgm" and map 2 plays "bgm2"; any other id, including 0, plays "bgm1".
        if(LogicEndless.instance.pSelectedMapId==1)
        {
            mBgMusic = "bgm";
        }
        else if (LogicEndless.instance.pSelectedMapId == 2)
        {
            mBgMusic = "bgm2";
        }
        else
        {
            mBgMusic = "bgm1";
        }
        AudioSystem.instance.pBGMusic.Play(mBgMusic);
    }

    /// <summary>
    /// Entry point for a run; the mode is stored so that RestartGame can start the same kind again.
    /// A mode other than the two handled runs no setup, yet the interstitial ad is still requested
    /// with CallBackAd.
    /// </summary>
    public void StartGame(EBattleMode battleMode)
    {
        mBattleMode = battleMode;

        if (mBattleMode == EBattleMode.MissionMode)
        {
            StartMission();
        }
        else if (mBattleMode == EBattleMode.EndlessMode)
        {
            StartEndless();
        }

        // The ad is requested after setup, once per start, restarts included.
        LogicAds.instance.RequestInterstitial(CallBackAd);
    }

    /// <summary>
    /// Ends the current run with DoDestroy(true) and starts a new one in the same mode. The
    /// trial-gun swap happens before StartGame, so weapon setup sees pProbationGunId as the current
    /// gun; the previous id is kept in mTrueGunId.
    /// </summary>
    public void RestartGame()
    {
        DoDestroy(true);

        // RequestGunProbation sets mIfRequestGunProbation, and the start methods clear it again,
        // so the swap applies to this restart only. If the player already owns the trial gun, its
        // archive exists and the owned-gun branch is taken instead of the top-level one.
        if (mIfRequestGunProbation)
        {
            mTrueGunId = PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId;
            pIfProbationGun = true;
            PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId = pProbationGunId;
        }

        // The three planes are lined up 120 units apart along z, and mCurIdx points at the middle
        // one again. mPlaneList must already hold three entries, which the first start ensures.
        mPlaneList[0].mTrans.position = Vector3.zero;
        mPlaneList[1].mTrans.position = Vector3.forward * 120;
        mPlaneList[2].mTrans.position = Vector3.forward * 240;
        mCurIdx = 1;

        // pIsInit is cleared before StartGame, so the camera calls in the start methods run with
        // the flag false.
        CameraMgr.instance.pIsInit = false;
        StartGame(mBattleMode);
    }

    /// <summary>
    /// Starts a trial-gun run from the finish screen.
    /// </summary>
    public void RequestGunProbation()
    {
        PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstGunProbation = true;
        // The first-trial flag is set both in the archive object and through
        // SaveIsFirstGunProbation.
        PlayerArchiveMgr.instance.SaveIsFirstGunProbation(true);

        mIfRequestGunProbation = true;

        // The finish page is hidden only if it exists, before the restart that reads the flag set
        // above.
        UIPageCore tmpUGUIPageCore = UI.UIPageSystem.instance.GetUIPage<UIPFinishMission>();
        if (tmpUGUIPageCore != null)
        {
            tmpUGUIPageCore.Hide();
        }

        RestartGame();
    }

    /// <summary>
    /// Offers a paid revive while no revive dialog is open; m_IsReLiveUI blocks a second offer
    /// while it is set. m_ReLiveCnt is only read here, and the start methods reset it to 0.
    /// </summary>
    public void ShowReLive()
    {
        if(!m_IsReLiveUI)
        {
            EPayType tmpPayType = EPayType.Diamond;

            // uint arithmetic: 0 revives price 10, 1 prices 20, and 2 prices 30, which passes
            // neither test below.
            uint tmpPrice = 10 * (1 + m_ReLiveCnt);
            string tmpIconPath = PayUI.GetPayIconPath(tmpPayType);
            string tmpBuyText = TextSystem.instance.pGameText.GetData("ReLive.Buy.Buy");
            string tmpBuyTitle = TextSystem.instance.pGameText.GetData("ReLive.Buy");
            string tmpBuyContent = TextSystem.instance.pGameText.GetData("ReLive.Buy.Desc");

            // The first (10) and second (20) offers both show the buy dialog and the revive gift
            // page and set m_IsReLiveUI.
            if(10 >= tmpPrice)
            {
                // This object is passed as the ISysMsgDlg, so the dialog's answer comes back to
                // LogicGame.
                UI.UIPageSystem.instance.pSysMsg.ShowBuy(this, tmpBuyTitle, tmpBuyContent, tmpPayType, (int)tmpPrice, tmpBuyText, 1, null);
                LogicGiftSystem.instance.ShowGiftPage(EGiftID.Revive, EGiftID.None);
                m_IsReLiveUI = true;
            }
            else if(20>=tmpPrice)
            {
                m_IsReLiveUI = true;
                UI.UIPageSystem.instance.pSysMsg.ShowBuy(this, tmpBuyTitle, tmpBuyContent, tmpPayType, (int)tmpPrice, tmpBuyText, 1, null);
                LogicGiftSystem.instance.ShowGiftPage(EGiftID.Revive, EGiftID.None);
            }
            else
            {
                // With no offer left, the flag stays false and the run ends as lost at once.
                m_IsReLiveUI = false;
                FinishGame(false);
            }
        }
    }

    /// <summary>
    /// Opens a fixed 30-diamond purchase for EPayKind.WuDi, with this object receiving the dialog
    /// result.
    /// </summary>
    public void ShowHudunBuy()
    {
        string tmpBuyTextt = TextSystem.instance.pGameText.GetData("Common.Buy");
        string tmpBuyTitle = TextSystem.instance.pGameText.GetData("Hudun.Buy.Buy");
        string tmpBuyContent = TextSystem.instance.pGameText.GetData("Hudun.Buy.Desc");

        UI.UIPageSystem.instance.pSysMsg.ShowBuy(this, tmpBuyTitle, tmpBuyContent, EPayType.Diamond, 30, tmpBuyTextt, (int)EPayKind.WuDi, null);
    }

    /// <summary>
    /// Same as ShowHudunBuy but for EPayKind.QuanPing, also 30 diamonds, with its own title and
    /// description keys.
    /// </summary>
    public void ShowDazhaoBuy()
    {
        string tmpBuyTextt = TextSystem.instance.pGameText.GetData("Common.Buy");
        string tmpBuyTitle = TextSystem.instance.pGameText.GetData("Dazhao.Buy.Buy");
        string tmpBuyContent = TextSystem.instance.pGameText.GetData("Dazhao.Buy.Desc");

        UI.UIPageSystem.instance.pSysMsg.ShowBuy(this, tmpBuyTitle, tmpBuyContent, EPayType.Diamond, 30, tmpBuyTextt, (int)EPayKind.QuanPing, null);
    }

    /// <summary>
    /// Mission mode's spawn rules: one rule per enemy row of the current mission, in row order.
    /// A row names the rules it waits on, or runs alongside, by their rule ids.
    /// </summary>
    private void AddEnemyReady()
    {
        // Earlier rules are cleared, so a restart never stacks two sets.
        mEnemyReadyRuleList.Clear();

        // The mission sets how hard enemy shots and bodies hit, as each endless wave does.
        pCharacterHurtParam = mCurMissionInfo.pMissionCfg.pHurtParam;

        // tmpRuleById maps each row's mRuleId to its rule for the linking pass. If an id appears
        // twice, the later row wins in the map, while both rules stay in mEnemyReadyRuleList.
        Dictionary<int, EnemyReadyRule> tmpRuleById = new Dictionary<int, EnemyReadyRule>();
        List<MissionEnemyCfg> tmpRows = mCurMissionInfo.pMissionCfg.pEnemyList;
        for (int i = 0; i < tmpRows.Count; ++i)
        {
            MissionEnemyCfg tmpRow = tmpRows[i];
            // Row hp is scaled by mEnemyHpMul, which the start methods set to 1, so hp 200 stays
            // 200 unless that multiplier changes before this call.
            float tmpHp = tmpRow.mHP * mEnemyHpMul;
            EnemyReadyRule tmpRule = new EnemyReadyRule();
            // Each enemy code picks a class and the row fields it takes. A code not listed leaves
            // mEnemy as the new rule holds it, and the rule is still added.
            switch (tmpRow.mEnemyCode)
            {
                // L1 to L10 take level, scaled hp and one speed or shot-interval multiplier; L3,
                // L6 and L7 also take mBehavior.
                case "L1": tmpRule.mEnemy = new EnemyL1(tmpRow.mLv, tmpHp, tmpRow.mMoveSpeedMul); break;
                case "L2": tmpRule.mEnemy = new EnemyL2(tmpRow.mLv, tmpHp, tmpRow.mMoveSpeedMul); break;
                case "L3": tmpRule.mEnemy = new EnemyL3(tmpRow.mLv, tmpRow.mBehavior, tmpHp, tmpRow.mBltTiMul); break;
                case "L4": tmpRule.mEnemy = new EnemyL4(tmpRow.mLv, tmpHp, tmpRow.mMoveSpeedMul); break;
                case "L5": tmpRule.mEnemy = new EnemyL5(tmpRow.mLv, tmpHp, tmpRow.mMoveSpeedMul); break;
                case "L6": tmpRule.mEnemy = new EnemyL6(tmpRow.mLv, tmpRow.mBehavior, tmpHp, tmpRow.mMoveSpeedMul); break;
                case "L7": tmpRule.mEnemy = new EnemyL7(tmpRow.mLv, tmpRow.mBehavior, tmpHp, tmpRow.mMoveSpeedMul); break;
                // The full set of row fields (start position, turn, scale, speed and shot
                // multipliers, boss flag) goes to L8, most M classes, the LittleBoss types, Boss1
                // and BossCactus.
                case "L8": tmpRule.mEnemy = new EnemyL8(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "L9": tmpRule.mEnemy = new EnemyL9(tmpRow.mLv, tmpHp, tmpRow.mMoveSpeedMul); break;
                case "L10": tmpRule.mEnemy = new EnemyL10(tmpRow.mLv, tmpHp, tmpRow.mBltTiMul); break;
                case "M1": tmpRule.mEnemy = new EnemyM1(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M2": tmpRule.mEnemy = new EnemyM2(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M3": tmpRule.mEnemy = new EnemyM3(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M4": tmpRule.mEnemy = new EnemyM4(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M5": tmpRule.mEnemy = new EnemyM5(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M6": tmpRule.mEnemy = new EnemyM6(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M7": tmpRule.mEnemy = new EnemyM7(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M8": tmpRule.mEnemy = new EnemyM8(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M9": tmpRule.mEnemy = new EnemyM9(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M11": tmpRule.mEnemy = new EnemyM11(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M12": tmpRule.mEnemy = new EnemyM12(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M13": tmpRule.mEnemy = new EnemyM13(tmpRow.mLv, tmpHp, tmpRow.mMoveSpeedMul); break;
                case "M14": tmpRule.mEnemy = new EnemyM14(tmpRow.mLv, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul); break;
                case "M15": tmpRule.mEnemy = new EnemyM15(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M16": tmpRule.mEnemy = new EnemyM16(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "M17": tmpRule.mEnemy = new EnemyM17(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "LittleBoss": tmpRule.mEnemy = new EnemyLittleBoss(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "LittleBoss2": tmpRule.mEnemy = new EnemyLittleBoss2(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "LittleBoss3": tmpRule.mEnemy = new EnemyLittleBoss3(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "Boss1": tmpRule.mEnemy = new EnemyBoss1(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                case "BossCactus": tmpRule.mEnemy = new EnemyBossCactus(tmpRow.mLv, tmpRow.mBeginPosX, tmpRow.mBeginPosY, tmpRow.mTurnToward, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul, tmpRow.mBltTiMul, tmpRow.mIfBoss); break;
                // Pinenut, G1, G3 and Yuanbao take no level; G1 and G3 take hp alone.
                case "Pinenut": tmpRule.mEnemy = new EnemyPinenut(tmpRow.mBehavior, tmpHp, tmpRow.mModelScale, tmpRow.mMoveSpeedMul); break;
                case "G1": tmpRule.mEnemy = new EnemyG1(tmpHp); break;
                case "G3": tmpRule.mEnemy = new EnemyG3(tmpHp); break;
                case "Yuanbao": tmpRule.mEnemy = new EnemyYuanbao(tmpRow.mBehavior, tmpHp); break;
            }
            // Count and timing fields are copied unchanged, and the rule list keeps row order.
            tmpRule.mIsBoss = tmpRow.mIsBossRule;
            tmpRule.mMaxCnt = tmpRow.mMaxCnt;
            tmpRule.mIntervalTime = tmpRow.mIntervalTime;
            tmpRule.mWaitTime = tmpRow.mWaitTime;
            tmpRule.mStartTime = tmpRow.mStartTime;
            tmpRuleById[tmpRow.mRuleId] = tmpRule;
            mEnemyReadyRuleList.Add(tmpRule);
        }

        // Links are made once every rule exists, so a row may name any rule of its mission.
        for (int i = 0; i < tmpRows.Count; ++i)
        {
            // Every id in mPreRuleIds or mStopRuleIds must be the mRuleId of a row in this
            // mission, or the dictionary lookup throws KeyNotFoundException.
            EnemyReadyRule tmpRule = tmpRuleById[tmpRows[i].mRuleId];
            for (int j = 0; j < tmpRows[i].mPreRuleIds.Length; ++j)
            {
                // mPreRuleIds fill mPreClearRuleList and mStopRuleIds fill
                // mPreClearRuleToStopList, in the order listed.
                tmpRule.mPreClearRuleList.Add(tmpRuleById[tmpRows[i].mPreRuleIds[j]]);
            }
            for (int j = 0; j < tmpRows[i].mStopRuleIds.Length; ++j)
            {
                tmpRule.mPreClearRuleToStopList.Add(tmpRuleById[tmpRows[i].mStopRuleIds[j]]);
            }
        }
    }

    /// <summary>
    /// Sets what every weapon reads: base damage and shot interval from the gun's damage and
    /// interval levels, the shot speed from the gun. The trial gun has no archive and plays at
    /// the top level.
    /// </summary>
    private void UpdateBaseDamage(ItemArchiveInfo ia, ItemInfo gun)
    {
        GunCfg tmpGunCfg = gun.pGunCfg;
        // A null ia means the trial gun, and both levels then use pMaxLv. Levels are cast to int,
        // so the exponent is level minus 1 and level 1 gives the init value unchanged.
        int tmpDamageLv = (int)(null != ia ? ia.pLv_GunParam_1 : tmpGunCfg.pMaxLv);
        int tmpBetweenLv = (int)(null != ia ? ia.pLv_GunParam_2 : tmpGunCfg.pMaxLv);

        // Level 1 gives init; e.g. damage init 10, inc 0.1 at level 3 gives 12.1.
        mBaseDamage = (float)(tmpGunCfg.pDamageParam_Init * Math.Pow(1 + tmpGunCfg.pDamageParam_Inc, tmpDamageLv - 1));
        // The interval shrinks by the factor (1 − inc) for each level above 1: init 0.5 and inc
        // 0.1 at level 3 give 0.5 × 0.9² = 0.405. An inc of 1 gives 0 from level 2 on.
        mBaseBetweenTi = (float)(tmpGunCfg.pBetweenTiParam_Init * Math.Pow(1 - tmpGunCfg.pBetweenTiParam_Inc, tmpBetweenLv - 1));
        // Shot speed is copied from the config and does not depend on any level.
        mBaseSpeed = tmpGunCfg.pSpeed;
    }
}
