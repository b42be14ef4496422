/*
 * Drives a mid-boss that roams and then, at low HP, chases the player instead of shooting.
 * DoUpdate advances pSkillState. State 0 moves along the spawn facing until row 1. State 1 roams
 * random screen cells. Seeing pIsLowHP there switches it to state 2, which keeps heading for the
 * player's position. All three states pause while the player is dead, and initPos picks a fresh
 * target on revival. OnDead adds score, rolls item and chest drops independently and plays
 * effects. Leaving the screen bottom removes it through DoDestroy without OnDead.
 */
using UnityEngine;

public class EnemyLittleBoss2 : EnemyBase
{
    private float mVSpeed;
    private float mHSpeed;
    private Vector3 mNextMovePos;
    private float changeStateTime;
    private Animation mAnimation;

    /// <summary>
    /// Set while the player is dead. On the first update after revival it picks a new target on
    /// rows 1 to 3 and is cleared.
    /// </summary>
    private bool initPos;

    //随机扫射时候的时间
    private float mForwardBetweenTi;

    /// <summary>
    /// Only stores spawn settings. Model, HP scaling, rotation and placement happen in DoInit.
    /// </summary>
    public EnemyLittleBoss2(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1.0f, float moveSpeedMul = 1.0f, float bltTiMul = 1.0f, bool ifBoss = false)
    {
        this.pLMB = 3;
        this.pId = 323;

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
        // Levels 1 and 2 pick their own model id, and every other level uses the last one.
        int goId = 122;
        if (pLv == 1)
        {
            goId = 122;
        }
        else if (pLv == 2)
        {
            goId = 123;
        }
        else
        {
            goId = 124;
        }

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }

        LoadRenderers();
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(3, -1);
        // State 0 moves along -forward, so this pTurnToward angle sets the entry direction. An
        // angle of 0 moves it straight along -z.
        pGOInfo.mTrans.rotation = Quaternion.Euler(0.0f, pTurnToward, 0.0f);
        mAnimation = pGOInfo.mTrans.GetChild(0).animation;

        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        // Collision size is 3.0 * pModelScale. For example, a scale of 1.5 gives 4.5.
        pCollisionSize = 3.0f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * 1.0f * pModelScale;

        initPos = false;
        mForwardBetweenTi = 0.0f;
    }

    public override void OnDead()
    {
        base.OnDead();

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

            // Example: map 3 at wave 10 gives 3 * 257 * 2 = 1542 points, or 308 after the 0.2
            // factor and uint truncation when pIfOverTime is set.
            if (LogicEndless.instance.pIfOverTime)
            {
                addScore = (uint)(0.2f * (mapRatio * 257.0f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1.0f)));
            }
            else
            {
                addScore = (uint)(mapRatio * 257.0f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1.0f));
            }
            LogicEndless.instance.AddScore(addScore);
        }

        GOInfo goDie = LogicGOCache.instance.GetGOInfoIns(50, 3.0f);
        goDie.mTrans.position = pGOInfo.mTrans.position;
        ParticleSystem ps = goDie.mTrans.GetComponent<ParticleSystem>();
        ps.Play(true);

        SoundParam sp = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        sp.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(sp);

        //碎片、crystal掉落
        bool ifDrop = UnityEngine.Random.Range(0.0f, 1.0f) <= 0.7f * (1.0+0.01*LogicGame.instance.pTechnoDropMul);
        if (ifDrop)
        {
            //new default 80 fragment 7 chest 3 crystal 10
            int dropIdx = UnityEngine.Random.Range(1, 101);
            // Split of dropIdx 1 to 100: 80 coin, 7 fragment, 3 nothing, 10 crystal.
            if (dropIdx <= 80)
            {
#region coin
                // Each drop spawns at the boss position facing -z and is registered in mWutiList.
                WutiCoin wuti = new WutiCoin(false);
                wuti.DoInit(19);
                wuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wuti);
#endregion
            }
            else if(80 < dropIdx && dropIdx <= 87)
            {
#region fragment
                WutiFragment wuti = new WutiFragment();
                wuti.DoInit(93);
                wuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wuti);
#endregion
            }
            else if( 87 < dropIdx && dropIdx <= 90)
            {
                if (!LogicSwitch.instance.pShowLuckyChest)
                {
                }
            }
            else if(90 < dropIdx && dropIdx <= 100)
            {
#region crystal
                WutiCrystal wuti =  new WutiCrystal();
                wuti.DoInit(92);
                wuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wuti);
#endregion
            }
        }

        //chest
        if (LogicSwitch.instance.pShowLuckyChest)
        {
            // This roll does not depend on ifDrop, so one death can give both an item and a chest.
            // The chance is 0.1 until the wave chest counter reaches 1 and 0.003 after that, both
            // scaled by pTechnoDropMul.
            float dropChestFactor = 0.0f;
            if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
            {
                dropChestFactor = 0.003f;
            }
            else
            {
                dropChestFactor = 0.1f;
            }

            bool ifDropChest = UnityEngine.Random.Range(0.0f, 1.0f) <= dropChestFactor * (1.0 + 0.01 * LogicGame.instance.pTechnoDropMul);
            if (ifDropChest)
            {
                WutiChest wuti = new WutiChest();
                wuti.DoInit(91);
                wuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wuti);
                // Raising the counter is what switches later kills to the lower chest chance.
                LogicGame.instance.mCurMissionWaveChestCnt++;
            }
        }


        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);

        // Destroyed last, because every drop and the effect above read the boss position.
        DoDestroy();
    }

    public override void DoDestroy()
    {
        // State 2 leaves the move clip at triple speed, so its speed is reset before base
        // teardown.
        mAnimation["move"].speed = 1.0f;
        base.DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        // Passes the current pHP, which the copy's DoInit scales by the ratio again.
        return new EnemyLittleBoss2(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        // The timer advances here for every state, so the branches below do not add deltaTime
        // themselves.
        pSkillStateTimeElapse += deltaTime;

        #region SkillState: coming init
        if (pSkillState == 0 && !LogicGame.instance.pCharacter.pIsDead)
        {
            // Negative speed moves against the pTurnToward facing at 11 units per second, scaled
            // by pMoveSpeedMul.
            pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * -11 * pMoveSpeedMul;
            if (pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0, 1).z)
            {
                pSkillStateTimeElapse = 0.0f;
                pSkillState = 1;

                // Range(0, 7) gives columns 0 to 6, and Range(-1, 6) gives rows -1 to 5.
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(UnityEngine.Random.Range(0, 7), Random.Range(-1, 6));
                changeStateTime = UnityEngine.Random.Range(0.0f, 5.0f);
            }
        }
        #endregion

        #region SkillState: 一般状态
        else if (pSkillState == 1 && !LogicGame.instance.pCharacter.pIsDead)
        {
            // Roams at 16 units per second. Within 0.3 units of the target a new cell is rolled
            // over columns and rows 0 to 6.
            float dis = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);
            if (dis > 0.3f)
            {
                pGOInfo.mTrans.position +=
                    (mNextMovePos - pGOInfo.mTrans.position).normalized * deltaTime * 16 * pMoveSpeedMul;
                // Forward points away from the target, the same convention as state 0, which moves
                // along -forward.
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - mNextMovePos).normalized;
            }
            else
            {
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(UnityEngine.Random.Range(0, 7), UnityEngine.Random.Range(0, 7));
            }

            //SkillState: warning, 切换状态
            if (pIsLowHP)
            {
                // This is the only check of pIsLowHP. The switch triples the clip speed and plays
                // the warning once, because state 2 never returns here.
                mAnimation["move"].speed = 3.0f;
                pSkillStateTimeElapse = 0.0f;
                pSkillState = 2;

                SoundParam sp = new SoundParam(new SoundContent("Monster/BossWarning", ESoundType.Game));
                sp.pAutoDestroy = true;
                AudioSystem.instance.pSound.PlaySound(sp);
            }
        }
        #endregion


#region SkillStage: warning state
        else if (pSkillState == 2 && !LogicGame.instance.pCharacter.pIsDead)
        {
            // Chases at 12 units per second. It retargets only after reaching the current target,
            // so it homes on where the player was, not where the player is.
            float dis = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);
            if (dis > 0.3f)
            {
                pGOInfo.mTrans.position +=
                    (mNextMovePos - pGOInfo.mTrans.position).normalized * deltaTime * 12 * pMoveSpeedMul;
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - mNextMovePos).normalized;
            }
            else if (pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0, 6).z)
            {
                // If the boss reached its target at or under row 6's z and the player is also
                // there, a cell on rows 2 or 3 is rolled. Otherwise it heads for the player, and
                // above row 6's z it always does.
                if (LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0, 6).z)
                {
                    mNextMovePos = LogicGame.instance.GetPostionByScreenXY(UnityEngine.Random.Range(0, 7), UnityEngine.Random.Range(2, 4));
                }
                else
                {
                    mNextMovePos = LogicGame.instance.pCharacter.pGOInfo.mTrans.position;
                }
            }
            else
            {
                mNextMovePos = LogicGame.instance.pCharacter.pGOInfo.mTrans.position;
            }
        }
#endregion

        // initPos is raised every frame the player is dead, while the state branches above do
        // nothing.
        if (LogicGame.instance.pCharacter.pIsDead)
        {
            initPos = true;
        }

        if (initPos && !LogicGame.instance.pCharacter.pIsDead)
        {
            // Runs only on the first frame of revival, because initPos is cleared straight after.
            mNextMovePos = LogicGame.instance.GetPostionByScreenXY(UnityEngine.Random.Range(0, 7), Random.Range(1, 4));
            initPos = false;
        }

        // Passing 15 units under pBottomPos.z marks the boss dead and destroys it directly, so
        // OnDead's score, drops and effects do not happen.
        if(pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 15.0f)
        {
            pIsDead = true;
            DoDestroy();
        }
    }

    public override void OnLowHP()
    {
        base.OnLowHP();
        // Only shows the tip. The chase begins when state 1 sees pIsLowHP on its next update.
        LogicGame.instance.pBattlePage.ShowBossAngryTxtTip();
    }
}
