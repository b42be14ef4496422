/*
 * Controls an enemy that descends from a column chosen by its behavior number, sways sideways and
 * drops single bullets at random intervals. DoInit places it and arms the first shot 2.6 to 3.1 s
 * away. DoUpdate moves the enemy back, toggles pSkillState between left and right sway every 1.7
 * s, and fires whenever pBltGenTi goes below zero. OnDead awards 128-based score and rolls the
 * shared drops before DoDestroy.
 */
using UnityEngine;

public class EnemyL6 : EnemyBase
{
    /// <summary>
    /// behavior selects only the spawn column, and moveSpeedMul scales only the downward speed.
    /// </summary>
    public EnemyL6(int lv, int behavior, float hp, float moveSpeedMul = 1f)
    {
        pLMB = 1;
        pId = 6;
        pLv = lv;
        pBehavior = behavior;
        pHP = hp;
        pMoveSpeedMul = moveSpeedMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        int r1 = Random.Range(1, 100);

        int goId = 66;
        if (pLv == 1)
        {
            goId = 66;
        }
        else if (pLv == 2)
        {
            goId = 67;
        }
        else
        {
            goId = 68;
        }

        // The cache is only asked when no object is attached yet.
        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId, -1, null);
        }
        LoadRenderers();

        // Behaviors 0 to 4 map to columns 1 to 5 on row -1, and any other value, including a
        // negative one, uses column 6.
        if (pBehavior == 0)
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(1, -1);
        else if (pBehavior == 1)
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(2, -1);
        else if (pBehavior == 2)
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(3, -1);
        else if (pBehavior == 3)
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(4, -1);
        else if (pBehavior == 4)
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(5, -1);
        else
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(6, -1);

        // Forward stays Vector3.forward for the enemy's whole life, since DoUpdate never turns it.
        pGOInfo.mTrans.forward = Vector3.forward;

        // The first shot comes after a random 2.6 to 3.1 s, and later shots come after 1.5 to 2.5
        // s.
        pBltGenTi = Random.Range(2.6f, 3.1f);
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 0.8f;
    }

    /// <summary>
    /// Score base is 128: map 2 at wave 3 gives 2*128*1.3 = 332.8, truncated to 332, or 66 in
    /// overtime.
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

        // Drop chance is 0.7 scaled by pTechnoDropMul percent; the item is then a coin for 1-80, a
        // fragment for 81-87 and a crystal for 91-100.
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

        if (LogicSwitch.instance.pShowLuckyChest)//掉宝箱
        {
            // Chest chance is 0.1 until a chest has spawned this wave and 0.003 after that; each
            // spawn increments the wave counter.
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
        // The copy takes the current pHP, which is already scaled once DoInit has run.
        return new EnemyL6(pLv, pBehavior, pHP, pMoveSpeedMul);
    }
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        // Descends at 8.2 units/s times pMoveSpeedMul in every state.
        pGOInfo.mTrans.position += Vector3.back * deltaTime * 8.2f * pMoveSpeedMul;
        // The shot timer runs every frame, independent of the sway state.
        pBltGenTi -= deltaTime;
        if (pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;

            // Each half-swing moves 1.7*1.7 = 2.89 units sideways before reversing;
            // pSkillStateTimeElapse is reset on every flip.
            pGOInfo.mTrans.position += Vector3.left * deltaTime * 1.7f;
            if (pSkillStateTimeElapse > 1.7f)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
            }
        }
        else if (pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;

            pGOInfo.mTrans.position += Vector3.right * deltaTime * 1.7f;
            if (pSkillStateTimeElapse > 1.7f)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 0;
            }
        }

        // A shot spawns 0.4 below the enemy and, because forward is always Vector3.forward, faces
        // Vector3.back; its speed is not set here.
        if (pBltGenTi < 0)
        {
            WutiM2Blt tWutiM2Blt = new WutiM2Blt();
            tWutiM2Blt.DoInit(143);
            tWutiM2Blt.pGOInfo.mTrans.position = new Vector3(pGOInfo.mTrans.position.x, pGOInfo.mTrans.position.y - 0.4f, pGOInfo.mTrans.position.z);
            tWutiM2Blt.pGOInfo.mTrans.forward = -1 * pGOInfo.mTrans.forward;
            LogicGame.instance.mWutiList.Add(tWutiM2Blt);

            pBltGenTi = Random.Range(1.5f, 2.5f);
        }

        // Exiting past the bottom destroys the enemy without OnDead, so it gives no reward.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
