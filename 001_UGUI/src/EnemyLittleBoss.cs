/*
 * Drives one mid-boss through a state machine that DoUpdate advances each frame. It moves in along
 * -z to row 1 (state 0), then drifts between random cells on row 1 while firing swaying bullet
 * bursts (1). Every 7 seconds in state 1 it winds up for 2.3 seconds (4), dashes 25 units toward
 * the player (5) and climbs back (6). Once state 1 sees pIsLowHP it warns for 0.7 seconds (2) and
 * then fires 20-bullet rings (3), a state nothing in this method leaves. DoInit must run first,
 * since it sets the model, the sway child and the burst counter.
 */
using UnityEngine;

public class EnemyLittleBoss : EnemyBase
{
    private int mBltGOId;
    /// <summary>
    /// Current wander target. When the boss gets within 0.3 units of it, a new one is rolled on row
    /// 1, columns 1 to 5.
    /// </summary>
    private Vector3 mNextMovePos;
    private Animation mAnimation;

    /// <summary>
    /// First child of the model, used to sway the aim in state 1. b1angle is the yaw step applied
    /// on each update and b1_totalAngle is the accumulated offset.
    /// </summary>
    Transform transChild0;
    float b1angle, b1_totalAngle;
    private bool ifLeftMove = true;
    /// <summary>
    /// Body facing captured when the dash starts. The dash moves against it, and states 5 and 6
    /// skip the per-frame re-aim, so the path stays fixed even if the player moves.
    /// </summary>
    Vector3 mRunToForward;
    /// <summary>
    /// Start point of the dash. State 5 stops 25 units from it, and state 6 climbs back until z
    /// reaches it again.
    /// </summary>
    Vector3 mResPosition;

    /// <summary>
    /// Only stores spawn settings. The model lookup, HP scaling and placement wait until DoInit.
    /// </summary>
    public EnemyLittleBoss(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1.0f, float moveSpeedMul = 1.0f, float bltTiMul = 1.0f, bool ifBoss = false)
    {
        this.pLMB = 3;
        this.pId = 319;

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
        // Levels 1 and 2 each pick their own model id, and any other level, including 0, falls to
        // the last branch.
        int goId = 60;
        if(pLv == 1)
        {
            goId = 60;
        }
        else if (pLv == 2)
        {
            goId = 61;
        }
        else
        {
            goId = 62;
        }

        mBltGOId = 101;

        // An already assigned pGOInfo is kept, and a cache instance is fetched only when none
        // exists.
        if(pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }

        LoadRenderers();
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(3, -1);
        mAnimation = pGOInfo.mTrans.GetChild(0).animation;

        // HP is scaled by the global ratio here, after construction, and pMaxHP takes the scaled
        // value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;

        // Integer Range excludes the upper bound, so the first burst counter is 8 to 12.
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
        // Only shows the tip. The switch to the warning state waits until DoUpdate sees pIsLowHP
        // while in state 1.
        LogicGame.instance.pBattlePage.ShowBossAngryTxtTip();
    }

    public override void OnDead()
    {
        base.OnDead();

        LogicGame.instance.AddScore(1);

        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint addScore = 0;
            // Map ids other than 1, 2 and 3 keep the 1.0 ratio.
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

            // Example: map 2 at wave 5 gives 2 * 1368 * 1.5 = 4104 points. With pIfOverTime set it
            // gives a fifth of that, 820.8, which the uint cast truncates to 820.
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

        // The effect copies the boss position, so DoDestroy has to stay at the end of this method.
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
        // States 2 and 4 raise the move clip to triple speed, so its speed is put back before base
        // teardown.
        mAnimation["move"].speed = 1.0f;
        base.DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        // The copy gets the current pHP, not the constructor argument, and its own DoInit scales
        // that value again by the ratio.
        return new EnemyLittleBoss(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // Body forward points from the player to the boss. States 5 and 6 are excluded so the dash
        // keeps the direction captured at its start.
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
            // pBltGenTi counts down to the next shot. State 0 left it at 0, so the first shot
            // fires on the first update in this state.
            pBltGenTi -= deltaTime;
            float dis = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);
            if (dis > 0.3f)
            {
                pGOInfo.mTrans.position +=
                    (mNextMovePos - pGOInfo.mTrans.position).normalized * deltaTime * 5.0f;
            }
            else
            {
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(Random.Range(1, 6), 1);
            }

            //新增动作操作
            if (null != transChild0)
            {
                transChild0.forward = pGOInfo.mTrans.forward;
                // The child is reset to the body facing and then turned by the new total, so the
                // offset grows 2.2 degrees per update regardless of deltaTime. After 19 steps it
                // reaches 41.8, and the step flips, so the sway runs between -41.8 and 41.8
                // degrees.
                transChild0.Rotate(0, b1_totalAngle + b1angle, 0);
                b1_totalAngle += b1angle;

                if(b1_totalAngle >= 40 || b1_totalAngle <= -40)
                {
                    b1angle *= -1;
                }
            }

            // Burst example: with pBltIdx 10, the counter values 10 down to 1 each set a 0.1 gap.
            // The shot at 0 sets a 1.1 gap, and at -1 a new count of 8 to 12 is rolled, so each
            // burst is 9 to 13 shots. All gaps scale with pBltTiMul.
            if (pBltGenTi < 0.0f)
            {
                WutiM2Blt blt = new WutiM2Blt();
                blt.DoInit(mBltGOId);
                blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                LogicGame.instance.mWutiList.Add(blt);
                if (null != transChild0)
                {
                    // Negating the swayed child forward sends shots back toward the player, spread
                    // by the sway offset.
                    blt.pGOInfo.mTrans.forward = -1.0f * transChild0.forward;
                }
                else
                {
                    blt.pGOInfo.mTrans.forward = -1.0f * pGOInfo.mTrans.forward;
                }

                if (pBltIdx <= 0)
                {
                    pBltGenTi = 1.1f * pBltTiMul;
                }
                else
                {
                    pBltGenTi = 0.1f * pBltTiMul;
                }
                pBltIdx--;

                if (pBltIdx < 0)
                {
                    pBltIdx = Random.Range(8, 13);
                }
            }

            //SkillState: warning, 切换状态
            if (pIsLowHP)
            {
                // Low HP takes priority over the timed dash. It is checked only here, so low HP
                // reached during states 4 to 6 takes effect after the return to state 1.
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
                // The sway is cleared for the 2.3 second wind-up. The move clip stays at triple
                // speed until state 6 ends.
                transChild0.forward = pGOInfo.mTrans.forward;
                mAnimation["move"].speed = 3.0f;
            }
        }
        #endregion

        #region SkillState: warning state
        else if (pSkillState == 2)
        {
            pSkillStateTimeElapse += deltaTime;
            if(pSkillStateTimeElapse > 0.7f)
            {
                // Zeroing the timer makes the first ring fire on the first update of state 3.
                pBltGenTi = 0.0f;
                pSkillStateTimeElapse = 0.0f;
                pSkillState = 3;

                if(null != transChild0)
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
            if(pBltGenTi < 0.0f)
            {
                // 20 bullets spaced 18 degrees apart make a full 360 degree ring. The random start
                // angle of -30 to 30 degrees varies the gaps between rings, which fire every 0.53
                // * pBltTiMul seconds.
                float angle = Random.Range(-30.0f, 30.0f);
                pBltGenTi = 0.53f * pBltTiMul;
                for (int i = 0; i < 20; ++i)
                {
                    WutiM2Blt blt = new WutiM2Blt();
                    blt.DoInit(mBltGOId);
                    blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    blt.pSpeed = 22.0f;
                    blt.pGOInfo.mTrans.forward = Vector3.back;
                    blt.pGOInfo.mTrans.Rotate(0, angle + i * 18, 0);
                    LogicGame.instance.mWutiList.Add(blt);
                }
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
            // seconds. The last step can overshoot by one frame's travel.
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

            // Only z is compared, so x need not match the start point when state 1 resumes.
            if (pGOInfo.mTrans.position.z < mResPosition.z)
            {
                pGOInfo.mTrans.position +=
                    (mResPosition - pGOInfo.mTrans.position).normalized * deltaTime * 43;
            }
            else
            {
                pSkillStateTimeElapse = 0.0f;
                pBltGenTi = 0.0f;
                // Restores the entry conditions of state 1: zero timers, normal clip speed,
                // cleared sway and a fresh row 1 target.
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
