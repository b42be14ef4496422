/*
 * Spawns an enemy just off the left or right screen edge on one of two rows, then drifts it
 * sideways across the screen. It alternates a 2.6 s pause with a 1.2 s dash along z, and fires a
 * level-dependent bullet on a timer. DoInit makes two random choices and stores them in ifRight
 * and ifUp, and DoUpdate reads both every frame, so DoInit must run before the first update.
 * OnDead awards normal and endless-mode score, plays an effect and a sound, rolls pickups and a
 * chest, shakes the camera and destroys the object.
 */
using UnityEngine;

public class EnemyM9 : EnemyBase
{
    #region 私有数据

    /// <summary>
    /// 0 means the enemy spawns at screen column -1 and travels right; 1 means it spawns at column
    /// 7 and travels left.
    /// </summary>
    int ifRight;
    /// <summary>
    /// 0 means it spawns on screen row 4 and dashes along +z; 1 means it spawns on row 2 and dashes
    /// along -z.
    /// </summary>
    int ifUp;

    #endregion

    #region 构造方法

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="hp">HP.</param>
    public EnemyM9(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1f, float moveSpeedMul = 1f, float bltTiMul = 1f, bool ifBoss = false)
    {
        // The constructor only stores its arguments, and no scene object exists yet. hp is raw
        // here and is scaled by the global ratio later, in DoInit.
        pLMB = 2;
        pId = 318;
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
    
    #endregion

    #region 上下文数据
    
    #endregion

    #region 对外接口

    public override void DoInit()
    {
        // 基类初始化
        base.DoInit();

        // The level selects the cached prefab id: level 1 gives 106, level 2 gives 107, and any
        // other level, including 0 or 4, gives 108.
        int lvGoId = 106;

        if (pLv == 1)
        {
            lvGoId = 106;
        }
        else if (pLv == 2)
        {
            lvGoId = 107;
        }
        else
        {
            lvGoId = 108;
        }

        // An object that was already assigned is kept, so the cache is only asked when none
        // exists.
        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(lvGoId);
        }

        LoadRenderers();

        // Integer Random.Range excludes its upper bound, so each flag is 0 or 1 with even odds,
        // giving four possible spawn points.
        ifRight = Random.Range(0, 2);
        ifUp = Random.Range(0, 2);

        if (ifRight == 0)
        {
            if (ifUp == 0)
            {
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1, 4);
            }
            else
            {
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1, 2);
            }
        }
        else
        {
            if (ifUp == 0)
            {
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7, 4);
            }
            else
            {
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7, 2);
            }
        }

        pGOInfo.mTrans.forward = Vector3.forward;

        // HP is scaled once here and pMaxHP is taken after scaling, so later HP ratios compare
        // against the scaled value; for example, hp 100 with ratio 1.5 gives 150 for both.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;

        // The collision size follows the model scale; scale 1.5 gives 2.4.
        pCollisionSize = 1.6f * pModelScale;

        // 设置GO体型
        pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
    }

    /// <summary>
    /// 死亡调用
    /// </summary>
    public override void OnDead()
    {
        base.OnDead();

        LogicGame.instance.AddScore(1);

        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint score = 0;

            float scoreMul = 1f;

            // Map ids other than 1, 2 or 3 keep the multiplier at 1.
            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                scoreMul = 1f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                scoreMul = 2f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                scoreMul = 3f;
            }
            if (LogicEndless.instance.pIfOverTime)
            {
                // Worked example for map 2, wave 5: 2 × 521 × 1.5 = 1563. With overtime the result
                // is 0.2 × 1563 = 312.6, which the uint cast truncates to 312.
                score = (uint)(0.2f * (scoreMul * 521 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            else
            {
                score = (uint)(scoreMul * 521 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
            }

            LogicEndless.instance.AddScore(score);
        }

        // 死亡特效
        GOInfo dieEffects = LogicGOCache.instance.GetGOInfoIns(50, 3f);
        dieEffects.mTrans.position = pGOInfo.mTrans.position;
        var dieEffectsPS = dieEffects.mTrans.GetComponent<ParticleSystem>();
        dieEffectsPS.Play(true);

        // 死亡声音
        SoundParam sp = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        sp.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(sp);

        // 掉落货币
        bool ifGenWuti = UnityEngine.Random.Range(0f, 1f) <= 0.7f *(1+ 0.01 * LogicGame.instance.pTechnoDropMul);
        
        // The drop chance is 0.7 × (1 + 0.01 × pTechnoDropMul): a value of 20 gives 0.84, and any
        // value of about 43 or more makes a drop certain.
        if (ifGenWuti)
        {
            // 掉落货币
            int ran = UnityEngine.Random.Range(1, 101);

            // 货币
            if (ran <= 80)
            {
                // ran is 1 to 100 inclusive: 1 to 80 gives a coin (80%), 81 to 87 gives a fragment
                // (7%), and 91 to 100 gives a crystal (10%).
                WutiCoin coin = new WutiCoin(false);
                coin.DoInit(19);
                coin.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                coin.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(coin);
            }
                // 碎片
            else if (80 < ran && ran <= 87)
            {
                WutiFragment fragment = new WutiFragment();
                fragment.DoInit(93);
                fragment.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                fragment.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(fragment);
            }
                // 宝箱
            else if (87 < ran && ran <= 90 && LogicSwitch.instance.pShowLuckyChest)
            {
               
            }
                // 晶体
            else if (90 < ran && ran <= 100)
            {
                WutiCrystal crystal = new WutiCrystal();
                crystal.DoInit(92);
                crystal.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                crystal.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(crystal);
            }
        }

        // The chest roll is independent of the pickup roll above, so one kill can yield both.
        if (LogicSwitch.instance.pShowLuckyChest)
        {
            // 掉落宝箱
            float ratioSilverBox = 0f;

            // Until a chest has dropped in the current wave count the chance is 10%; after that it
            // falls to 0.3%. pTechnoDropMul 20 turns these into 12% and 0.36%.
            if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
            {
                ratioSilverBox = 0.003f;
            }
            else
            {
                ratioSilverBox = 0.1f;
            }

            bool ifGenWutibox = Random.Range(0f, 1f) <= ratioSilverBox * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);

            if (ifGenWutibox)
            {
                WutiChest chest = new WutiChest();
                chest.DoInit(91);
                chest.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                chest.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(chest);

                // Raising the counter makes every later kill use the low chest chance until the
                // counter is reset elsewhere.
                LogicGame.instance.mCurMissionWaveChestCnt += 1;
            }
        }

        // 镜头震动
        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);
        // 移除
        DoDestroy();
    }
    
    /// <summary>
    /// 拷贝自己
    /// </summary>
    /// <returns>拷贝的实例</returns>
    public override EnemyBase CopySelf()
    {
        // The copy is built from the current field values and still needs its own DoInit to get a
        // scene object.
        return new EnemyM9(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }
    
    /// <summary>
    /// 逻辑更新
    /// </summary>
    /// <param name='deltaTime'>
    /// 间隔时间.
    /// </param>
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // The sideways drift is 2.5 units/s scaled by pMoveSpeedMul, and its direction comes from
        // the spawn side chosen in DoInit.
        if (ifRight == 0)
        {
            pGOInfo.mTrans.position += Vector3.right * deltaTime * 2.5f * pMoveSpeedMul;
        }
        else
        {
            pGOInfo.mTrans.position += Vector3.left * deltaTime * 2.5f * pMoveSpeedMul;
        }

        // State 0 waits 2.6 s, then state 1 moves 10 units/s along z for 1.2 s (about 12 units),
        // then the cycle returns to state 0.
        if (pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;

            if (pSkillStateTimeElapse > 2.6f)
            {
                pSkillStateTimeElapse = 0f;
                pSkillState = 1;
            }
        }
        else if (pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;

            if (ifUp == 0)
            {
                pGOInfo.mTrans.position += Vector3.forward * deltaTime * 10f;
            }
            else
            {
                pGOInfo.mTrans.position += Vector3.back * deltaTime * 10f;
            }

            if (pSkillStateTimeElapse > 1.2f)
            {
                pSkillStateTimeElapse = 0f;
                pSkillState = 0;
            }
        }

        // 子弹射击递减
        pBltGenTi -= deltaTime;

        // 射击
        if (pBltGenTi < 0)
        {
            // pBltGenTi counts down each frame; a bullet fires once it goes negative, and the
            // timer is then reset.
            WutiM2Blt blt = new WutiM2Blt();

            // Bullet speed rises with level: 11, 14 or 17.
            if (pLv == 1)
            {
                blt.DoInit(100);
                blt.pSpeed = 11;
            }
            else if (pLv == 2)
            {
                blt.DoInit(101);
                blt.pSpeed = 14;
            }
            else if (pLv == 3)
            {
                blt.DoInit(103);
                blt.pSpeed = 17;
            }

            blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
            // The bullet faces opposite the enemy's forward, which DoInit set to +z, so it travels
            // toward -z.
            blt.pGOInfo.mTrans.forward = -1f * pGOInfo.mTrans.forward;
            LogicGame.instance.mWutiList.Add(blt);

            // The reset interval is 2.4 s × pBltTiMul; for example, a multiplier of 0.5 fires
            // every 1.2 s.
            pBltGenTi = 2.4f * pBltTiMul;
        }

        // 判断死亡
        bool ifOutOfPath = (pBeginPosX < 0 || pBeginPosX > 6) && pLiveTime >= 9f;

        // The enemy is removed when it falls 10 units below the bottom edge, or when it was
        // configured with a begin column outside 0 to 6 and has lived 9 s. This path skips OnDead,
        // so no score or drops are given.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10f || ifOutOfPath)
        {
            pIsDead = true;
            DoDestroy();
        }
    }

    #endregion
}
