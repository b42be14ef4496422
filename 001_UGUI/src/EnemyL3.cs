/*
 * Runs one enemy from spawn to removal. DoInit picks a model by level, places the enemy off screen
 * by behavior and a coin flip, and sets its entry speeds. DoUpdate then drives pSkillState: the
 * enemy moves in during state 0, and in state 1 it turns toward the player and fires a spread pair
 * whenever pBltGenTi runs out. OnDead awards score, plays effects, rolls drops into LogicGame's
 * mWutiList and calls DoDestroy. An enemy that leaves past the bottom is destroyed without any of
 * those rewards.
 */
using UnityEngine;
using UI;

/// <summary>
/// Enemy type 3 enters from a screen edge, drifts in for a fixed time, then stops and fires aimed
/// pairs of bullets at the player until it dies.
/// </summary>
public class EnemyL3 : EnemyBase
{
    /// <summary>
    /// Only stores its arguments; the model, spawn point and HP scaling are applied later in
    /// DoInit, and bltGenMul scales the gap between volleys.
    /// </summary>
    public EnemyL3(int lv, int behavior, float hp, float bltGenMul = 1f)
    {
        pLMB = 2;
        pId = 3;
        pLv = lv;
        pBehavior = behavior;
        pHP = hp;
        pBltTiMul = bltGenMul;
    }

    float mVSpeed;
    float mHSpeed;

    /// <summary>
    /// Order matters: base setup first, then pGOInfo, then LoadRenderers and placement on the
    /// transform. r1 is 0 to 99, so each spawn side has a 50 percent chance.
    /// </summary>
    public override void DoInit()
    {
        base.DoInit();
        int r1 = Random.Range(0, 100);

        int goId = 18;
        if (pLv == 1)
        {
            goId = 18;
        }
        else if (pLv == 2)
        {
            goId = 31;
        }
        else
        {
            goId = 32;
        }

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId, -1, null);
        }
        LoadRenderers();

        // Behavior 0 enters from screen column 0 or 6 on row -1, and every other behavior from
        // column -1 or 7 on row 0. The sign of mHSpeed is flipped between the two sides, and
        // mHSpeed multiplies Vector3.left, so -5 moves toward +x.
        if (pBehavior == 0)
        {
            if (r1 < 50)
            {
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(0, -1);
                mHSpeed = -5f;
                mVSpeed = 11f;
            }
            else
            {
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(6, -1);
                mHSpeed = 5f;
                mVSpeed = 11f;
            }
        }
        else
        {
            if (r1 >= 50)
            {
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1, 0);
                mHSpeed = -7.5f;
                mVSpeed = 8f;
            }
            else
            {
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7, 0);
                mHSpeed = 7.5f;
                mVSpeed = 8f;
            }
        }

        pGOInfo.mTrans.forward = Vector3.forward;

        // HP is scaled by the global ratio before pMaxHP is copied, so both hold the scaled value;
        // hp 100 with ratio 1.5 gives 150.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 1.3f;
    }

    /// <summary>
    /// Awards score and spawns effects and drops at the enemy's position, then calls DoDestroy
    /// last, after every spawn has read pGOInfo's transform.
    /// </summary>
    public override void OnDead()
    {
        base.OnDead();
        LogicGame.instance.AddScore(1);
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint endLessAddScore = 0;
            float bonusParam = 1;
            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                bonusParam = 1f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                bonusParam = 2f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                bonusParam = 3f;
            }
            // Map ids 1 to 3 set bonusParam to 1 to 3, and any other id keeps 1. Score is
            // bonusParam * 257 * (1 + wave/10), truncated by the uint cast; map 2 at wave 5 gives
            // 2*257*1.5 = 771, and overtime keeps 20 percent of that, 154.
            if (LogicEndless.instance.pIfOverTime)
            {
                endLessAddScore = (uint)(0.2f * (bonusParam * 257 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            else
            {
                endLessAddScore = (uint)(bonusParam * 257 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
            }
            LogicEndless.instance.AddScore(endLessAddScore);
        }

        GOInfo tFX = LogicGOCache.instance.GetGOInfoIns(5, 3);
        tFX.mTrans.position = pGOInfo.mTrans.position;
        ParticleSystem tParticleSystem = tFX.mTrans.GetComponent<ParticleSystem>();
        tParticleSystem.Play();
        SoundParam sp = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        sp.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(sp);

        // Drop chance is 0.7 raised by pTechnoDropMul percent; pTechnoDropMul 20 gives 0.7*1.2 =
        // 0.84, and from about 43 upward the roll always passes.
        bool ifGen = Random.Range(0.0f, 1.0f) <= (0.7f * (1.0 + 0.01 * LogicGame.instance.pTechnoDropMul));
        if (ifGen)//掉钱
        {
            // dropIdx runs from 1 to 100: 1-80 spawns a WutiCoin, 81-87 a WutiFragment and 91-100
            // a WutiCrystal, while 88-90 match no branch.
            int dropIdx = Random.Range(1, 101);
            if (dropIdx <= 80)//掉吴缇币
            {
                WutiCoin tWutiCoin = new WutiCoin();
                tWutiCoin.DoInit(19);//金币

                tWutiCoin.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                tWutiCoin.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(tWutiCoin);
            }
            else if (80 < dropIdx && dropIdx <= 87)//掉小晶石
            {
                WutiFragment tWutiFragment = new WutiFragment();
                tWutiFragment.DoInit(93);

                tWutiFragment.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                tWutiFragment.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(tWutiFragment);
            }
            else if (90 < dropIdx && dropIdx <= 100)//掉晶石
            {
                WutiCrystal tWutiCrystal = new WutiCrystal();
                tWutiCrystal.DoInit(92);

                tWutiCrystal.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                tWutiCrystal.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(tWutiCrystal);
            }
        }

        if (LogicSwitch.instance.pShowLuckyChest)//掉宝箱
        {
            // Chest chance is 10 percent until this wave has produced a chest and 0.3 percent
            // after that, both raised by the same pTechnoDropMul factor; the counter increment
            // below is what switches later rolls to the lower rate.
            float chestRate = 0f;
            if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
            {
                chestRate = 0.003f;
            }
            else
            {
                chestRate = 0.1f;
            }
            bool ifGenChest = Random.Range(0.0f, 1.0f) <= (chestRate * (1.0 + 0.01 * LogicGame.instance.pTechnoDropMul));
            if (ifGenChest)
            {
                WutiChest tWutiChest = new WutiChest();
                tWutiChest.DoInit(91);

                tWutiChest.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                tWutiChest.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(tWutiChest);
                LogicGame.instance.mCurMissionWaveChestCnt++;
            }
        }

        DoDestroy();
    }

    //===============================
    public override EnemyBase CopySelf()
    {
        // Passes pHP as it stands when called, which after DoInit already includes the
        // pEnemyHPRatio factor; the new copy has not run DoInit yet.
        return new EnemyL3(pLv, pBehavior, pHP, pBltTiMul);
    }
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        // Setting the flag to 2 makes the defense guide open only once: the first time, during a
        // first game with the flag at 1, that an enemy of this kind has lived 2 seconds.
        if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame && LogicGame.instance.pNewPlayerGameFlag == 1 && pLiveTime >= 2)
        {
            LogicGame.instance.pNewPlayerGameFlag = 2;
            UI.UIGuideSystem.instance.ShowBattleSkillDefenseGuide(null);
        }
        pSkillStateTimeElapse += deltaTime;
        if (pBehavior == 0)
        {
            if (pSkillState == 0)
            {
                // Position is moved before the speed is lowered by 1 per second, so over the 1.4 s
                // entry the enemy travels about 11*1.4 - 0.5*1.4*1.4 = 14.4 units back and ends at
                // speed 9.6.
                pGOInfo.mTrans.position += Vector3.back * deltaTime * mVSpeed;
                mVSpeed -= deltaTime * 1f;
                pGOInfo.mTrans.position += Vector3.left * deltaTime * mHSpeed;
                if (pSkillStateTimeElapse > 1.4f)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;
                }
            }
            else if (pSkillState == 1)
            {
                // Forward points from the player to the enemy, and the aim stays frozen while the
                // player is dead.
                if (!LogicGame.instance.pCharacter.pIsDead)
                {
                    pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
                }
                pBltGenTi -= deltaTime;
                if (pBltGenTi < 0)
                {
                    // Each volley fires two bullets along the reversed forward, that is toward the
                    // player. One is turned by a negative and the other by a positive random 0.5
                    // to 7 degrees around y.
                    for (int i = 0; i < 2; i++)
                    {
                        WutiM2Blt tWutiM2Blt = new WutiM2Blt();
                        tWutiM2Blt.DoInit(103);

                        tWutiM2Blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                        tWutiM2Blt.pGOInfo.mTrans.forward = -1 * pGOInfo.mTrans.forward;
                        if (i == 0)
                        {
                            tWutiM2Blt.pGOInfo.mTrans.Rotate(0f, -1 * Random.Range(0.5f, 7f), 0f);
                        }
                        else if (i == 1)
                        {
                            tWutiM2Blt.pGOInfo.mTrans.Rotate(0f, 1 * Random.Range(0.5f, 7f), 0f);
                        }
                        tWutiM2Blt.pSpeed = 10;
                        LogicGame.instance.mWutiList.Add(tWutiM2Blt);
                    }
                    // The next volley waits 1.8 s times pBltTiMul, for example 0.9 s at a
                    // multiplier of 0.5.
                    pBltGenTi = 1.8f * pBltTiMul;
                }
            }
        }
        else if (pBehavior == 1)
        {
            if (pSkillState == 0)
            {
                // Behavior 1 enters in a straight line at constant speed, covering 8*2.1 = 16.8
                // units back and 7.5*2.1 = 15.75 units sideways before it switches to firing.
                pGOInfo.mTrans.position += Vector3.back * deltaTime * mVSpeed + Vector3.left * deltaTime * mHSpeed;
                if (pSkillStateTimeElapse > 2.1f)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;
                }
            }
            else if (pSkillState == 1)
            {
                if (!LogicGame.instance.pCharacter.pIsDead)
                {
                    pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
                }
                pBltGenTi -= deltaTime;
                if (pBltGenTi < 0)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        WutiM2Blt tWutiM2Blt = new WutiM2Blt();
                        tWutiM2Blt.DoInit(103);

                        tWutiM2Blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                        tWutiM2Blt.pGOInfo.mTrans.forward = -1 * pGOInfo.mTrans.forward;
                        if (i == 0)
                        {
                            tWutiM2Blt.pGOInfo.mTrans.Rotate(0f, -1 * Random.Range(0.5f, 7f), 0f);
                        }
                        else if (i == 1)
                        {
                            tWutiM2Blt.pGOInfo.mTrans.Rotate(0f, 1 * Random.Range(0.5f, 7f), 0f);
                        }
                        tWutiM2Blt.pSpeed = 10;
                        LogicGame.instance.mWutiList.Add(tWutiM2Blt);
                    }
                    pBltGenTi = 1.8f * pBltTiMul;
                }
            }
        }
        // Leaving the bottom marks the enemy dead and destroys it without OnDead, so it produces
        // no score, effect or drop.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
