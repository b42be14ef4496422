/*
 * Spawns an enemy below the screen at column 1 or 5, chosen by behavior, and flies it at 16
 * units/s toward the player. While the player lives and is more than 3 units behind it in z, the
 * enemy re-aims each frame. After that it keeps its last heading and passes by. OnDead grants
 * score, plays an effect and a sound, rolls pickups and a chest and destroys the object, without a
 * camera shake; falling out of the bottom removes it silently.
 */
using UnityEngine;

public class EnemyPinenut : EnemyBase
{
    #region 构造方法

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="hp">HP.</param>
    public EnemyPinenut(int behavior, float hp, float modelScale = 1f, float moveSpeedMul = 1f)
    {
        // Only the behavior, HP, scale and speed multiplier are stored; DoInit does the scene
        // work.
        pLMB = 2;
        pId = 9;
        pBehavior = behavior;
        pHP = hp;
        pModelScale = modelScale;
        pMoveSpeedMul = moveSpeedMul;
    }

    #endregion

    #region 上下文数据

  

    #endregion

    #region 对外接口

    public override void DoInit()
    {
        // 基类初始化
        base.DoInit();

        int ranId = Random.Range(1, 100);
        int goId = 15;

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }

        LoadRenderers();

        // Behavior 0 spawns at screen column 1; any other value spawns at column 5.
        if (pBehavior == 0)
        {
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(1, -1);
        }
        else
        {
            
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(5, -1);
        }

        pGOInfo.mTrans.forward = Vector3.forward;

        // HP is scaled by the global ratio before pMaxHP is recorded, so both hold the scaled
        // value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        // The collision size follows the model scale; scale 2 gives 1.6.
        pCollisionSize = 0.8f * pModelScale;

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
                // Worked example for map 3, wave 10: 3 × 257 × 2 = 1542 normally, and 0.2 × 1542 =
                // 308.4 with overtime, which is truncated to 308.
                score = (uint)(0.2f * (scoreMul * 257 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            else
            {
                score = (uint)(scoreMul * 257 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
            }

            LogicEndless.instance.AddScore(score);
        }

        // 死亡特效
        GOInfo dieEffects = LogicGOCache.instance.GetGOInfoIns(5, 3f);
        dieEffects.mTrans.position = pGOInfo.mTrans.position;
        var dieEffectsPS = dieEffects.mTrans.GetComponent<ParticleSystem>();
        dieEffectsPS.Play(true);

        // 死亡声音
        SoundParam sp = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        sp.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(sp);

        // 掉落货币
        bool ifGenWuti = UnityEngine.Random.Range(0f, 1f) <= 0.7f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);

        // The drop chance is 0.7 × (1 + 0.01 × pTechnoDropMul); for example, 10 gives 0.77.
        if (ifGenWuti)
        {
            // 掉落货币
            int ran = UnityEngine.Random.Range(1, 101);

            // 货币
            if (ran <= 80)
            {
                // A roll of 1 to 80 gives a coin, 81 to 87 gives a fragment, and 91 to 100 gives a
                // crystal.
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

        if (LogicSwitch.instance.pShowLuckyChest)
        {
            // 掉落宝箱
            float ratioSilverBox = 0f;

            // The chest chance is 10% until a chest has been counted, then 0.3%; each chest that
            // drops increments the shared counter.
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

                LogicGame.instance.mCurMissionWaveChestCnt += 1;
            }
        }

        // 移除
        DoDestroy();
    }

    /// <summary>
    /// 拷贝自己
    /// </summary>
    /// <returns>拷贝的实例</returns>
    public override EnemyBase CopySelf()
    {
        // This builds a fresh enemy from the current fields, and the copy still needs DoInit.
        return new EnemyPinenut(pBehavior, pHP, pModelScale, pMoveSpeedMul);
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

        // Steering stops once the player is dead, and the enemy then continues on its last
        // heading.
        if (!LogicGame.instance.pCharacter.pIsDead)
        {
            // The enemy only re-aims while it is more than 3 units ahead of the player in z. For
            // example, an enemy at z 20 with the player at z 10 aims; at z 12 it stops turning and
            // flies straight past.
            if (pGOInfo.mTrans.position.z - LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z > 3f)
            {
                // Forward points away from the player; the negative speed below turns this into
                // motion toward the player.
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
            }
        }

        // The enemy moves at 16 units/s × pMoveSpeedMul along -forward.
        pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * -16f * pMoveSpeedMul;

        // Leaving 10 units below the bottom edge marks the enemy dead and removes it without
        // OnDead, so no score or drops are given.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10f)
        {
            pIsDead = true;
            DoDestroy();
        }
    }

    #endregion
}
