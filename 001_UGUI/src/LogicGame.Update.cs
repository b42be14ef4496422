/*
 * Runs one frame of a level for the mission mode and for the endless mode, each as a small state
 * machine held in mUpdateState. State 0 plays a timed fly-in intro and then enters state 3, normal
 * play; states 1 and 2 move the craft forward and then upward before going back to state 0 for a
 * second intro. Outside the intro, each frame advances the scrolling bounds, runs the spawn rules
 * that queue copied enemies into mEnemyReadyList and then mEnemyActiveList, and updates the
 * character, enemies, bullets, Wuti, pets and camera. When no rules or active enemies remain, the
 * mission either starts the Yuanbao sequence or counts down to FinishGame, and endless mode shows
 * its next tip page. CheckPlanes recycles three ground planes as the camera moves ahead, and the
 * targeting helpers only return enemies inside the band between pBottomPos and pTopPos.
 */
using UI;
using UnityEngine;

public partial class LogicGame : ISysMsgDlg
{
    //===================================================
    public void DoUpdateMission(float deltaTime)
    {
        // While mStopUpdate is set, the method returns before touching any timer or position, so
        // the whole frame is frozen.
        if (mStopUpdate) return;

        // State 0 is the intro. For 5.1 seconds it moves the camera, the craft and both bounds
        // forward and then switches to state 3. It always returns early, so spawning and the
        // entity updates further down never run during the intro.
        if (mUpdateState == 0)
        { 
            mUpdateStateTimeElapse += deltaTime;
            if (mUpdateStateTimeElapse < 5.1f)
            {
                // The camera and the craft get the same forward step, so the gap between them
                // stays fixed. For example, with deltaTime 0.02 and mFlightSpeedUpClouds 10, each
                // moves 0.6 units forward.
                CameraMgr.instance.pCameraPosition += Vector3.forward * deltaTime * 3f * mFlightSpeedUpClouds;
                CameraMgr.instance.pMainCameraTrans.position = CameraMgr.instance.pCameraPosition;
           
                mCharacter.pCraftPos += Vector3.forward * deltaTime * 3f * mFlightSpeedUpClouds;
                mCharacter.pGOInfo.mTrans.position = mCharacter.pCraftPos;

                // This is a piecewise linear roll sway over the first 3.5 seconds. The roll rises
                // to about 12.9 degrees at t = 0.8625 and falls back to 0 at 1.725. It then swings
                // to about -12.9 at 2.5875, and the last segment goes from about -13.7 back to 0
                // at t = 3.5.
                if (mUpdateStateTimeElapse <= 3.5f)
                {
                    // Example: at t = 0.5 the roll is 15 × 0.5 = 7.5 degrees.
                    if (mUpdateStateTimeElapse < 0.75f * 1.15f)
                    {
                        mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, 15f * mUpdateStateTimeElapse);
                    }
                    else if (mUpdateStateTimeElapse < 1.5f * 1.15f)
                    {
                        // Example: at t = 1.2 the roll is 15 × (1.725 − 1.2) ≈ 7.9 degrees, and it
                        // reaches 0 at 1.725.
                        mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, 15f * (1.5f * 1.15f - mUpdateStateTimeElapse));
                    }
                    else if (mUpdateStateTimeElapse < 2.25f * 1.15f)
                    {
                        mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, -15f * (mUpdateStateTimeElapse - 1.5f * 1.15f));
                    }
                    else
                    {
                        mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, -15f * (3.5f - mUpdateStateTimeElapse));
                    }
                }

                // After 3.5 seconds, and only while the craft is above y 38, the craft moves 19
                // units per second along the camera's forward axis and 2 units per second
                // backward. Its pitch then follows its height above 38.
                if (mUpdateStateTimeElapse > 3.5f)
                {  
                    if (mCharacter.pCraftPos.y > 38f)
                    {
                        mCharacter.pCraftPos += CameraMgr.instance.pMainCameraTrans.forward * deltaTime * 19f
                                             + Vector3.back * deltaTime * 2f;
                        mCharacter.pGOInfo.mTrans.position = mCharacter.pCraftPos;
                        float deltaYAngle = mCharacter.pGOInfo.mTrans.position.y - 38f;
                        // The pitch peaks just below a height offset of 8. For example, an offset
                        // of 7 gives 14 degrees, an offset of 8.5 gives 2 × (15 − 8.5) = 13
                        // degrees, and an offset of 10 gives 10 degrees.
                        if (deltaYAngle > 8f)
                        {
                            mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(2f * (15f - deltaYAngle), 0f, 0f);
                        }
                        else
                        {
                            mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(2f * deltaYAngle, 0f, 0f);
                        }

                        // The flag makes the click sound play once per intro. It is cleared again
                        // when the Yuanbao sequence starts, so the second intro plays it too.
                        if (!mWasPlayStartClickSound)
                        {
                            SoundParam soundParam = new SoundParam(new SoundContent("Character/StartClick", ESoundType.Game));
                            soundParam.pAutoDestroy = true;
                            AudioSystem.instance.pSound.PlaySound(soundParam);
                            mWasPlayStartClickSound = true;
                        }
                    }
                }

                // The bounds move at the same boosted speed, so the targeting band stays with the
                // camera during the intro.
                mTopPos += Vector3.forward * deltaTime * 3f * mFlightSpeedUpClouds;
                mBottomPos += Vector3.forward * deltaTime * 3f * mFlightSpeedUpClouds;
                // The cache update and the plane recycling have to be called here because the
                // early return skips the shared calls at the end of the method.
                LogicGOCache.instance.DoUpdate(deltaTime);
                CheckPlanes();
            }
            else
            {
                // When the intro ends, the roll and pitch go back to zero, pSkillState goes back
                // to 0 and play enters state 3 with a fresh timer.
                mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, 0f);
                mCharacter.pSkillState = 0;
                mUpdateState = 3;
                mUpdateStateTimeElapse = 0f;

                SoundParam soundParam = new SoundParam(new SoundContent("Character/XiongDa_ChongChongChong", ESoundType.Game));
                soundParam.pAutoDestroy = true;
                AudioSystem.instance.pSound.PlaySound(soundParam);

                // mIfToShowStartFight is cleared when the Yuanbao sequence starts, so the intro
                // that follows it skips this tip.
                if (mIfToShowStartFight)
                    mBattlePage.ShowStartFightTxtTip();
            
            }


            return;
        }
        // State 1 starts once the field is cleared for Yuanbao. It moves the craft, the camera and
        // the bounds forward at 18 units per second for about 1.78 seconds, with mIsDrag forced
        // false every frame. There is no return, so the rest of the frame still runs.
        if (mUpdateState == 1)
        {
            mIsDrag = false;
            mUpdateStateTimeElapse += deltaTime;
            mCharacter.pCraftPos += Vector3.forward * deltaTime * 3f * 6f;
            mCharacter.pGOInfo.mTrans.position = mCharacter.pCraftPos;
            CameraMgr.instance.pCameraPosition += Vector3.forward * deltaTime * 3f * 6f;
            CameraMgr.instance.pMainCameraTrans.position = CameraMgr.instance.pCameraPosition;

            // In state 1 the bounds move only here. The usual 3 units per second below is skipped
            // for this state so the step is not added twice.
            mTopPos += Vector3.forward * deltaTime * 3f * 6f;
            mBottomPos += Vector3.forward * deltaTime * 3f * 6f;

            if (mUpdateStateTimeElapse > 1.7773f)
            {
                // The checks are separate ifs, so the frame that switches to state 2 also runs the
                // state 2 block at once.
                mUpdateState = 2;
                mUpdateStateTimeElapse = 0f;
            }
        }
        // State 2 raises the craft at 9 units per second while drifting it back 2.4 units per
        // second; the camera is not moved here. Once y passes 53, the intro (state 0) runs again
        // with mFlightSpeedUpClouds 10, for example a forward speed of 30 units per second.
        if (mUpdateState == 2)
        {
            mIsDrag = false;
            mUpdateStateTimeElapse += deltaTime;

            mCharacter.pCraftPos += Vector3.up * deltaTime * 9f + Vector3.forward * deltaTime * 3f * (-0.8f);
            mCharacter.pGOInfo.mTrans.position = mCharacter.pCraftPos;

            if (mCharacter.pGOInfo.mTrans.position.y > 53f)
            {
                mUpdateState = 0;
                mUpdateStateTimeElapse = 0f;
                mFlightSpeedUpClouds = 10f;
            }
        }

        // mPointerPos advances at 3 units per second in every state that reaches this line.
        mPointerPos += Vector3.forward * deltaTime * 3f;
        if(mUpdateState != 1)
        {
            mTopPos += Vector3.forward * deltaTime * 3f;
            mBottomPos += Vector3.forward * deltaTime * 3f;
        }
		// The boost timer restores the saved fire level only on the frame it crosses zero. After
		// that, the > 0 guard keeps the restore from repeating.
		if (mCraftFireMaxLvlTime > 0f)
		{
			mCraftFireMaxLvlTime -= deltaTime;
			if (mCraftFireMaxLvlTime <= 0f)
			{
				pCurCraftFireLv = mOldCraftFireLvBeforeMax;
			}
		}
        // Spawning and mGameTimeElapse advance only while the character is alive, so the spawn
        // schedule pauses on death.
        if (!mCharacter.pIsDead)
        {
            mGameTimeElapse += deltaTime;

            EnemyReadyRule enemyReadyRule = null;
            int bossCnt = 0;
            int bossActiveCnt = 0;
            // The loop runs backward so that RemoveAt(i) does not skip the next rule. Boss rules
            // are only flagged done, never removed here, so they keep being counted for the boss
            // check.
            for (int i = mEnemyReadyRuleList.Count - 1; i >= 0; i--)
            {
                enemyReadyRule = mEnemyReadyRuleList[i];
                if (enemyReadyRule.mIsBoss)
                {
                    ++bossCnt;
                    // A boss rule counts as finished only after it has spawned at least one enemy
                    // and its IsActiveEnemyAllDead check passes.
                    if (enemyReadyRule.mEnemyActiveList.Count > 0 && enemyReadyRule.IsActiveEnemyAllDead())
                        ++bossActiveCnt;
                }

                if (enemyReadyRule.mIsDone)
                    continue;

                // The time window uses strict bounds. For example, with mStartTime 10 and mEndTime
                // 60, nothing spawns at exactly t = 10.
                if (mGameTimeElapse > enemyReadyRule.mStartTime && mGameTimeElapse < enemyReadyRule.mEndTime
                    && enemyReadyRule.mOutedCnt < enemyReadyRule.mMaxCnt
                    && enemyReadyRule.IsPreRuleOK()
                )
                {
                    // Spawns are throttled by the interval. For example, with mLastTime 12 and
                    // mIntervalTime 2, the next spawn happens on the first frame where t is
                    // greater than 14.
                    if (mGameTimeElapse - enemyReadyRule.mLastTime > enemyReadyRule.mIntervalTime)
                    {
                        // When IsPreRuleOKToStop passes, the rule ends instead of spawning.
                        // Non-boss rules are then dropped from the list.
                        if (enemyReadyRule.IsPreRuleOKToStop())
                        {
                            enemyReadyRule.mIsDone = true;
                            if (!enemyReadyRule.mIsBoss)
                                mEnemyReadyRuleList.RemoveAt(i);
                        }
                        else
                        {
                            enemyReadyRule.mLastTime = mGameTimeElapse;
                            ++enemyReadyRule.mOutedCnt;
                            // Each spawn is its own copy made by CopySelf. It is queued in
                            // mEnemyReadyList and also recorded in the rule's own list, which the
                            // boss-finished check above reads.
                            EnemyBase rEnemy = enemyReadyRule.mEnemy.CopySelf();
                            mEnemyReadyList.Add(rEnemy);
                            enemyReadyRule.mEnemyActiveList.Add(rEnemy);

                            //如果出的怪是BOSS，要弹出BOSS将出现提示框
                            if (enemyReadyRule.mIsBoss)
                            {
                                UIPWarning uiPWarning = UIPageSystem.instance.CreateAndGetUIPage<UIPWarning>();
                                uiPWarning.AnimationShow();
                            }
                        }
                    }
                   
                }
                else if (enemyReadyRule.mOutedCnt >= enemyReadyRule.mMaxCnt)
                { 
                    // This branch is reached only when the spawn condition fails and the rule has
                    // already used up its mMaxCnt spawns.
                    enemyReadyRule.mIsDone = true;
                    if (!enemyReadyRule.mIsBoss)
                        mEnemyReadyRuleList.RemoveAt(i);
                }
                

            }
            //场上BOSS个数不为0，且场上的BOSS都已出结束战斗那一招了，并全部死亡
            if(bossCnt > 0 && bossCnt == bossActiveCnt)
            {
                //干掉场上所有怪，准备搞结尾动画
                for (int i = mEnemyActiveList.Count - 1; i >= 0; i--)
                {
                    // Every other living enemy is marked dead and gets OnDead; enemies with pId
                    // 320 are left as they are.
                    if(mEnemyActiveList[i].pId != 320 && !mEnemyActiveList[i].pIsDead)
                    {
                        mEnemyActiveList[i].pIsDead = true;
                        mEnemyActiveList[i].OnDead();
                    }
                }
                // Every Wuti except pId 1 and 9 is destroyed and removed at once.
                for (int i = mWutiList.Count - 1; i >= 0; i--)
                {
                    if (mWutiList[i].pId == 1 || mWutiList[i].pId == 9)
                    {
                        continue; //光球和采集点永远活着
                    }
                    mWutiList[i].pIsDead = true;
                    mWutiList[i].DoDestroy();
                    mWutiList.RemoveAt(i);
                }

                //塞入元宝怪指令
                EnemyReadyRule enemyReadyRule2 = new EnemyReadyRule();
                // This rule spawns at most once, 3 seconds after now. Each boss rule is moved into
                // its mPreClearRuleToStopList. Non-boss rules whose stop check already passes are
                // retired.
                enemyReadyRule2.mMaxCnt = 1;
                enemyReadyRule2.mLastTime = mGameTimeElapse;
                enemyReadyRule2.mIntervalTime = 3f;
                for (int i = mEnemyReadyRuleList.Count - 1; i >= 0; i--)
                {
                    if (mEnemyReadyRuleList[i].mIsBoss)
                    {
                        enemyReadyRule2.mPreClearRuleToStopList.Add(mEnemyReadyRuleList[i]);
                        mEnemyReadyRuleList.RemoveAt(i);
                    }
                    else if (mEnemyReadyRuleList[i].IsPreRuleOKToStop())
                    {
                        mEnemyReadyRuleList[i].mIsDone = true;
                        mEnemyReadyRuleList.RemoveAt(i);
                    }
                } 

                // The rule is added only before the Yuanbao check has run, and only when the
                // mission archive exists with zero stars. A null archive means it is not added.
                if (!mWasCheckAndShowYuanbao)
                {
                    MissionArchiveInfo missionArchiveInfo = PlayerArchiveMgr.instance.GetMissionArchive(mCurMissionInfo.pItemId);
                    if (missionArchiveInfo != null && missionArchiveInfo.pStarCnt <= 0)
                        mEnemyReadyRuleList.Add(enemyReadyRule2);
                }

            }
        }
        
        // Queued enemies are activated and initialised after the spawn loop, so this frame's
        // spawns are updated in this same frame. Enemies with pId 320 and 602 do not raise
        // mAllEnemyCnt.
        for (int i = mEnemyReadyList.Count - 1; i >= 0; i--)
        {
            EnemyBase enemy = mEnemyReadyList[i];
            mEnemyActiveList.Add(enemy);
            mEnemyReadyList.RemoveAt(i);
            enemy.DoInit();

            if (enemy.pId == 320)
                mBattlePage.ShowYuanbaoTxtTip();

            if(enemy.pId != 320 && enemy.pId != 602)
                mAllEnemyCnt++;
        }
        // The character, the first-game prompts and the skill prompt update only in state 3.
        if (mUpdateState == 3)
        {
            mCharacter.DoUpdate(deltaTime);

			// The first-game gift is checked once, at 2.9 seconds. An id of 0 means no gift. The
			// mission pauses unless the gift page reports Over. haveShowFirstGift is set in every
			// case, so the check is not retried.
			if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame && !haveShowFirstGift && pGameTimeElapse >= 2.9f)
			{
				byte id = LogicSwitch.instance.IfShowTeachGift();
				if (id != 0)
				{
					if (LogicGiftSystem.instance.ShowGiftPageOnMainMenu(LogicSwitch.instance.TransToGiftID(id.ToString())) != ShowGiftReturnType.Over)
						PauseMission(true);
				}
				haveShowFirstGift = true;
			}

            // The first-game teaching page opens once, at 3 seconds, and pauses the mission.
            if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame && !haveShowFirstGameTeach && pGameTimeElapse >= 3f)
            {
                UIPFirstGameTeach uiPFirstGameTeach = UIPageSystem.instance.CreateAndGetUIPage<UIPFirstGameTeach>();
                uiPFirstGameTeach.AnimationShow();
                haveShowFirstGameTeach = true;
                PauseMission(true);
            }

            // promptSkillTween remembers the last state sent, so CtrlSkillPrompt is called only
            // when HP crosses 70. For example, going from 80 to 65 sends true once, and going back
            // to 75 sends false once.
            if (mCharacter.pHP < 70f && !promptSkillTween)
            {
                mBattlePage.CtrlSkillPrompt(true);
                promptSkillTween = true;
            }
            else if (mCharacter.pHP >= 70f && promptSkillTween)
            {
                mBattlePage.CtrlSkillPrompt(false);
                promptSkillTween = false;
            }
        }
        // Dead enemies are dropped before they are updated. This includes those killed by the boss
        // clear earlier in this frame.
        for (int i = mEnemyActiveList.Count - 1; i >= 0; i--)
        {
            if (mEnemyActiveList[i].pIsDead)
            {
                mEnemyActiveList.RemoveAt(i);
                continue;
            }
            mEnemyActiveList[i].DoUpdate(deltaTime);
        }
        // Bullets are updated in forward order and are not removed in this loop.
        for (int i = 0; i < mBulletList.Count; i++)
        {
            mBulletList[i].DoUpdate(deltaTime);
        }
        // Dead Wuti are removed, and the rest are updated, iterating backward to keep the indices
        // valid.
        for (int i = mWutiList.Count - 1; i >= 0; i--)
        {
            if (mWutiList[i].pIsDead)
            {
                mWutiList.RemoveAt(i);
                continue;
            }
            mWutiList[i].DoUpdate(deltaTime);
        }
        // Pets use the same remove-then-update pass as the Wuti.
        for (int i = mPetList.Count - 1; i >= 0; i--)
        {
            if (mPetList[i].pIsDead)
            {
                mPetList.RemoveAt(i);
                continue;
            }
            mPetList[i].DoUpdate(deltaTime);
        }

        LogicGOCache.instance.DoUpdate(deltaTime);
        // The camera is not updated in state 1 because that state moves the camera position
        // itself.
        if (mUpdateState != 1) //元宝出现前专用的镜头逻辑
            CameraMgr.instance.UpdateCamera(deltaTime);

        
        // This block runs only when no spawn rule and no active enemy remains.
        if(mEnemyReadyRuleList.Count <= 0 && mEnemyActiveList.Count <= 0)
        {
            if(!mWasCheckAndShowYuanbao)
            {
                // The flag is set before the archive lookup, so this branch runs once per mission.
                // Later frames go to the finish countdown instead.
                mWasCheckAndShowYuanbao = true;
                MissionArchiveInfo missionArchiveInfo = PlayerArchiveMgr.instance.GetMissionArchive(mCurMissionInfo.pItemId);
                if (missionArchiveInfo != null && missionArchiveInfo.pStarCnt <= 0)
                {
                    // The Yuanbao rule spawns one EnemyYuanbao 6.87 seconds from now, for example
                    // at t = 126.87 if the elapsed time is 120. It then starts the state 1 move
                    // and resets the character's combat visuals.
                    EnemyReadyRule enemyReadyRule2 = new EnemyReadyRule();
                    enemyReadyRule2.mEnemy = new EnemyYuanbao(1, 0f);
                    enemyReadyRule2.mStartTime = mGameTimeElapse + 6.87f;
                    enemyReadyRule2.mMaxCnt = 1;
                    mEnemyReadyRuleList.Add(enemyReadyRule2);

                    mUpdateState = 1;
                    mWasPlayStartClickSound = false;
                    mIfToShowStartFight = false;
                    // The clouds are placed at height 28.9 and 82 units ahead of the craft. For
                    // example, a craft at z 400 puts the clouds at z 482.
                    mClouds.mTrans.position = new Vector3(0f, 28.9f, mCharacter.pGOInfo.mTrans.position.z + 50f + 32f);

                    for (int i = 0; i < mBulletList.Count; i++)
                    {
                        mBulletList[i].OnStopFire();
                    }

                    mCharacter.pSkillAngryTime = 0f;
                    mCharacter.pSkillDefenseTime = 0f;
                    mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(mCharacter.pGOInfo.mTrans.rotation.eulerAngles.x, mCharacter.pGOInfo.mTrans.rotation.eulerAngles.y, 0f);
                    mCharacter.pHurtBlinkTime = 0f;
                    // pRenderersOldShader is read by the same index as pRenderers, so it must have
                    // at least as many entries.
                    for(int i=0;i < mCharacter.pRenderers.Count; i++)
                    {
                        mCharacter.pRenderers[i].material.shader = mCharacter.pRenderersOldShader[i];
                    }

                    mCharacter.StopJuNeng();

                }
            }
            else if (mShowFinishPageDelayTime > 0f && !mCharacter.pIsDead)
            {
                // The finish countdown runs only while the character is alive. FinishGame(true)
                // fires once, on the frame the delay reaches zero.
                mShowFinishPageDelayTime -= deltaTime;
                if (mShowFinishPageDelayTime <= 0f)
                {
                    this.FinishGame(true);
                }
            }
        }

        // The ground planes are checked after the camera has moved this frame.
        CheckPlanes();
    }
    /// <summary>
    /// Same frame flow as the mission update, but it uses LogicEndless's stop flag and longer,
    /// slower intro and climb timings. It also advances mEndlessTimeElapse and refreshes the wave
    /// flag. It drops boss rules without queueing a follow-up rule, and it shows the next tip page
    /// instead of finishing the game.
    /// </summary>
    public void DoUpdateEndless(float deltaTime)
    {
        if (LogicEndless.instance.pStopUpdate) return;

        if (mUpdateState == 0)
        {
            mUpdateStateTimeElapse += deltaTime;
            // The endless intro lasts about 6.67 seconds, compared with 5.1 seconds for the
            // mission.
            if (mUpdateStateTimeElapse < 6.666667f)
            {
                CameraMgr.instance.pCameraPosition += Vector3.forward * deltaTime * 3f * mFlightSpeedUpClouds;
                CameraMgr.instance.pMainCameraTrans.position = CameraMgr.instance.pCameraPosition;

                mCharacter.pCraftPos += Vector3.forward * deltaTime * 3f * mFlightSpeedUpClouds;
                mCharacter.pGOInfo.mTrans.position = mCharacter.pCraftPos;

                if (mUpdateStateTimeElapse <= 3.5f)
                {
                    if (mUpdateStateTimeElapse < 0.75f * 1.15f)
                    {
                        mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, 15f * mUpdateStateTimeElapse);
                    }
                    else if (mUpdateStateTimeElapse < 1.5f * 1.15f)
                    {
                        mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, 15f * (1.5f * 1.15f - mUpdateStateTimeElapse));
                    }
                    else if (mUpdateStateTimeElapse < 2.25f * 1.15f)
                    {
                        mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, -15f * (mUpdateStateTimeElapse - 1.5f * 1.15f));
                    }
                    else
                    {
                        mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, -15f * (3.5f - mUpdateStateTimeElapse));
                    };
                }

                if (mUpdateStateTimeElapse > 3.5f)
                {
                    if (mCharacter.pCraftPos.y > 38f)
                    {
                        // The climb speed along the camera's forward axis is 15 units per second
                        // here, compared with 19 for the mission.
                        mCharacter.pCraftPos += CameraMgr.instance.pMainCameraTrans.forward * deltaTime * 15f
                                             + Vector3.back * deltaTime * 2f;
                        mCharacter.pGOInfo.mTrans.position = mCharacter.pCraftPos;
                        float deltaYAngle = mCharacter.pGOInfo.mTrans.position.y - 38f;
                        if (deltaYAngle > 8f)
                        {
                            mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(2f * (15f - deltaYAngle), 0f, 0f);
                        }
                        else
                        {
                            mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(2f * deltaYAngle, 0f, 0f);
                        }

                        if (!mWasPlayStartClickSound)
                        {
                            SoundParam soundParam = new SoundParam(new SoundContent("Character/StartClick", ESoundType.Game));
                            soundParam.pAutoDestroy = true;
                            AudioSystem.instance.pSound.PlaySound(soundParam);
                            mWasPlayStartClickSound = true;
                        }
                    }
                }

                mTopPos += Vector3.forward * deltaTime * 3f * mFlightSpeedUpClouds;
                mBottomPos += Vector3.forward * deltaTime * 3f * mFlightSpeedUpClouds;
                LogicGOCache.instance.DoUpdate(deltaTime);
                CheckPlanes();
            }
            else
            {
                mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, 0f);
                mCharacter.pSkillState = 0;
                mUpdateState = 3;
                mUpdateStateTimeElapse = 0f;

                SoundParam soundParam = new SoundParam(new SoundContent("Character/XiongDa_ChongChongChong", ESoundType.Game));
                soundParam.pAutoDestroy = true;
                AudioSystem.instance.pSound.PlaySound(soundParam);

                if (mIfToShowStartFight)
                    mBattlePage.ShowStartFightTxtTip();

            }


            return;
        }
        if (mUpdateState == 1)
        {
            mIsDrag = false;
            mUpdateStateTimeElapse += deltaTime;
            // State 1 moves forward at 12 units per second for about 2.67 seconds before the climb
            // starts.
            mCharacter.pCraftPos += Vector3.forward * deltaTime * 3f * 4f;
            mCharacter.pGOInfo.mTrans.position = mCharacter.pCraftPos;
            CameraMgr.instance.pCameraPosition += Vector3.forward * deltaTime * 3f * 4f;
            CameraMgr.instance.pMainCameraTrans.position = CameraMgr.instance.pCameraPosition;

            mTopPos += Vector3.forward * deltaTime * 3f * 4f;
            mBottomPos += Vector3.forward * deltaTime * 3f * 4f;

            if (mUpdateStateTimeElapse > 2.666f)
            {
                mUpdateState = 2;
                mUpdateStateTimeElapse = 0f;
            }
        }
        if (mUpdateState == 2)
        {
            mIsDrag = false;
            mUpdateStateTimeElapse += deltaTime;

            // The climb rises at 5 units per second and keeps drifting forward at 0.6 units per
            // second, until y passes 53.
            mCharacter.pCraftPos += Vector3.up * deltaTime * 5f + Vector3.forward * deltaTime * 3f * (0.2f);
            mCharacter.pGOInfo.mTrans.position = mCharacter.pCraftPos;

            if (mCharacter.pGOInfo.mTrans.position.y > 53f)
            {
                mUpdateState = 0;
                mUpdateStateTimeElapse = 0f;
                // The replayed intro uses a speed factor of 7, giving 21 units per second forward.
                mFlightSpeedUpClouds = 7f;
            }
        }

        mPointerPos += Vector3.forward * deltaTime * 3f;
        if (mUpdateState != 1)
        {
            mTopPos += Vector3.forward * deltaTime * 3f;
            mBottomPos += Vector3.forward * deltaTime * 3f;
        }
        if (mCraftFireMaxLvlTime > 0f)
        {
            mCraftFireMaxLvlTime -= deltaTime;
            if (mCraftFireMaxLvlTime <= 0f)
            {
                pCurCraftFireLv = mOldCraftFireLvBeforeMax;
            }
        }
        if (!mCharacter.pIsDead)
        {
            mGameTimeElapse += deltaTime;
            // mEndlessTimeElapse advances only while the character is alive, the same as
            // mGameTimeElapse.
            mEndlessTimeElapse += deltaTime;

            EnemyReadyRule enemyReadyRule = null;
            int bossCnt = 0;
            int bossActiveCnt = 0;
            for (int i = mEnemyReadyRuleList.Count - 1; i >= 0; i--)
            {
                enemyReadyRule = mEnemyReadyRuleList[i];
                if (enemyReadyRule.mIsBoss)
                {
                    ++bossCnt;
                    if (enemyReadyRule.mEnemyActiveList.Count > 0 && enemyReadyRule.IsActiveEnemyAllDead())
                        ++bossActiveCnt;
                }

                if (enemyReadyRule.mIsDone)
                    continue;

                if (mGameTimeElapse > enemyReadyRule.mStartTime && mGameTimeElapse < enemyReadyRule.mEndTime
                    && enemyReadyRule.mOutedCnt < enemyReadyRule.mMaxCnt
                    && enemyReadyRule.IsPreRuleOK()
                )
                {
                    if (mGameTimeElapse - enemyReadyRule.mLastTime > enemyReadyRule.mIntervalTime)
                    {
                        if (enemyReadyRule.IsPreRuleOKToStop())
                        {
                            enemyReadyRule.mIsDone = true;
                            if (!enemyReadyRule.mIsBoss)
                                mEnemyReadyRuleList.RemoveAt(i);
                        }
                        else
                        {
                            enemyReadyRule.mLastTime = mGameTimeElapse;
                            ++enemyReadyRule.mOutedCnt;
                            EnemyBase rEnemy = enemyReadyRule.mEnemy.CopySelf();
                            mEnemyReadyList.Add(rEnemy);
                            enemyReadyRule.mEnemyActiveList.Add(rEnemy);

                            //如果出的怪是BOSS，要弹出BOSS将出现提示框
                            if (enemyReadyRule.mIsBoss)
                            {
                                UIPWarning uiPWarning = UIPageSystem.instance.CreateAndGetUIPage<UIPWarning>();
                                uiPWarning.AnimationShow();
                            }
                        }
                    }

                }
                else if (enemyReadyRule.mOutedCnt >= enemyReadyRule.mMaxCnt)
                {
                    enemyReadyRule.mIsDone = true;
                    if (!enemyReadyRule.mIsBoss)
                        mEnemyReadyRuleList.RemoveAt(i);
                }


            }
            //场上BOSS个数不为0，且场上的BOSS都已出结束战斗那一招了，并全部死亡
            if (bossCnt > 0 && bossCnt == bossActiveCnt)
            {
                //干掉场上所有怪，准备搞结尾动画
                for (int i = mEnemyActiveList.Count - 1; i >= 0; i--)
                {
                    if (mEnemyActiveList[i].pId != 320 && !mEnemyActiveList[i].pIsDead)
                    {
                        mEnemyActiveList[i].pIsDead = true;
                        mEnemyActiveList[i].OnDead();
                    }
                }
                for (int i = mWutiList.Count - 1; i >= 0; i--)
                {
                    if (mWutiList[i].pId == 1 || mWutiList[i].pId == 9)
                    {
                        continue; //光球和采集点永远活着
                    }
                    mWutiList[i].pIsDead = true;
                    mWutiList[i].DoDestroy();
                    mWutiList.RemoveAt(i);
                }

                //Boss都不出了
                for (int i = mEnemyReadyRuleList.Count - 1; i >= 0; i--)
                {
                    // Once every boss is finished, the boss rules are just removed. No follow-up
                    // rule is queued, unlike in the mission update.
                    if (mEnemyReadyRuleList[i].mIsBoss)
                    {

                        mEnemyReadyRuleList.RemoveAt(i);
                    }
                }

            }
        }

        for (int i = mEnemyReadyList.Count - 1; i >= 0; i--)
        {
            EnemyBase enemy = mEnemyReadyList[i];
            mEnemyActiveList.Add(enemy);
            mEnemyReadyList.RemoveAt(i);
            enemy.DoInit();

            if (enemy.pId == 320)
                mBattlePage.ShowYuanbaoTxtTip();

            if (enemy.pId != 320 && enemy.pId != 602)
                mAllEnemyCnt++;

            // The wave flag is refreshed once per activated enemy, using the elapsed time against
            // the run's total time.
            mBattlePage.RefreshMonsterWaveFlag(mGameTimeElapse, LogicEndless.instance.mTotalTime);
        }
        // Endless mode has no first-game gift or teaching prompts; only the character update and
        // the HP-based skill prompt run.
        if (mUpdateState == 3)
        {
            mCharacter.DoUpdate(deltaTime);

            if (mCharacter.pHP < 70f && !promptSkillTween)
            {
                mBattlePage.CtrlSkillPrompt(true);
                promptSkillTween = true;
            }
            else if (mCharacter.pHP >= 70f && promptSkillTween)
            {
                mBattlePage.CtrlSkillPrompt(false);
                promptSkillTween = false;
            }
        }
        for (int i = mEnemyActiveList.Count - 1; i >= 0; i--)
        {
            if (mEnemyActiveList[i].pIsDead)
            {
                mEnemyActiveList.RemoveAt(i);
                continue;
            }
            mEnemyActiveList[i].DoUpdate(deltaTime);
        }
        for (int i = 0; i < mBulletList.Count; i++)
        {
            mBulletList[i].DoUpdate(deltaTime);
        }
        for (int i = mWutiList.Count - 1; i >= 0; i--)
        {
            if (mWutiList[i].pIsDead)
            {
                mWutiList.RemoveAt(i);
                continue;
            }
            mWutiList[i].DoUpdate(deltaTime);
        }
        for (int i = mPetList.Count - 1; i >= 0; i--)
        {
            if (mPetList[i].pIsDead)
            {
                mPetList.RemoveAt(i);
                continue;
            }
            mPetList[i].DoUpdate(deltaTime);
        }

        LogicGOCache.instance.DoUpdate(deltaTime);
        if (mUpdateState != 1) //元宝出现前专用的镜头逻辑
            CameraMgr.instance.UpdateCamera(deltaTime);

        
        if (mEnemyReadyRuleList.Count <= 0 && mEnemyActiveList.Count <= 0)
        {
            // This is the same one-time Yuanbao check as in the mission, using the same archive
            // and star rule.
            if (!mWasCheckAndShowYuanbao)
            {
                mWasCheckAndShowYuanbao = true;
                MissionArchiveInfo missionArchiveInfo = PlayerArchiveMgr.instance.GetMissionArchive(mCurMissionInfo.pItemId);
                if (missionArchiveInfo != null && missionArchiveInfo.pStarCnt <= 0)
                {
                    EnemyReadyRule enemyReadyRule2 = new EnemyReadyRule();
                    enemyReadyRule2.mEnemy = new EnemyYuanbao(1, 0f);
                    enemyReadyRule2.mStartTime = mGameTimeElapse + 6.87f;
                    enemyReadyRule2.mMaxCnt = 1;
                    mEnemyReadyRuleList.Add(enemyReadyRule2);

                    mUpdateState = 1;
                    mWasPlayStartClickSound = false;
                    mIfToShowStartFight = false;
                    mClouds.mTrans.position = new Vector3(0f, 28.9f, mCharacter.pGOInfo.mTrans.position.z + 50f + 32f);

                    for (int i = 0; i < mBulletList.Count; i++)
                    {
                        mBulletList[i].OnStopFire();
                    }

                    mCharacter.pSkillAngryTime = 0f;
                    mCharacter.pSkillDefenseTime = 0f;
                    mCharacter.pGOInfo.mTrans.rotation = Quaternion.Euler(mCharacter.pGOInfo.mTrans.rotation.eulerAngles.x, mCharacter.pGOInfo.mTrans.rotation.eulerAngles.y, 0f);
                    mCharacter.pHurtBlinkTime = 0f;
                    for (int i = 0; i < mCharacter.pRenderers.Count; i++)
                    {
                        mCharacter.pRenderers[i].material.shader = mCharacter.pRenderersOldShader[i];
                    }

                    mCharacter.StopJuNeng();
                }
            }
            else if (!LogicEndless.instance.pIsShowingNextTipPage)
            {
                // This runs on every frame in which pIsShowingNextTipPage is false. It fills the
                // wave flag to the total, fades the background music and starts the next tip page
                // with a value of 3.
                instance.pBattlePage.RefreshMonsterWaveFlag(
                    LogicEndless.instance.mTotalTime,
                    LogicEndless.instance.mTotalTime
                );

                AudioSystem.instance.pBGMusic.Atom_StopFade();
                LogicEndless.instance.BeginShowEndlessNextTipPage(3f);
            }
        }

        CheckPlanes();
    }
    private void CheckPlanes()
    {
        // The index is the number of 120-unit blocks covered by the camera z plus 79, truncated
        // toward zero. For example, z 160 gives 239 / 120 = 1, and z 161 gives 2. Each increase
        // sends the rearmost plane 360 units, three plane lengths, ahead. Only one plane moves per
        // call, even if the index jumps by more than one.
        int idx = (int)((CameraMgr.instance.pMainCameraTrans.position.z + 79) / 120);
        if(idx > mCurIdx)
        {
            mCurIdx = idx;
            // mPlaneList must hold at least three planes; after the swap, index 0 is the next one
            // to recycle.
            GOInfo t = mPlaneList[0];
            GOInfo t1 = mPlaneList[1];
            GOInfo t2 = mPlaneList[2];
            mPlaneList[0] = t1;
            mPlaneList[1] = t2;
            mPlaneList[2] = t;
            t.mTrans.position += Vector3.forward * 360f;
        }
    }
    /// <summary>
    /// Returns the living, hurtable enemy closest in 3D to the character, but only if its z lies
    /// strictly between pBottomPos.z + 10 and pTopPos.z − 1. Otherwise it returns null, even if
    /// another enemy is inside that band. For example, with the bounds at 100 and 160, a nearest
    /// enemy at z 105 gives null.
    /// </summary>
    public EnemyBase GetNearestEnemy()
    { 
        // An empty list, or a null first entry, returns null without scanning.
        if(mEnemyActiveList != null && mEnemyActiveList.Count > 0 && mEnemyActiveList[0] != null)
        {
            EnemyBase nearstEnemy = null;
            for (int i = 0; i < mEnemyActiveList.Count; i++)
            { 
                if (mEnemyActiveList[i].pIsDead || !mEnemyActiveList[i].IfCanHurt())
                    continue;

                // The strict less-than keeps the earlier enemy in the list when two are at the
                // same distance.
                if (nearstEnemy == null || nearstEnemy.pIsDead ||
                    Vector3.Distance(mEnemyActiveList[i].pGOInfo.mTrans.position, mCharacter.pGOInfo.mTrans.position)
                    < Vector3.Distance(nearstEnemy.pGOInfo.mTrans.position, mCharacter.pGOInfo.mTrans.position))
                {
                    nearstEnemy = mEnemyActiveList[i];
                }
            }

			if (nearstEnemy != null && !nearstEnemy.pIsDead && nearstEnemy.pGOInfo.mTrans.position.z < LogicGame.instance.pTopPos.z - 1f
				&& nearstEnemy.pGOInfo.mTrans.position.z > LogicGame.instance.pBottomPos.z + 10f)
			{
				return nearstEnemy;
			}
        }
        return null;
    }
    /// <summary>
    /// Picks one random index. If that enemy is living and hurtable and not the excepted one, it is
    /// used. If it is the excepted one, a neighbour is used instead, or null when it is the only
    /// enemy. Otherwise nextEnemy stays as element 0. The same z band as GetNearestEnemy applies at
    /// the end.
    /// </summary>
    public EnemyBase GetRandomEnemy(int exceptInsId)
    {
        if (mEnemyActiveList != null && mEnemyActiveList.Count > 0 && mEnemyActiveList[0] != null)
        {
            EnemyBase nextEnemy = mEnemyActiveList[0];
            int selIdx = 0;
            if (mEnemyActiveList.Count > 0)
            {
                // The integer Range excludes the upper bound, so with 4 enemies the index is 0 to
                // 3.
                selIdx = UnityEngine.Random.Range(0, mEnemyActiveList.Count);
                if (!mEnemyActiveList[selIdx].pIsDead && mEnemyActiveList[selIdx].IfCanHurt())
                {
                    if (mEnemyActiveList[selIdx].pInsId != exceptInsId)
                    {
                        nextEnemy = mEnemyActiveList[selIdx];
                    }
                    else
                    {
                        if (mEnemyActiveList.Count > 1)
                        {
                            // The neighbour is the previous index, or index 1 when index 0 was
                            // picked. For example, an excepted index 2 gives index 1. The
                            // neighbour is not checked for IfCanHurt.
                            nextEnemy = (selIdx >= 1) ? (mEnemyActiveList[selIdx - 1]) : (mEnemyActiveList[1]);
                        }
                        else
                        {
                            nextEnemy = null;
                        }
                    }
                }
            }
            
            if (nextEnemy != null && !nextEnemy.pIsDead && nextEnemy.pGOInfo.mTrans.position.z < LogicGame.instance.pTopPos.z - 1f
				&& nextEnemy.pGOInfo.mTrans.position.z > LogicGame.instance.pBottomPos.z + 10f)
            {
                return nextEnemy;
            }
        }
        return null;
    }
    /// <summary>
    /// Finds the living, hurtable enemy nearest to the bullet, skipping every enemy id already in
    /// the bullet's mHitEnemyIdList. The upper z bound here is pTopPos.z itself, without the 1-unit
    /// margin the other helpers use.
    /// </summary>
    public EnemyBase BulletGetNearestEnemy(BulletUnit bulletUnit, int exceptInsId)
    {
        if (mEnemyActiveList != null && mEnemyActiveList.Count > 0 && mEnemyActiveList[0] != null)
        {
            EnemyBase nearstEnemy = null;
            for (int i = 0; i < mEnemyActiveList.Count; i++)
            {
                if (mEnemyActiveList[i].pIsDead || !mEnemyActiveList[i].IfCanHurt())
                    continue;

                if (bulletUnit.mHitEnemyIdList.Contains(mEnemyActiveList[i].pInsId))
                    continue;

                if (nearstEnemy == null || nearstEnemy.pIsDead ||
                    Vector3.Distance(mEnemyActiveList[i].pGOInfo.mTrans.position, bulletUnit.mGOInfo.mTrans.position)
                    < Vector3.Distance(nearstEnemy.pGOInfo.mTrans.position, bulletUnit.mGOInfo.mTrans.position))
                {
                    nearstEnemy = mEnemyActiveList[i];
                }
            }

		    if (nearstEnemy != null && !nearstEnemy.pIsDead && nearstEnemy.pGOInfo.mTrans.position.z < LogicGame.instance.pTopPos.z
				&& nearstEnemy.pGOInfo.mTrans.position.z > LogicGame.instance.pBottomPos.z + 10f)
	        {
		        return nearstEnemy;
	        }
        }
        return null;
    }

	/// <summary>
	/// Tries to buy a revive with diamonds, passing m_ReLiveCnt. Relive runs only on PC_SUCCESS;
	/// every result code, including failures, is returned to the caller.
	/// </summary>
	public EPayResultCode RequestReLive()
	{
		EPayResultCode result = LogicBuySystem.instance.BuyReLive(EPayType.Diamond, m_ReLiveCnt);
		if(result == EPayResultCode.PC_SUCCESS)
		{
			Relive();
		}
		return result;
	}
}
