/*
 * Controls a zigzagging enemy that drops straight down from the top row while swaying left and
 * right, and it never fires. DoInit sets the model, spawn column, starting sway direction and
 * size. DoUpdate moves the enemy back every frame and flips pSkillState between 0 and 1 every 0.9
 * s, turning the model's yaw to match. OnDead gives 128-based score and the shared drops before
 * DoDestroy.
 */
using UnityEngine;

public class EnemyL5 : EnemyBase
{
    /// <summary>
    /// moveSpeedMul scales only the downward speed; the sideways sway is a fixed 4 units/s.
    /// </summary>
    public EnemyL5(int lv, float hp, float moveSpeedMul = 1f)
    {
        pLMB = 1;
        pId = 5;
        pLv = lv;
        pHP = hp;
        pMoveSpeedMul = moveSpeedMul;
    }
    public override void DoInit()
    {
        base.DoInit();
        // r1 is 1 to 99, so values 1-49 start in state 1 and 50-99 in state 0, giving 49 against
        // 50 chances.
        int r1 = Random.Range(1, 100);

        int goId = 69;
        if (pLv == 1)
        {
            goId = 69;
        }
        else if (pLv == 2)
        {
            goId = 27;
        }
        else
        {
            goId = 28;
        }

        if (pGOInfo == null)
        {
            // The cache is only asked when no object is attached, so a reinitialised instance
            // keeps its own object.
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId, -1, null);
        }
        LoadRenderers();

        if (r1 < 50)
        {
            pSkillState = 1;
        }
        else
        {
            pSkillState = 0;
        }
        // Spawn column is 2, 3 or 4 on row -1.
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(Random.Range(2, 5), -1);
        pGOInfo.mTrans.forward = Vector3.forward;
        // Child 0 is tilted slightly down: forward (0, -0.1, 1) points about 5.7 degrees below
        // horizontal.
        pGOInfo.mTrans.GetChild(0).forward = new Vector3(0, -0.1f, 1);

        // HP is scaled before pMaxHP is copied, so both hold the scaled value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 0.8f;
        pGOInfo.mTrans.localScale = Vector3.one * 0.8f;
    }

    /// <summary>
    /// Reward uses base 128; for example, map 1 at wave 0 gives 128, or 25 in overtime.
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
            if (LogicEndless.instance.pIfOverTime)
            {
                endLessAddScore = (uint)(0.2f * (bonusParam * 128 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            else
            {
                endLessAddScore = (uint)(bonusParam * 128 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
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

        // Same drop roll as the other enemies: coin for 1-80, fragment for 81-87 and crystal for
        // 91-100.
        bool ifGen = Random.Range(0.0f, 1.0f) <= (0.7f * (1.0 + 0.01 * LogicGame.instance.pTechnoDropMul));
        if (ifGen)//掉钱
        {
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

        // Chest chance drops from 0.1 to 0.003 once a chest has spawned this wave, because each
        // spawn increments mCurMissionWaveChestCnt.
        if (LogicSwitch.instance.pShowLuckyChest)//掉宝箱
        {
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
        // The copy takes pHP as it is now, which is already scaled if DoInit has run.
        return new EnemyL5(pLv, pHP, pMoveSpeedMul);
    }
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        // Descends every frame at 11 units/s times pMoveSpeedMul, whatever the sway state.
        pGOInfo.mTrans.position += Vector3.back * deltaTime * 11f * pMoveSpeedMul;
        if (pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;

            // Each half-swing covers 4*0.9 = 3.6 units sideways.
            pGOInfo.mTrans.position += Vector3.left * deltaTime * 4;
            if (pSkillStateTimeElapse > 0.9f)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
                // Yaw is set to -30 when turning to move right and to +30 when turning to move
                // left; until the first switch the model keeps facing Vector3.forward.
                pGOInfo.mTrans.rotation = Quaternion.Euler(pGOInfo.mTrans.eulerAngles.x, -30, pGOInfo.mTrans.eulerAngles.z);
            }
        }
        else if (pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;

            pGOInfo.mTrans.position += Vector3.right * deltaTime * 4;
            if (pSkillStateTimeElapse > 0.9f)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 0;
                pGOInfo.mTrans.rotation = Quaternion.Euler(pGOInfo.mTrans.eulerAngles.x, 30, pGOInfo.mTrans.eulerAngles.z);
            }
        }
        // Leaving past the bottom removes the enemy without OnDead, so no reward is given.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
