/*
 * Drives one enemy that flies in, pauses, turns toward the character and fires single bullets at
 * it, then moves to a random screen cell and aims again. DoInit picks a cached model by pLv,
 * places it at a screen cell and scales HP once. DoUpdate runs a state machine on the inherited
 * pSkillState and pSkillStateTimeElapse, and pBltGenTi counts down to the next shot. OnDead awards
 * score, plays effects, rolls drops and calls DoDestroy. DoInit must run before the first
 * DoUpdate, since both read pGOInfo.
 */
using TorlaBex;
using UnityEngine;

// UFO
public class EnemyM3 : EnemyBase
{
    /// <summary>
    /// Cache id for this enemy's bullet. It is set in DoInit and passed to each WutiEnemyTMBlt
    /// fired in state 2.
    /// </summary>
    int mBltGOId = 0;

    /// <summary>
    /// World-space target chosen on entering state 3; state 3 flies toward it until within 0.3
    /// units.
    /// </summary>
    Vector3 mNextMovePos;

    #region 生命周期函数

    // Use this for initialization
    public EnemyM3(int lv,
        int beginPosX,
        int beginPosY,
        float turnToward,
        float hp,
        float modelScale = 1,
        float moveSpeedMul = 1,
        float bltTiMul = 1,
        bool ifBoss = false)
    {
        // Only stores the spawn parameters; no model is fetched and no HP scaling happens until
        // DoInit.
        pLMB = 2;
        pId = 309;

        pLv = lv;
        pBeginPosX = beginPosX;
        pBeginPosY = beginPosY;
        pTurnToward = turnToward;
        pHP = hp;
        pModelScale = modelScale;
        pMoveSpeedMul = moveSpeedMul;
        pBltTiMul = bltTiMul;
        pIfBoss = ifBoss;
    }

    /// <summary>
    /// Maps pLv to a model cache id: levels 1 and 2 each have their own, and any other level shares
    /// the third. It keeps a pGOInfo that was already assigned, then places, turns and sizes it.
    /// </summary>
    public override void DoInit()
    {
        base.DoInit();
        int monsterGOId = 77;
        if (pLv == 1)
        {
            monsterGOId = 77;
        }
        else if (pLv == 2)
        {
            monsterGOId = 78;
        }
        else
        {
            monsterGOId = 79;
        }

        mBltGOId = 104;

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(monsterGOId);
        }

        LoadRenderers();
                
        // GetPostionByScreenXY turns the screen cell into a world position; the rotation is a yaw
        // of pTurnToward degrees.
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(pBeginPosX, pBeginPosY);
        pGOInfo.mTrans.rotation = Quaternion.Euler(0, pTurnToward, 0);
        // HP is scaled here, not in the constructor, and pMaxHP takes the scaled value, e.g. hp
        // 100 with ratio 1.5 gives 150 for both. A second DoInit call would scale it again.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        // Collision size and visual scale both follow pModelScale, and the model is drawn 1.3
        // times larger than the scale alone.
        pCollisionSize = 1.8f * pModelScale;

        pGOInfo.mTrans.localScale = Vector3.one * 1.3f * pModelScale;
    }

    /// <summary>
    /// Runs the death side effects in order and ends with DoDestroy, which stays last because every
    /// spawn below reads pGOInfo's position.
    /// </summary>
    public override void OnDead()
    {
        base.OnDead();

        // 加分
        LogicGame.instance.AddScore(1);
        // Endless score is 521 times the map multiplier times (1 + 0.1 per wave), cut to 20% when
        // pIfOverTime is set and truncated by the uint cast. Map 2, wave 5 gives 2*521*1.5 = 1563,
        // or 312 over time. Map ids other than 1 to 3 keep multiplier 1.
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint addScore = 0;
            float mapMul = 1;
            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                mapMul = 1;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                mapMul = 2;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                mapMul = 3;
            }


            if (LogicEndless.instance.pIfOverTime)
            {
                addScore = (uint)(0.2f * (mapMul * 521 *
                                  (1 + LogicEndless.instance.pCurMonsterWave * 0.1f)));
            }
            else
            {
                addScore = (uint)(mapMul * 521 * (1 + LogicEndless.instance.pCurMonsterWave * 0.1f));
            }

            LogicEndless.instance.AddScore(addScore);
        }

        // 死亡特效
        GOInfo dyingGOInfo = LogicGOCache.instance.GetGOInfoIns(50, 3);
        dyingGOInfo.mTrans.position = pGOInfo.mTrans.position;
        ParticleSystem dyingEF = dyingGOInfo.mTrans.GetComponent<ParticleSystem>();
        dyingEF.Play(true);

        // 死亡声音
        SoundParam soundParam = new SoundParam(
            new SoundContent("Monster/die", ESoundType.Game));
        soundParam.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(soundParam);

        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);

        // 概率掉落金币,碎片,水晶
        bool getDrop = Random.Range(0f, 1f) <=
                       0.70f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);

        // The drop chance is 70% raised by pTechnoDropMul percent of itself, e.g. 10 gives 0.77.
        // At 43 or more it reaches 1, so every kill drops.
        if (getDrop)
        {
            // Integer Random.Range excludes the top, so this rolls 1 to 100. A roll of 1 to 80
            // gives a coin, 81 to 87 a fragment, and 91 to 100 a crystal.
            int getDropRandomNum = Random.Range(1, 101);

            if (getDropRandomNum <= 80)
            {
                // 金币
                WutiCoin wuti = new WutiCoin(false);
                wuti.DoInit(19);
                wuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wuti);
            }
            else if (80 < getDropRandomNum && getDropRandomNum <= 87)
            {
                //碎片
                WutiFragment wuti = new WutiFragment();
                wuti.DoInit(93);
                wuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wuti);
            }
            else if (90 < getDropRandomNum && getDropRandomNum <= 100)
            {
                // 水晶
                WutiCrystal wuti = new WutiCrystal();
                wuti.DoInit(92);
                wuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wuti);
            }
        }

        // The chest chance is 10% until a chest has dropped in the current mission wave, then
        // 0.3%, each scaled by pTechnoDropMul the same way. The counter is bumped on each chest,
        // so later kills in that wave use the low rate.
        if (LogicSwitch.instance.pShowLuckyChest)
        {
            float dropChance = 0;
            if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
            {
                dropChance = 0.003f;
            }
            else
            {
                dropChance = 0.1f;
            }

            bool getChest = Random.Range(0f, 1f) <=
                            dropChance * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
            if (getChest)
            {
                WutiChest wuti = new WutiChest();
                wuti.DoInit(91);
                wuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wuti);

                LogicGame.instance.mCurMissionWaveChestCnt++;
            }
        }

        DoDestroy();
    }

    /// <summary>
    /// Builds a new, uninitialized EnemyM3 from the same parameters. After DoInit it passes a pHP
    /// that already includes pEnemyHPRatio, and the copy's own DoInit multiplies it again.
    /// </summary>
    public override EnemyBase CopySelf()
    {
        return new EnemyM3(pLv,
            pBeginPosX,
            pBeginPosY,
            pTurnToward,
            pHP,
            pModelScale,
            pMoveSpeedMul,
            pBltTiMul,
            pIfBoss);
    }

    // Update is called once per frame
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        //技能状态=0, 正常往下走
        if (pSkillState == 0)
        {
            // Moves against its facing at 10 units per second times pMoveSpeedMul until its z
            // reaches the z of screen cell (0, 2).
            pSkillStateTimeElapse += deltaTime;
            //小怪正常往下走
            pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime *
                                       (-10) * pMoveSpeedMul;

            //技能状态切换
            if ((pGOInfo.mTrans.position.z <=
                 LogicGame.instance.GetPostionByScreenXY(0, 2).z))
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
            }
        }
        //技能状态=1, 静止0.4秒
        else if (pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;

            //技能状态终止
            if (pSkillStateTimeElapse > 0.4f)
            {
                pSkillStateTimeElapse = 0;

                pSkillState = 2;
            }
        }
        //技能状态=2, 静止发动技能
        else if (pSkillState == 2)
        {
            pSkillStateTimeElapse += deltaTime;

            //朝向角色
            if (LogicGame.instance.pCharacter.pIsDead == false)
            {
                // Forward is set to point away from the character, so the bullet fired along
                // -forward heads toward it. While the character is dead, the last facing is kept.
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position -
                                          LogicGame.instance.pCharacter.pGOInfo.mTrans
                                              .position).normalized;
            }

            // The shot timer only counts down in this state, so it pauses while the enemy moves in
            // state 3.
            pBltGenTi -= deltaTime;

            // After 2.5 seconds here it switches to state 3. The shot check below still runs in
            // this same frame.
            if (pSkillStateTimeElapse > 2.5f)
            {
                pSkillStateTimeElapse = 0;

                // Integer Random.Range excludes the max, so the target cell has x from 1 to 5 and
                // y of 1 or 2.
                pSkillState = 3;

                //设置随机下一个移动点
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(
                    Random.Range(1, 6),
                    Random.Range(1, 3));
            }

            if (pBltGenTi < 0)
            {
                //发射锥形弹
                {
                    WutiEnemyTMBlt wuti = new WutiEnemyTMBlt();
                    wuti.DoInit(mBltGOId);
                    wuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    wuti.pGOInfo.mTrans.forward = -1 * pGOInfo.mTrans.forward;
                    LogicGame.instance.mWutiList.Add(wuti);
                }

                // The next shot comes in 0.85*2*pBltTiMul seconds with up to 10% jitter, which is
                // 1.53 to 1.87 s at multiplier 1.
                pBltGenTi = 0.85f * 2 * pBltTiMul *
                            Random.Range(0.9f, 1.1f);
            }
        }
        //技能状态=3, 往下一个选择移动小区域
        else if (pSkillState == 3)
        {
            pSkillStateTimeElapse += deltaTime;

            //当还没达到目标点
            float distance = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);

            // Steps toward the target at 7 units per second. Once within 0.3 it returns to state 2
            // to aim and fire again, so states 2 and 3 alternate until it is destroyed.
            if (distance > 0.3f)
            {
                pGOInfo.mTrans.position += (mNextMovePos -
                                            pGOInfo.mTrans.position).normalized *
                                           deltaTime * 7;
            }
            else
            {
                pSkillStateTimeElapse = 0;

                //技能状态切换
                pSkillState = 2;
            }
        }

        //当小兵出了屏幕
        {
            // Past 10 units below the bottom edge it is marked dead, and this path calls DoDestroy
            // directly rather than OnDead, so no score or drops are given.
            if (pGOInfo.mTrans.position.z <
                LogicGame.instance.pBottomPos.z - 10)
            {
                //把自己删掉
                pIsDead = true;

                DoDestroy();
            }
        }
    }

    #endregion
}
