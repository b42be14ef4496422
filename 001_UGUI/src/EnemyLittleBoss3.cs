/*
 * Runs a mid-boss state machine in DoUpdate. The boss enters along -z to row 1 (state 0) and
 * drifts slowly on row 1 while a child transform sways (1). Every 7 seconds it winds up for 2.3
 * seconds (4), dashes 25 units toward the player (5) and climbs back (6). It does not shoot while
 * drifting. Once state 1 sees pIsLowHP it warns for 0.7 seconds (2) and then fires three-bullet
 * fans whose model and speed depend on pLv (3), a state nothing in this method leaves. DoInit sets
 * the model, the sway child and the timers before the first update.
 */
using UnityEngine;

public class EnemyLittleBoss3 : EnemyBase
{
    private int mBltGOId;
    /// <summary>
    /// Current wander target on row 1. It is re-rolled over columns 1 to 5 after the boss gets
    /// within 0.3 units of it.
    /// </summary>
    private Vector3 mNextMovePos;
    private Animation mAnimation;

    /// <summary>
    /// First child of the model, swayed in state 1. b1angle is the yaw step per update, and
    /// b1_totalAngle is the accumulated offset.
    /// </summary>
    Transform transChild0;
    float b1angle, b1_totalAngle;
    private bool ifLeftMove = true;
    /// <summary>
    /// Facing captured at the start of the dash, which moves against it. States 5 and 6 skip
    /// re-aiming, so it stays fixed.
    /// </summary>
    Vector3 mRunToForward;
    /// <summary>
    /// Dash start point. State 5 stops 25 units from it, and state 6 climbs until z reaches it
    /// again.
    /// </summary>
    Vector3 mResPosition;

    /// <summary>
    /// Only stores spawn settings for DoInit.
    /// </summary>
    public EnemyLittleBoss3(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1.0f, float moveSpeedMul = 1.0f, float bltTiMul = 1.0f, bool ifBoss = false)
    {
        this.pLMB = 3;
        this.pId = 328;

        this.pLv = lv;
        this.pBeginPosX = beginPosX;
        this.pBeginPosY = beginPosY;
        this.pTurnToward = turnToward;
        this.pHP = hp;
        this.pModelScale = modelScale;
        this.pMoveSpeedMul = moveSpeedMul;
        this.pBltTiMul = bltTiMul;
        this.pIfBoss = ifBoss;
    }

    public override void DoInit()
    {
        base.DoInit();
        // Levels 1 and 2 pick their own model id, and any other level uses the last branch.
        int goId = 140;
        if (pLv == 1)
        {
            goId = 140;
        }
        else if (pLv == 2)
        {
            goId = 141;
        }
        else
        {
            goId = 142;
        }

        mBltGOId = 101;

        // An existing pGOInfo is kept, and a cache instance is fetched only when none is set.
        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }

        LoadRenderers();
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(3, -1);
        mAnimation = pGOInfo.mTrans.GetChild(0).animation;

        // HP is scaled by the global ratio after construction, and pMaxHP takes the scaled value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;

        pBltIdx = Random.Range(8, 13);

        //新增动作操作
        transChild0 = pGOInfo.mTrans.GetChild(0);
        b1angle = 2.2f;
        b1_totalAngle = 0.0f;
        // Collision size and visual scale both follow pModelScale. For example, 2.0 gives a
        // collision size of 3.0.
        pCollisionSize = 1.5f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
    }

    public override void OnLowHP()
    {
        base.OnLowHP();
        LogicGame.instance.pBattlePage.ShowBossAngryTxtTip();
    }

    public override void OnDead()
    {
        base.OnDead();

        // Each kill adds 1 to the game score in every mode. The endless mode bonus below is added
        // on top.
        LogicGame.instance.AddScore(1);

        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint addScore = 0;
            float mapRatio = 1.0f;

            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                mapRatio = 1.0f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                mapRatio = 2.0f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                mapRatio = 3.0f;
            }

            // Example: map 1 at wave 0 gives 1368 points, or 273 after the 0.2 factor and uint
            // truncation when pIfOverTime is set.
            if (LogicEndless.instance.pIfOverTime)
            {
                addScore = (uint)(0.2f * (mapRatio * 1368.0f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1.0f)));
            }
            else
            {
                addScore = (uint)(mapRatio * 1368.0f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1.0f));
            }
            LogicEndless.instance.AddScore(addScore);
        }

        // The effect takes the boss position, so DoDestroy must come last.
        GOInfo goDie = LogicGOCache.instance.GetGOInfoIns(50, 3.0f);
        goDie.mTrans.position = pGOInfo.mTrans.position;
        ParticleSystem ps = goDie.mTrans.GetComponent<ParticleSystem>();
        ps.Play(true);

        SoundParam sp = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        sp.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(sp);

        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);

        DoDestroy();
    }

    public override void DoDestroy()
    {
        // Puts the move clip back to normal speed after states 2 and 4 tripled it.
        mAnimation["move"].speed = 1.0f;
        base.DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        return new EnemyLittleBoss3(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // Body forward points from the player to the boss. The dash states are excluded so their
        // direction stays fixed.
        if (!LogicGame.instance.pCharacter.pIsDead && pSkillState != 5 && pSkillState != 6)
        {
            pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
        }

        #region SkillState: coming init
        if (pSkillState == 0)
        {
            pBltGenTi = 0.0f;
            pSkillStateTimeElapse += deltaTime;
            pGOInfo.mTrans.position += Vector3.back * deltaTime * 15 * pMoveSpeedMul;
            if (pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0, 1).z)
            {
                pSkillStateTimeElapse = 0.0f;
                pSkillState = 1;
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(Random.Range(1, 6), 1);
            }
        }
        #endregion

        #region SkillState: 一般状态
        else if (pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;
            float dis = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);
            if (dis > 0.3f)
            {
                // Drifts at a fixed 4 units per second. Unlike the dash, this speed ignores
                // pMoveSpeedMul.
                pGOInfo.mTrans.position +=
                    (mNextMovePos - pGOInfo.mTrans.position).normalized * deltaTime * 4.0f;
            }
            else
            {
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(Random.Range(1, 6), 1);
            }

            //新增动作操作
            if (null != transChild0)
            {
                transChild0.forward = pGOInfo.mTrans.forward;
                // The child is reset to the body facing and then turned by the new total, 2.2
                // degrees more per update regardless of deltaTime. The step flips once the total
                // passes 40, so the sway spans -41.8 to 41.8 degrees.
                transChild0.Rotate(0, b1_totalAngle + b1angle, 0);
                b1_totalAngle += b1angle;

                if (b1_totalAngle >= 40 || b1_totalAngle <= -40)
                {
                    b1angle *= -1;
                }
            }

            //SkillState: warning, 切换状态
            if (pIsLowHP)
            {
                // Low HP takes priority over the timed dash. It is only checked here, so low HP
                // reached during states 4 to 6 acts after the return.
                mAnimation["move"].speed = 3.0f;
                pSkillStateTimeElapse = 0.0f;
                pSkillState = 2;

                SoundParam sp = new SoundParam(new SoundContent("Monster/BossWarning", ESoundType.Game));
                sp.pAutoDestroy = true;
                AudioSystem.instance.pSound.PlaySound(sp);
            }
            else if (pSkillStateTimeElapse > 7.0f)
            {
                pSkillStateTimeElapse = 0.0f;
                pSkillState = 4;
                // The sway is cleared for the wind-up, and the clip stays at triple speed until
                // state 6 finishes.
                transChild0.forward = pGOInfo.mTrans.forward;
                mAnimation["move"].speed = 3.0f;
            }
        }
        #endregion

        #region SkillState: warning state
        else if (pSkillState == 2)
        {
            pSkillStateTimeElapse += deltaTime;
            if (pSkillStateTimeElapse > 0.7f)
            {
                // Zeroing the timer makes the first fan fire on the first update of state 3.
                pBltGenTi = 0.0f;
                pSkillStateTimeElapse = 0.0f;
                pSkillState = 3;

                if (null != transChild0)
                {
                    transChild0.forward = pGOInfo.mTrans.forward;
                }
            }
        }
        #endregion

        #region SkillState: 扩散状态
        else if (pSkillState == 3)
        {
            pSkillStateTimeElapse += deltaTime;
            pBltGenTi -= deltaTime;
            if (pBltGenTi < 0.0f)
            {
                // Bullets 0 and 1 are turned -20 and +20 degrees and bullet 2 stays on the center
                // line, giving a 40 degree fan aimed back along -forward, toward the player.
                for (int i = 0; i < 3; ++i)
                {
                    WutiM2Blt blt = new WutiM2Blt();
                    // Levels 1, 2 and 3 each pick a bullet model id and a speed of 15, 18 or 20
                    // units per second.
                    if (pLv == 1)
                    {
                        blt.DoInit(101);
                        blt.pSpeed = 15.0f;
                    }
                    else if (pLv == 2)
                    {
                        blt.DoInit(148);
                        blt.pSpeed = 18.0f;
                    }
                    else if (pLv == 3)
                    {
                        blt.DoInit(103);
                        blt.pSpeed = 20.0f;
                    }
                    blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    blt.pGOInfo.mTrans.forward = -1.0f * pGOInfo.mTrans.forward;
                    if (i == 0)
                    {
                        blt.pGOInfo.mTrans.Rotate(0, -20.0f, 0);
                    }
                    else if (i == 1)
                    {
                        blt.pGOInfo.mTrans.Rotate(0, 20.0f, 0);
                    }
                    else
                    {
                        blt.pGOInfo.mTrans.Rotate(0, 0, 0);
                    }
                    LogicGame.instance.mWutiList.Add(blt);
                }

                // The next fan comes after 0.8 * pBltTiMul times a 0.9 to 1.1 jitter. At a
                // multiplier of 1 that is 0.72 to 0.88 seconds.
                pBltGenTi = 0.8f * pBltTiMul * UnityEngine.Random.Range(0.9f, 1.1f);
            }
        }
        #endregion

        #region SkillState: to angle state
        else if (pSkillState == 4)
        {
            pSkillStateTimeElapse += deltaTime;
            if (pSkillStateTimeElapse > 2.3f)
            {
                pSkillStateTimeElapse = 0.0f;
                pSkillState = 5;
                mRunToForward = pGOInfo.mTrans.forward;
                mResPosition = pGOInfo.mTrans.position;
            }
        }
        #endregion

        #region SkillState: to angle state 2
        else if (pSkillState == 5)
        {
            pSkillStateTimeElapse += deltaTime;

            float dis = Vector3.Distance(pGOInfo.mTrans.position, mResPosition);
            // At 32 units per second and a multiplier of 1, the 25-unit dash lasts about 0.8
            // seconds. The final step can overshoot by one frame.
            if (dis < 25)
            {
                pGOInfo.mTrans.position -=
                    mRunToForward * deltaTime * 32 * pMoveSpeedMul;
            }
            else
            {
                pSkillState = 6;
            }
        }
        #endregion

        #region SkillState: to angle state 3
        else if (pSkillState == 6)
        {
            pSkillStateTimeElapse += deltaTime;

            // The return checks z only, so x may differ from the start point when state 1 resumes.
            if (pGOInfo.mTrans.position.z < mResPosition.z)
            {
                pGOInfo.mTrans.position +=
                    (mResPosition - pGOInfo.mTrans.position).normalized * deltaTime * 43;
            }
            else
            {
                // Restores state 1's entry conditions: zero timers, normal clip speed, cleared
                // sway and a fresh target on row 1.
                pSkillStateTimeElapse = 0.0f;
                pBltGenTi = 0.0f;
                pSkillState = 1;
                mAnimation["move"].speed = 1.0f;
                //新增动作操作
                b1angle = 2.2f;
                b1_totalAngle = 0.0f;
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(Random.Range(1, 6), 1);
            }
        }
        #endregion
    }
}
