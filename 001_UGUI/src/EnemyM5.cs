/*
 * Drives one enemy that advances at 15 units per second, stops, turns to track the character and
 * repeatedly fires a full ring of bullets plus one aimed bullet. DoInit picks a cached model by
 * pLv and places it. DoUpdate runs the inherited pSkillState from advancing to pausing to firing,
 * and pBltGenTi times each volley. OnDead awards score, plays effects, rolls drops and destroys
 * it. Once in state 2 it stays there.
 */
using TorlaBex;
using UnityEngine;

//  神圣风暴
public class EnemyM5 : EnemyBase
{
    /// <summary>
    /// Cache id for the ring bullets, set in DoInit; the aimed bullet uses id 104 instead.
    /// </summary>
    int mBltGOId = 0;

    #region 生命周期函数

    // Use this for initialization
    public EnemyM5(int lv,
        int beginPosX,
        int beginPosY,
        float turnToward,
        float hp,
        float modelScale = 1,
        float moveSpeedMul = 1,
        float bltTiMul = 1,
        bool ifBoss = false)
    {
        // Stores the spawn parameters only; loading and HP scaling happen in DoInit.
        pLMB = 2;
        pId = 311;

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
    /// The model id follows pLv: levels 1 and 2 each have their own, and any other level uses the
    /// third. An existing pGOInfo is reused.
    /// </summary>
    public override void DoInit()
    {
        base.DoInit();
        int monsterGOId = 74;
        if (pLv == 1)
        {
            monsterGOId = 74;
        }
        else if (pLv == 2)
        {
            monsterGOId = 75;
        }
        else
        {
            monsterGOId = 76;
        }

        mBltGOId = 144;

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(monsterGOId);
        }

        LoadRenderers();
        
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(pBeginPosX, pBeginPosY);
        pGOInfo.mTrans.rotation = Quaternion.Euler(0, pTurnToward, 0);
        // HP is scaled once and pMaxHP stores the scaled value, e.g. 200 at ratio 0.5 gives 100.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        // Collision size is 1.5 times pModelScale, e.g. 3 at scale 2.
        pCollisionSize = 1.5f * pModelScale;

        pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
    }

    /// <summary>
    /// The death side effects end in DoDestroy, which stays last because the effect and drop spawns
    /// read pGOInfo's position.
    /// </summary>
    public override void OnDead()
    {
        base.OnDead();

        // 加分
        LogicGame.instance.AddScore(1);
        // Endless score is 521 * map multiplier * (1 + 0.1 * wave), times 0.2 when over time, then
        // truncated. Map 1, wave 10 gives 1042, or 208 over time.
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

        // The roll chance is 0.7 * (1 + pTechnoDropMul / 100), e.g. 70% at 0. A 1 to 100 roll then
        // picks a coin (1 to 80), a fragment (81 to 87) or a crystal (91 to 100).
        if (getDrop)
        {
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

        // The chest chance is 10% for the first chest in a wave and 0.3% after, both scaled by
        // pTechnoDropMul. Each chest increments the wave count.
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
    /// Returns an uninitialized copy; its DoInit will apply pEnemyHPRatio to the pHP handed over.
    /// </summary>
    public override EnemyBase CopySelf ()
    {
        return new EnemyM5 (pLv,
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
            // Moves against its facing at 15 units per second times pMoveSpeedMul until its z
            // reaches the z of screen cell (0, 2).
            pSkillStateTimeElapse += deltaTime;
            //小怪正常往下走
            pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime *
                                       (-15) * pMoveSpeedMul;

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
                // Faces away from the character, so -forward, which the aimed bullet uses, points
                // at it. While the character is dead, the last facing is kept.
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position -
                                          LogicGame.instance.pCharacter.pGOInfo.mTrans
                                              .position).normalized;
            }

            // The timer runs only in state 2, which this enemy does not leave in this code.
            pBltGenTi -= deltaTime;


            if (pBltGenTi < 0)
            {
                // 海星子弹
                float startAngle = Random.Range(-30f, 30f);
                // Fifteen bullets 24 degrees apart cover a full 360-degree ring. The shared random
                // start within 30 degrees of world back shifts the whole ring on each volley.
                for (int i = 0; i < 15; i++)
                {
                    WutiM2Blt wuti = new WutiM2Blt();
                    wuti.DoInit(mBltGOId);
                    wuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    wuti.pGOInfo.mTrans.forward = Vector3.back;
                    // Rotate yaws each bullet away from world back by its ring angle, e.g. a start
                    // of 10 gives 10, 34, 58 and so on up to 346 degrees.
                    wuti.pGOInfo.mTrans.Rotate(0, (startAngle + i * 24f), 0);

                    LogicGame.instance.mWutiList.Add(wuti);
                }

                // 锥形弹
                WutiEnemyTMBlt wuti2 = new WutiEnemyTMBlt();
                // One aimed bullet flies along -forward, which points toward the character while
                // it is alive.
                wuti2.DoInit(104);
                wuti2.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wuti2.pGOInfo.mTrans.forward = -1 * pGOInfo.mTrans.forward;
                LogicGame.instance.mWutiList.Add(wuti2);

                // The next volley comes in 0.7*3*pBltTiMul seconds with up to 10% jitter, which is
                // 1.89 to 2.31 s at multiplier 1.
                pBltGenTi = 0.7f * 3 * pBltTiMul *
                            Random.Range(0.9f, 1.1f);
            }
        }

        //当小兵出了屏幕
        {
            // Beyond 10 units below the bottom edge it is marked dead, and DoDestroy is called
            // directly rather than OnDead.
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
