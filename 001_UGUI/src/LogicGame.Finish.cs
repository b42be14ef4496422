/*
 * Ends a battle and handles the pause, revive and teardown steps around it. FinishGame is the
 * entry point: in mission mode it calls FinishMission, which grades stars, unlocks later missions
 * and features, scales and credits rewards and queues timed popups; in endless mode it calls
 * FinishEndless, which records best scores and credits wave-based coins. Both paths write the
 * shared reward fields (mCoin, mBaseCoinCnt, mCrystal, mScore and the others), plus mStarCnt,
 * ifWin and ifUnlockNext, which the result page then reads. FinishGame reads mIfShowRating
 * afterwards to decide whether to schedule an ad, so the finish step has to run first.
 */
using UnityEngine;
using System;
using UI;

public partial class LogicGame : ISysMsgDlg
{
    /// <summary>
    /// Works out the mission result and rewards, then shows the result page and queues follow-up
    /// pages. Reward fields are scaled in place, so calling this twice for one battle would apply
    /// the multipliers twice.
    /// </summary>
    private void FinishMission(bool win)
    {
        // Cleared first so the result page reports an unlock only when this finish opened a
        // mission.
        ifUnlockNext = false;
        ifWin = win;

        // Archive and item lookups for the following mission; the unlock loop below overwrites
        // both through its out parameters.
        MissionArchiveInfo curMisArchive = PlayerArchiveMgr.instance.GetMissionArchive(mCurMissionInfo.pItemId);
        MissionArchiveInfo nextMisArchive = PlayerArchiveMgr.instance.GetMissionArchive(mCurMissionInfo.pItemId + 1);
        ItemInfo nextMissionItemInfo = ItemSystem.instance.GetItemInfo(mCurMissionInfo.pItemId + 1);

        // With no archive for the current mission, stars, base awards and unlocks are all skipped.
        // A win still credits whatever the reward fields already hold.
        if (curMisArchive != null)
        {
            // A trial gun is swapped back for the player's own gun. The invincible request set
            // here makes the finish offer the Invincible gift instead of the usual gift page.
            if (pIfProbationGun)
            {
                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId = mTrueGunId;
                pIfProbationGun = false;

                mIfRequestInvincible = true;
            }

            //任务时间计算
            PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMissionPlaySecAccCnt += (uint)mGameTimeElapse;


            // Star rule: one star for winning, one more for ending at full HP, one more for a kill
            // ratio of at least 0.7. Example: winning with 80 of 100 HP and a 0.75 ratio gives 2
            // stars.
            if (ifWin)
            {
                mStarCnt = 1;

                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMissionWinAccCnt++;

                if (mCharacter.pHP == mCharacter.pMaxHP)
                {
                    mStarCnt++;
                }

                if (pKilledEnemyCntRatio >= 0.7f)
                {
                    mStarCnt++;
                }

                if (mStarCnt == 3)
                {
                    // Must be counted before GameCheckDailyTask, which reports mGet3StarCnt for
                    // the Get3StarCount task.
                    mGet3StarCnt++;
                }


                // Tasks and achievements run before the VIP and gift multipliers below, so they
                // see the coin total before any bonus.
                GameCheckDailyTask(false);
                GameCheckAchievementask(false);

                // A stored star count of 0 means the mission was never won, so the first-pass
                // awards apply. The repeat branch sets coin and crystal only; mBaseFragmentCnt is
                // not assigned there.
                if (curMisArchive.pStarCnt == 0)
                {
                    mIfFirstPass = true;

                    mBaseCoinCnt = mCurMissionInfo.pMissionCfg.pFirstPassAwardCoin;
                    mBaseCrystalCnt = mCurMissionInfo.pMissionCfg.pFirstPassAwardCrystal;
                    mBaseFragmentCnt = mCurMissionInfo.pMissionCfg.pFirstPassAwardFragment;
                }
                else
                {
                    mBaseCoinCnt = mCurMissionInfo.pMissionCfg.pCommonAwardCoin;
                    mBaseCrystalCnt = mCurMissionInfo.pMissionCfg.pCommonAwardCrystal;
                }


                // VIP scaling uses Mathf.Round, which returns the even number on a .5 tie. Example
                // at VIP_1: mCoin 25 becomes 35 and a base of 50 becomes 70. VIP_3 also scales
                // crystals and score by 1.4, and VIP_4 doubles coin, crystal and score.
                EVipLevel curLvl = LogicVIP.instance.getCurrentVipLevel();
                if (curLvl == EVipLevel.VIP_1)
                {
                    mCoin = (uint)(Mathf.Round(1.4f * mCoin));
                    mBaseCoinCnt = (uint)(Mathf.Round(1.4f * mBaseCoinCnt));
                }
                else if (curLvl == EVipLevel.VIP_2)
                {
                    mCoin = (uint)(Mathf.Round(1.7f * mCoin));
                    mBaseCoinCnt = (uint)(Mathf.Round(1.7f * mBaseCoinCnt));
                }
                else if (curLvl == EVipLevel.VIP_3)
                {
                    mCoin = (uint)(Mathf.Round(1.7f * mCoin));
                    mBaseCoinCnt = (uint)(Mathf.Round(1.7f * mBaseCoinCnt));

                    mBaseCrystalCnt = (uint)(Mathf.Round(1.4f * mBaseCrystalCnt));
                    mCrystal = (uint)(Mathf.Round(1.4f * mCrystal));
                    mScore = (uint)(Mathf.Round(1.4f * mScore));
                }
                else if (curLvl == EVipLevel.VIP_4)
                {
                    mCoin = mCoin + mCoin;
                    mBaseCoinCnt = mBaseCoinCnt + mBaseCoinCnt;

                    mCrystal = mCrystal + mCrystal;
                    mBaseCrystalCnt = mBaseCrystalCnt + mBaseCrystalCnt;

                    mScore = mScore + mScore;
                }

                // The character multiplier is applied after VIP, then the coin-doubling gift.
                // Example: a base of 100 at VIP_2 gives 170; with pCharacterCoinMul 1.2 that is
                // 204, and with the gift bought it is 408.
                mCoin = (uint)(Mathf.Round(pCharacterCoinMul * mCoin));
                mBaseCoinCnt = (uint)(Mathf.Round(pCharacterCoinMul * mBaseCoinCnt));

                if (LogicGiftSystem.instance.IsEverBuy(EGiftID.BuyDoubleCoin))
                {
                    mCoin = mCoin * 2;
                    mBaseCoinCnt = mBaseCoinCnt * 2;
                }
            }
            else
            {
                // On a loss every reward is zeroed. The result page then shows zeros, and the
                // crediting block further down is skipped because ifWin is false.
                mStarCnt = 0;

                mCoin = 0;
                mBaseCoinCnt = 0;

                mFragment = 0;
                mBaseFragmentCnt = 0;

                mCrystal = 0;
                mBaseCrystalCnt = 0;

                mChest = 0;

                mScore = 0;
            }


            // Created before the unlock loop so each unlocked feature can queue its notice on the
            // same page.
            UIPGetNewFunction newFunPage = UIPageSystem.instance.CreateAndGetUIPage<UIPGetNewFunction>();

            // Unlocking, feature notices and the mission save happen only when the star count
            // improves. A loss, with 0 stars, never gets here.
            if (curMisArchive.pStarCnt < mStarCnt)
            {
                curMisArchive.pStarCnt = mStarCnt;

                uint testId = mCurMissionInfo.pItemId;
                // Keeps stepping forward while IfCanUnlockNextMission returns true or the returned
                // archive is present and already unlocked, so missions that are already open are
                // passed over. testId advances once per pass.
                while (ItemSystem.instance.pMissionCfgMgr.IfCanUnlockNextMission(testId, out nextMisArchive, 
                    out nextMissionItemInfo) || !(nextMisArchive != null && nextMisArchive.pIsLock > 0 || nextMisArchive == null))
                {
                    testId = testId + 1;

                    // Only a mission that was actually locked sets ifUnlockNext.
                    if (nextMisArchive.pIsLock != 0)
                    {
                        nextMisArchive.pIsLock = 0;

                        if (!ifUnlockNext)
                        {
                            ifUnlockNext = true;
                        }
                    }

                    // Feature unlocks are tied to the ID of each mission reached in this loop.
                    if (nextMisArchive != null && nextMisArchive.pIsLock == 0)
                    {
                        if (nextMisArchive.pId == LogicPet.UNLOCK_MISSION)
                        {
                            // The lock flag makes this run once; a later pass through the same
                            // mission adds nothing.
                            if (LogicPet.instance.pIsLockPetSystem)
                            {
                                LogicPet.instance.pIsLockPetSystem = false;

                                // pShowPet controls only the notice; the pet system is unlocked
                                // either way.
                                if (LogicSwitch.instance.pShowPet)
                                {
                                    newFunPage.AddInfo(
                                        TextSystem.instance.pGameText.GetData("NewFunctionTip.Title"),
                                        TextSystem.instance.pGameText.GetData("NewFunctionTip.UnlockPet"));
                                }

                                // Clears the pet-page-visited flag and saves it at once.
                                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsInPetPageEver = 0;
                                PlayerArchiveMgr.instance.SaveIsInPetPageEver(false);
                            }
                        }
                        else
                        if (nextMisArchive.pId == LogicSkill.UNLOCK_MISSION)
                        {
                            // Same once-only pattern as the pet unlock, but the notice is always
                            // added.
                            if (LogicSkill.instance.pIsLockSkillSystem)
                            {
                                LogicSkill.instance.pIsLockSkillSystem = false;

                                newFunPage.AddInfo(
                                        TextSystem.instance.pGameText.GetData("NewFunctionTip.Title"),
                                        TextSystem.instance.pGameText.GetData("NewFunctionTip.UnlockSkill"));

                                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsInSkillPageEver = 0;
                                PlayerArchiveMgr.instance.SaveIsInSkillPageEver(false);
                            }

                            // The first endless map opens together with the skill-unlock mission,
                            // guarded by its own flag.
                            if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1UnLock == 0)
                            {
                                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1UnLock = 1;

                                if (LogicSwitch.instance.pEndlessBtnShow)
                                {
                                    newFunPage.AddInfo(
                                        TextSystem.instance.pGameText.GetData("NewFunctionTip.Title"),
                                        TextSystem.instance.pGameText.GetData("NewFunctionTip.UnlockEndlessMap1"));
                                }

                                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsInEndlessPageEver = 0;
                                PlayerArchiveMgr.instance.SaveIsInEndlessPageEver(false);                                

                                //VIP增加无尽指挥官的票
                                EVipLevel curVip = LogicVIP.instance.getCurrentVipLevel();
                                // VIP 2 to 4 refill endless tickets up to pMaxEndlessCnt. Example:
                                // a maximum of 5 with 2 held adds 3. With no ticket archive,
                                // nothing is added.
                                if (curVip == EVipLevel.VIP_2 || curVip == EVipLevel.VIP_3 || curVip == EVipLevel.VIP_4)
                                {
                                    ItemArchiveInfo endleesTickInfo = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.ENDLESSTICKET_ITEM_ID);

                                    if (endleesTickInfo != null && endleesTickInfo.pCount < PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMaxEndlessCnt)
                                    {
                                        PlayerArchiveMgr.instance.UpdateEndlessTicket((int)(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMaxEndlessCnt - endleesTickInfo.pCount), true);
                                    }
                                }
                            }
                        }
                        else
                        if (nextMisArchive.pId == 16)
                        {

                        }
                        else
                        if (nextMisArchive.pId == 21)
                        {
                            // Second endless map: a one-time unlock plus a notice that
                            // pEndlessBtnShow controls.
                            if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap2UnLock == 0)
                            {
                                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap2UnLock = 1;

                                if (LogicSwitch.instance.pEndlessBtnShow)
                                {
                                    newFunPage.AddInfo(
                                        TextSystem.instance.pGameText.GetData("NewFunctionTip.Title"),
                                        TextSystem.instance.pGameText.GetData("NewFunctionTip.UnlockEndlessMap2"));
                                }

                            }
                        }
                        else
                        if (nextMisArchive.pId == 31)
                        {
                            // Third endless map, in the same pattern as the second.
                            if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap3UnLock == 0)
                            {
                                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap3UnLock = 1;

                                if (LogicSwitch.instance.pEndlessBtnShow)
                                {
                                    newFunPage.AddInfo(
                                        TextSystem.instance.pGameText.GetData("NewFunctionTip.Title"),
                                        TextSystem.instance.pGameText.GetData("NewFunctionTip.UnlockEndlessMap3"));
                                }
                            }
                        }
                        else
                        if (nextMisArchive.pId == 61)
                        {
                        }
                    }
                }

                // Saved once, after every lock and star change in this block.
                PlayerArchiveMgr.instance.SaveMissionData(false);

                // Achievements receive totals from the archive, the sum of stars and the nearest
                // mission ID, not values from this battle.
                LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.StarCnt, PlayerArchiveMgr.instance.GetGotAllStarCnt(), false);
                LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.FinishMission, PlayerArchiveMgr.instance.GetNearestMissionId(), false);
            }


        }

        // Rewards are credited only on a win. Each total is base plus in-battle amount, cast to
        // int. Only the last update call is passed true; the earlier ones pass false.
        if (ifWin)
        {
            mBattlePage.StopShoot();

            PlayerArchiveMgr.instance.UpdateCoin((int)(mCoin + mBaseCoinCnt), false);
            PlayerArchiveMgr.instance.UpdateMonsterSoul((int)(mScore), false);
            PlayerArchiveMgr.instance.UpdateChest((int)(mChest), false);
            PlayerArchiveMgr.instance.UpdateGunFragment((int)(mFragment + mBaseFragmentCnt), false);
            PlayerArchiveMgr.instance.UpdateCrystal((int)(mCrystal + mBaseCrystalCnt), true);
        }

        // Runs after the reward maths so the page shows the final scaled values.
        ShowFinishMission();

        // Gift popup rules: a used trial gun takes priority; a loss may show the gun trial page
        // instead of the gift; otherwise the gift page number from LogicSwitch is shown, and a
        // number of 0 shows nothing.
        bool ifPopRandomReward = true;


        // The Invincible offer replaces the normal gift page. Once that gift has been bought, the
        // normal path below applies.
        if (mIfRequestInvincible && !LogicGiftSystem.instance.IsEverBuy(EGiftID.Invincible))
        {
            ifPopRandomReward = false;

            byte giftNo = LogicSwitch.instance.GetShowFinishMissionGiftNo();

            if (giftNo != 0)
            {
                LogicGiftSystem.instance.ShowGiftPageOnMainMenu(LogicSwitch.instance.TransToGiftID(giftNo.ToString()));
            }
        }
        else if (mStarCnt == 0)
        {
            // On a loss, the gun trial page is offered after 2 s only if no trial was used yet and
            // pProbationGunId is not owned. Otherwise the fail helper page opens after 2 s and the
            // gift page still follows.
            if (!PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstGunProbation && PlayerArchiveMgr.instance.GetItemArchiveInfo(pProbationGunId) == null)
            {
                UIPageSystem.instance.pBlockOP.Begin(2f, OnBlockOPFinishPopGunProbation);

                ifPopRandomReward = false;
            }
            else
            {
                UIPageSystem.instance.pBlockOP.Begin(2f, OnBlockOPFinishPopFailHelper);
            }
        }

        if (ifPopRandomReward)
        {
            byte giftNo = LogicSwitch.instance.GetShowFinishMissionGiftNo();

            if (giftNo != 0)
            {
                LogicGiftSystem.instance.ShowGiftPageOnMainMenu(LogicSwitch.instance.TransToGiftID(giftNo.ToString()));
            }
        }


        // curTime spaces the timed popups. With both enabled, the random reward opens at 4.5 s and
        // the rating dialog at 6.5 s; without the random reward, the rating dialog opens at 4.5 s.
        float curTime = 4.5f;
        byte showRandomReward = LogicSwitch.instance.IfShowRandomReward();
        if (showRandomReward == 1 && ifWin)
        {
            UIPageSystem.instance.pBlockOP.Begin(curTime, OnBlockOPFinishPopRandomReward);
            curTime += 2f;
        }


        // The rating dialog needs all of the following: not yet shown this session, rating reward
        // not taken, at least 2 stars, and a mission ID of at least LogicRating.POP_MISSION.
        if (!LogicRating.instance.pIsPopOnce && !PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsObtainRatingReward && mStarCnt >= 2 
            && mCurMissionInfo.pItemId >= LogicRating.POP_MISSION)
        {
            LogicRating.instance.pIsPopOnce = true;

            UIPageSystem.instance.pBlockOP.Begin(curTime, OnBlockOPFinishPopRatingDialog);
            curTime += 1f;

            // FinishGame reads this flag to skip the finish ad when the rating dialog is due.
            mIfShowRating = true;
        }


    }

    /// <summary>
    /// Timer callback: opens the mission fail helper page. userData is ignored, and nothing happens
    /// if the page cannot be created.
    /// </summary>
    private void OnBlockOPFinishPopFailHelper(object userData)
    {
        UIPMissionFailHelper pageInst = UIPageSystem.instance.CreateAndGetUIPage<UIPMissionFailHelper>();

        if (pageInst != null)
        {
            pageInst.AnimationShow();
        }
    }

    /// <summary>
    /// Timer callback: opens the gun trial page.
    /// </summary>
    private void OnBlockOPFinishPopGunProbation(object userData)
    {
        UIPGunProbation pageInst = UIPageSystem.instance.CreateAndGetUIPage<UIPGunProbation>();

        if (pageInst != null)
        {
            pageInst.AnimationShow();
        }
    }

    /// <summary>
    /// Timer callback: opens the random reward page.
    /// </summary>
    private void OnBlockOPFinishPopRandomReward(object userData)
    {
        UIPRandomReward pageInst = UIPageSystem.instance.CreateAndGetUIPage<UIPRandomReward>();

        if (pageInst != null)
        {
            pageInst.AnimationShow();
        }
    }

    /// <summary>
    /// Timer callback: hands the rating popup to LogicRating.
    /// </summary>
    private void OnBlockOPFinishPopRatingDialog(object userData)
    {
        LogicRating.instance.PopRatingDialog();
    }


    /// <summary>
    /// Opens the result page using the current reward fields, ifUnlockNext and ifWin. Calling it
    /// before a finish has set these fields would show stale values. The score display starts after
    /// a 1 s delay and the background music fades out.
    /// </summary>
    public void ShowFinishMission()
    {
        UIPFinishMission uiInst = UIPageSystem.instance.CreateAndGetUIPage<UIPFinishMission>();
        uiInst.AnimationShow();
        uiInst.SetScoreDelay(1f, ifUnlockNext, ifWin, mStarCnt, mCoin, mBaseCoinCnt, mScore, mCrystal, mBaseCrystalCnt, mChest, mFragment, mBaseFragmentCnt);

        AudioSystem.instance.pBGMusic.Atom_StopFade();
    }

    /// <summary>
    /// Endless finish: records bests for the selected map, adds wave-based coins, applies VIP and
    /// character multipliers, credits rewards and opens the result page. Unlike a mission finish,
    /// it has no coin-doubling gift step.
    /// </summary>
    private void FinishEndless()
    {
        // Endless play time adds up separately from mission time.
        PlayerArchiveMgr.instance.pPlayerArchiveInfo.pEndlessPlaySecAccCnt += (uint)mEndlessTimeElapse;

        // Map 1: pIfNewScore is set only on a strictly higher score, so a tie is not a new record.
        // The best round is tracked on its own.
        if (LogicEndless.instance.pSelectedMapId == 1)
        {
            if (LogicEndless.instance.pCurScore > PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1BestScore)
            {
                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1BestScore = LogicEndless.instance.pCurScore;

                LogicEndless.instance.pIfNewScore = true;
            }

            if ((uint)LogicEndless.instance.pCurMonsterWave > PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1BestRound)
            {
                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1BestRound = (uint)LogicEndless.instance.pCurMonsterWave;
            }

            // Base coin is added to, not replaced. Random.Range with int bounds excludes the
            // maximum. Example: wave 12 gives 360 plus 5 to 9, so 365 to 369. Map 2 pays 50 per
            // wave plus 10 to 14, and map 3 pays 70 per wave plus 15 to 19.
            mBaseCoinCnt += (uint)(LogicEndless.instance.pCurMonsterWave * 30 + UnityEngine.Random.Range(5, 10));

        }
        else if (LogicEndless.instance.pSelectedMapId == 2)
        {
            if (LogicEndless.instance.pCurScore > PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap2BestScore)
            {
                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap2BestScore = LogicEndless.instance.pCurScore;

                LogicEndless.instance.pIfNewScore = true;
            }

            if ((uint)LogicEndless.instance.pCurMonsterWave > PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap2BestRound)
            {
                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap2BestRound = (uint)LogicEndless.instance.pCurMonsterWave;
            }

            mBaseCoinCnt += (uint)(LogicEndless.instance.pCurMonsterWave * 50 + UnityEngine.Random.Range(10, 15));
        }
        else if (LogicEndless.instance.pSelectedMapId == 3)
        {
            if (LogicEndless.instance.pCurScore > PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap3BestScore)
            {
                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap3BestScore = LogicEndless.instance.pCurScore;

                LogicEndless.instance.pIfNewScore = true;
            }

            if ((uint)LogicEndless.instance.pCurMonsterWave > PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap3BestRound)
            {
                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap3BestRound = (uint)LogicEndless.instance.pCurMonsterWave;
            }

            mBaseCoinCnt += (uint)(LogicEndless.instance.pCurMonsterWave * 70 + UnityEngine.Random.Range(15, 20));
        }


        // Same VIP table as the mission finish.
        EVipLevel curLvl = LogicVIP.instance.getCurrentVipLevel();
        if (curLvl == EVipLevel.VIP_1)
        {
            mCoin = (uint)(Mathf.Round(1.4f * mCoin));
            mBaseCoinCnt = (uint)(Mathf.Round(1.4f * mBaseCoinCnt));
        }
        else if (curLvl == EVipLevel.VIP_2)
        {
            mCoin = (uint)(Mathf.Round(1.7f * mCoin));
            mBaseCoinCnt = (uint)(Mathf.Round(1.7f * mBaseCoinCnt));
        }
        else if (curLvl == EVipLevel.VIP_3)
        {
            mCoin = (uint)(Mathf.Round(1.7f * mCoin));
            mBaseCoinCnt = (uint)(Mathf.Round(1.7f * mBaseCoinCnt));

            mBaseCrystalCnt = (uint)(Mathf.Round(1.4f * mBaseCrystalCnt));
            mCrystal = (uint)(Mathf.Round(1.4f * mCrystal));
            mScore = (uint)(Mathf.Round(1.4f * mScore));
        }
        else if (curLvl == EVipLevel.VIP_4)
        {
            mCoin = mCoin + mCoin;
            mBaseCoinCnt = mBaseCoinCnt + mBaseCoinCnt;

            mCrystal = mCrystal + mCrystal;
            mBaseCrystalCnt = mBaseCrystalCnt + mBaseCrystalCnt;

            mScore = mScore + mScore;
        }

        mCoin = (uint)(Mathf.Round(pCharacterCoinMul * mCoin));
        mBaseCoinCnt = (uint)(Mathf.Round(pCharacterCoinMul * mBaseCoinCnt));

        mBattlePage.StopShoot();

        // Both checks report a win of 1 here too, so every endless finish counts toward the win
        // task and the win achievement.
        GameCheckDailyTask(false);
        GameCheckAchievementask(false);

        PlayerArchiveMgr.instance.UpdateCoin((int)(mCoin + mBaseCoinCnt), false);
        PlayerArchiveMgr.instance.UpdateMonsterSoul((int)(mScore), false);
        PlayerArchiveMgr.instance.UpdateChest((int)(mChest), false);
        PlayerArchiveMgr.instance.UpdateGunFragment((int)(mFragment + mBaseFragmentCnt), false);
        PlayerArchiveMgr.instance.UpdateCrystal((int)(mCrystal + mBaseCrystalCnt), true);

        UIPFinishMission uiInst = UIPageSystem.instance.CreateAndGetUIPage<UIPFinishMission>();
        uiInst.AnimationShow();
        // Endless results always show as a win with no unlock. mStarCnt is passed as it stands.
        uiInst.SetScoreDelay(1f, false, true, mStarCnt, mCoin, mBaseCoinCnt, mScore, mCrystal, mBaseCrystalCnt, mChest, mFragment, mBaseFragmentCnt);

        AudioSystem.instance.pBGMusic.Atom_StopFade();

        // The score is uploaded only when IfCurDpsBetterThan returns false.
        if (!LogicEndless.instance.IfCurDpsBetterThan())
        {
            LogicEndless.instance.BeginUploadScore();
        }
    }

    /// <summary>
    /// Entry point for ending a battle. mIfShowRating is cleared first, so only FinishMission from
    /// this call can set it before the ad check below.
    /// </summary>
    public void FinishGame(bool win)
    {
        mIfShowRating = false;

        if (mBattleMode == EBattleMode.MissionMode)
        {
            ifWin = win;
            FinishMission(ifWin);
        }
        else if (mBattleMode == EBattleMode.EndlessMode)
        {
            FinishEndless();
        }

        // Ads are considered for missions with an ID of at least 3 when no rating dialog is due,
        // and for every endless finish.
        if ((mBattleMode == EBattleMode.MissionMode && mCurMissionInfo.pItemId >= 3 && !mIfShowRating) || (mBattleMode == EBattleMode.EndlessMode))
        {
            // The one-shot finish-ad flag wins over the timed ad loop. It is consumed here and the
            // loop cooldown is restarted. The ad waits 2.5 s after a loss and 5 s after a win.
            if (ifPlayGoogleAdOnFinish)
            {
                UIPageSystem.instance.pFloatTips.Show_GT("Mission.Revive_AD.Desc");

                ifPlayGoogleAdOnFinish = false;
                float time = 2.5f;

                if (win)
                {
                    time = 5f;
                }

                UIPageSystem.instance.pBlockOP.Begin(time, OnBlockFinishPlayGoogleAd);

                LogicAds.instance.RefreshAdLoopPlayCDTime();
            }
            else if (LogicAds.instance.mIsCanPlayAdOnTimeLoop)
            {
                LogicAds.instance.mIsCanPlayAdOnTimeLoop = false;

                float time = 2.5f;

                if (win)
                {
                    time = 5f;
                }

                UIPageSystem.instance.pBlockOP.Begin(time, OnBlockFinishPlayGoogleAd);
            }
        }
    }

    /// <summary>
    /// Timer callback that plays an ad. The user data "MainMenuAd" selects the B3 ad types; any
    /// other value, including null, selects B2. If an ad starts, all sound is blocked; if none
    /// plays, the loop cooldown restarts.
    /// </summary>
    public void OnBlockFinishPlayGoogleAd(object userData)
    {
        bool ifShow = false;

        string str = userData != null ? userData as string : null;

        if (str != null && str == "MainMenuAd")
        {
            ifShow = LogicAds.instance.PlayAd(LogicSwitch.instance.pAdType1B3, LogicSwitch.instance.pAdType2B3, LogicSwitch.instance.pAdType3B3);
        }
        else
        {
            ifShow = LogicAds.instance.PlayAd(LogicSwitch.instance.pAdType1B2, LogicSwitch.instance.pAdType2B2, LogicSwitch.instance.pAdType3B2);
        }

        if (ifShow)
        {
            AudioSystem.instance.SetBlock(ESoundBlockType.All);
        }
        else
        {
            LogicAds.instance.RefreshAdLoopPlayCDTime();
        }
    }

    /// <summary>
    /// Handles ad messages. On "AdClosed", sound is unblocked only if the player has music on, and
    /// the ad loop cooldown restarts. Null, empty or other messages do nothing.
    /// </summary>
    private void CallBackAd(string msg)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            if ("AdClosed" == msg)
            {
                //播放声音
                if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsOpenMusic)
                {
                    AudioSystem.instance.SetBlock(ESoundBlockType.None);
                }

                LogicAds.instance.RefreshAdLoopPlayCDTime();
            }
        }
    }

    /// <summary>
    /// Stamps the task date with the current time and rebuilds the task archive dictionary before
    /// reporting. Then it reports collected coin, one win, the 3-star count, kills and, at full HP,
    /// a full-HP win.
    /// </summary>
    private void GameCheckDailyTask(bool savePlayerPrefs = true)
    {
        PlayerArchiveMgr.instance.pPlayerArchiveInfo.pTiDateSnap = System.DateTime.Now;
        PlayerArchiveMgr.instance.InitTaskArchiveDict();


        LogicTask.instance.CheckAndFinishTask(EDailyTaskType.PickUpCoin, mCoin, savePlayerPrefs);
        LogicTask.instance.CheckAndFinishTask(EDailyTaskType.WinCount, 1, savePlayerPrefs);
        LogicTask.instance.CheckAndFinishTask(EDailyTaskType.Get3StarCount, mGet3StarCnt, savePlayerPrefs);
        LogicTask.instance.CheckAndFinishTask(EDailyTaskType.KillCount, (uint)mKilledEnemyCnt, savePlayerPrefs);

        if (pCharacter.pHP == pCharacter.pMaxHP) //满血获胜
        {
            LogicTask.instance.CheckAndFinishTask(EDailyTaskType.FullHpWinCount, 1, savePlayerPrefs);
        }
    }

    /// <summary>
    /// Reports coin, one win, kills and a full-HP win to achievements. Unlike the daily tasks,
    /// there is no 3-star entry.
    /// </summary>
    private void GameCheckAchievementask(bool savePlayerPrefs = true)
    {
        LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.PickUpCoin, mCoin, savePlayerPrefs);
        LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.WinCnt, 1, savePlayerPrefs);
        LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.KillCnt, (uint)mKilledEnemyCnt, savePlayerPrefs);


        if (pCharacter.pHP == pCharacter.pMaxHP) //满血获胜
        {
            LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.FullHpWinCnt, 1, savePlayerPrefs);
        }
    }

    /// <summary>
    /// Returns true only when the character's own Relive succeeds. Bullets that lost their owner
    /// are then given the character's transform and the revive count goes up by one. On failure
    /// nothing here changes.
    /// </summary>
    public bool Relive()
    {
        if (mCharacter.Relive())
        {
            mBattlePage.ShowReviveSuccessTxtTip();

            UIPageSystem.instance.pFloatTips.Show_GT("ReLive.Buy.Success");

            for (int i = 0; i < mBulletList.Count; i++)
            {
                if (mBulletList[i].pOwnerTrans == null)
                {
                    mBulletList[i].pOwnerTrans = mCharacter.pGOInfo.mTrans;
                }
            }

            m_ReLiveCnt = m_ReLiveCnt + 1;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Has three modes: pause, immediate resume when readyTime is at most 0, and a countdown. The
    /// default readyTime of 3 means PauseMission(false) shows the countdown rather than resuming.
    /// </summary>
    public void PauseMission(bool pause, float readyTime = 3f, bool showPauseDialog = true)
    {
        if (pause)
        {
            if (mBattleMode == EBattleMode.MissionMode)
            {
                mStopUpdate = true;
            }
            else
            {
                LogicEndless.instance.pStopUpdate = true;
            }
            // timeScale 0 freezes scaled time for the whole scene, in addition to the per-mode
            // update flag.
            Time.timeScale = 0f;

            for (int i = 0; i < mBulletList.Count; i++)
            {
                mBulletList[i].OnStopFire();
            }

            if (showPauseDialog)
            {
                UIPMissionPause pauseUI = UIPageSystem.instance.CreateAndGetUIPage<UIPMissionPause>();
                // Skipped when the pause page is already visible, so repeated pauses do not replay
                // its animation.
                if (pauseUI != null && !pauseUI.pVisible)
                {
                    pauseUI.AnimationShow();
                }
            }
        }
        else if (readyTime <= 0f)
        {
            if (mBattleMode == EBattleMode.MissionMode)
            {
                mStopUpdate = false;
            }
            else
            {
                LogicEndless.instance.pStopUpdate = false;
            }

            Time.timeScale = 1f;
        }
        else
        {
            // Only starts the countdown page. The game stays paused here, and update flags and
            // timeScale are restored only by a call with readyTime at most 0.
            UIPContinueReady uiInst = UIPageSystem.instance.GetUIPage<UIPContinueReady>();
            uiInst.SetCountTime(readyTime);
            uiInst.Show();
        }
    }

    /// <summary>
    /// Level 4 starts a timed maximum level: 10 s plus a bonus from skill 11004 of pParam_init
    /// times (1 + pParam_inc) raised to level minus 1. Example: 2, 0.5 and level 3 give 2 times
    /// 2.25, which is 4.5, for 14.5 s. Every change, not only reaching 4, is passed on to all
    /// bullets.
    /// </summary>
    public void OnCraftFireLvlChange(uint oldLvl, uint curLvl)
    {
        if (curLvl == 4)
        {
            // The pre-maximum level is recorded only when rising into 4. A repeated report of 4
            // only resets the timer.
            if (curLvl != oldLvl)
            {
                mOldCraftFireLvBeforeMax = oldLvl;
            }

            mCraftFireMaxLvlTime = 10f;

            ItemInfo fireItemInfo = ItemSystem.instance.pSkillCfgMgr.GetData(11004);
            SkillArchiveInfo fireAcInfo = PlayerArchiveMgr.instance.GetSkillArchive(11004);

            if (fireAcInfo != null && fireAcInfo.pLvl >= 1) //已解锁
            {
                mCraftFireMaxLvlTime = mCraftFireMaxLvlTime + (float)(fireItemInfo.pSkillCfg.pParam_init * Math.Pow(1 + fireItemInfo.pSkillCfg.pParam_inc, fireAcInfo.pLvl - 1));
            }
        }

        for (int i = 0; i < mBulletList.Count; i++)
        {
            mBulletList[i].OnCraftFireLvlChange(oldLvl, curLvl);
        }
    }

    /// <summary>
    /// Returns true when p lies strictly between the top and bottom z bounds and on the required
    /// side of two lines in the x and z plane. Each line is built from one mBottomPos point and one
    /// mTopPos point with one x value mirrored. Points exactly on a bound or line fail the strict
    /// tests.
    /// </summary>
    public bool IfPositionInScreenRect(Vector3 p)
    {
        if (p.z < instance.pTopPos.z)
        {
            if (p.z > instance.pBottomPos.z)
            {
                {
                    //判断水平
                    Vector2 pos = new Vector2(p.x, p.z);
                    Vector2 pt1 = new Vector2(mBottomPos.x * -1, mBottomPos.z);
                    Vector2 pt2 = new Vector2(mTopPos.x, mTopPos.z);

                    // Line-side value: its sign tells which side of the line through pt1 and pt2
                    // the point lies on; zero means on the line.
                    float c1 = (pt1.y - pt2.y) * pos.x + (pt2.x - pt1.x) * pos.y + pt1.x * pt2.y - pt2.x * pt1.y;

                    Vector2 pt3 = new Vector2(mBottomPos.x, mBottomPos.z);
                    Vector2 pt4 = new Vector2(mTopPos.x * -1, mTopPos.z);

                    float c2 = (pt3.y - pt4.y) * pos.x + (pt4.x - pt3.x) * pos.y + pt3.x * pt4.y - pt4.x * pt3.y;

                    return (c1 < 0f && c2 > 0f);
                }
            }
        }

        return false;
    }
    
    /// <summary>
    /// Destroys and removes only the first bullet with the matching instance ID. Returns false if
    /// there is none.
    /// </summary>
    public bool RemoveBltByInsId(int insId)
    {
        for (int i = 0; i < mBulletList.Count; i++)
        {
            if (mBulletList[i].pInsId == insId)
            {
                mBulletList[i].DoDestroy();
                mBulletList.RemoveAt(i);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tears down the battle. Both update flags are raised first so no update runs on objects being
    /// destroyed. mCharacter must be non-null when this is called.
    /// </summary>
    public void DoDestroy(bool bRestart = false)
    {
        mStopUpdate = true;
        LogicEndless.instance.pStopUpdate = true;
        // A battle left or replayed from its pause is no longer paused.
        Time.timeScale = 1f;

        mCharacter.DoDestroy();
        mCharacter = null;

        for (int i = 0; i < mBulletList.Count; i++)
        {
            mBulletList[i].DoDestroy();
        }
        mBulletList.Clear();

        for (int i = mEnemyActiveList.Count - 1; i >= 0; i--)
        {
            mEnemyActiveList[i].DoDestroy();
        }
        mEnemyActiveList.Clear();

        // Ready lists are only cleared, because their entries are not destroyed here.
        mEnemyReadyList.Clear();
        mEnemyReadyRuleList.Clear();

        for (int i = mWutiList.Count - 1; i >= 0; i--)
        {
            mWutiList[i].DoDestroy();
        }
        mWutiList.Clear();

        for (int i = mPetList.Count - 1; i >= 0; i--)
        {
            mPetList[i].DoDestroy();
        }
        mPetList.Clear();

        LogicGOCache.instance.DoDestroy(false);

        // A restart keeps mPlaneList and leaves the trial gun in place.
        if (!bRestart)
        {
            mPlaneList.Clear();
            // A battle left with the trial gun gives the player's own gun back, as its finish does.
            if (pIfProbationGun)
            {
                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId = mTrueGunId;
                pIfProbationGun = false;
            }
        }
    }

    /// <summary>
    /// Moves only from state 0 to 1, so repeated calls have no further effect.
    /// </summary>
    public void BeginStartAnimation()
    {
        if (mUpdateState == 0)
        {
            mUpdateState = 1;
        }
    }

    /// <summary>
    /// Calls both updaters on every call, mission first, without checking mBattleMode here.
    /// </summary>
    public void DoUpdate(float deltaTime)
    {
        DoUpdateMission(deltaTime);

        DoUpdateEndless(deltaTime);
    }
}
