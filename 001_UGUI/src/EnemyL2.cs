/// <summary>
/// Drives a simple enemy that descends while weaving left and right. DoInit picks a model by level
/// and spawns the enemy in a random middle column. DoUpdate moves it steadily toward the bottom,
/// alternates the sideways drift every 1.1 seconds using pSkillState as a two-phase toggle, and
/// removes it below the bottom edge. OnDead awards score, plays effects and rolls the standard
/// pickup and chest drops into the shared pickup list.
/// </summary>
public class EnemyL2 : EnemyBase
{
    public EnemyL2(int lv, float hp, float moveSpeedMul = 1f)
    {
        pLMB = 1;
        pId = 2;
        pLv = lv;
        pHP = hp;
        pMoveSpeedMul = moveSpeedMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        // Level 1 uses model 21, level 2 uses 33, and any other level uses 34.
        int goId = 21;
        if (pLv == 1)
        {
            goId = 21;
        }
        else if (pLv == 2)
        {
            goId = 33;
        }
        else
        {
            goId = 34;
        }

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }
        LoadRenderers();
        // Range(2, 5) with ints excludes 5, so the spawn column is 2, 3 or 4.
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(UnityEngine.Random.Range(2, 5), -1);
        pGOInfo.mTrans.forward = UnityEngine.Vector3.forward;
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        // pMaxHP takes the HP after the global ratio is applied, so it reflects the scaled value.
        pCollisionSize = 1.2f;
    }

    public override void OnDead()
    {
        base.OnDead();

        LogicGame.instance.AddScore(1);
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint score = 0;
            float rat = 1;
            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                rat = 1;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                rat = 2;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                rat = 3;
            }

            if (LogicEndless.instance.pIfOverTime)
            {
                // Example: map 1 at wave 0 gives 128 points normally and 0.2 * 128 = 25.6,
                // truncated to 25, over time.
                score = (uint)(0.2f * (rat * 128 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            else
            {
                score = (uint)(rat * 128 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
            }
            LogicEndless.instance.AddScore(score);
        }

        GOInfo goInfo = LogicGOCache.instance.GetGOInfoIns(5, 3);

        goInfo.mTrans.position = this.pGOInfo.mTrans.position;

        ParticleSystem p = goInfo.mTrans.GetComponent<ParticleSystem>();
        p.Play();

        SoundParam soundParam = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        soundParam.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(soundParam);


        // With pTechnoDropMul at 0 the chance is 70%. dropIdx then gives a coin for 1-80, a
        // fragment for 81-87 and a crystal for 91-100.
        bool ifDrop = UnityEngine.Random.Range(0f, 1f) <= 0.7f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
        if (ifDrop)
        {
            int dropIdx = UnityEngine.Random.Range(1, 101);
            if (dropIdx <= 80)
            {
                WutiCoin a = new WutiCoin();
                a.DoInit(19);
                a.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                a.pGOInfo.mTrans.forward = UnityEngine.Vector3.back;
                LogicGame.instance.mWutiList.Add(a);
            }
            else if (dropIdx > 80 && dropIdx <= 87)
            {
                WutiFragment a = new WutiFragment();
                a.DoInit(93);
                a.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                a.pGOInfo.mTrans.forward = UnityEngine.Vector3.back;
                LogicGame.instance.mWutiList.Add(a);
            }
            else if (dropIdx > 87 && dropIdx <= 90 && LogicSwitch.instance.pShowLuckyChest)
            {
            }
            else if (dropIdx > 90 && dropIdx <= 100)
            {
                WutiCrystal a = new WutiCrystal();
                a.DoInit(92);
                a.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                a.pGOInfo.mTrans.forward = UnityEngine.Vector3.back;
                LogicGame.instance.mWutiList.Add(a);
            }
        }

        if (LogicSwitch.instance.pShowLuckyChest)
        {
            float dropChance = 0;
            // After the first chest in the current wave, the chest chance drops from 10% to 0.3%
            // before the drop bonus is applied.
            if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
            {
                dropChance = 0.3f / 100;
            }
            else
            {
                dropChance = 10f / 100;
            }

            bool ifDropChest = UnityEngine.Random.Range(0f, 1f) <= dropChance * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
            if (ifDropChest)
            {
                WutiChest a = new WutiChest();
                a.DoInit(91);
                a.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                a.pGOInfo.mTrans.forward = UnityEngine.Vector3.back;
                LogicGame.instance.mWutiList.Add(a);
                // Raising the shared counter lowers the chest chance for every enemy that dies
                // later in the same wave.
                LogicGame.instance.mCurMissionWaveChestCnt ++;
            }
        }

        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        return new EnemyL2(pLv, pHP, this.pMoveSpeedMul);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        // Descent speed is 17 units per second times pMoveSpeedMul, applied in both weave phases.
        pGOInfo.mTrans.position += UnityEngine.Vector3.back * deltaTime * 17f * pMoveSpeedMul;
        pBltGenTi -= deltaTime;
        // Each phase drifts 1.6 units per second for just over 1.1 seconds, about 1.8 units,
        // before switching. Any time past 1.1 seconds is dropped when the timer resets to 0.
        if (pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;
            // State 0 drifts left and state 1 drifts right, so the enemy zigzags around its spawn
            // column as it falls.
            pGOInfo.mTrans.position += UnityEngine.Vector3.left * deltaTime * 1.6f;
            if (pSkillStateTimeElapse > 1.1f)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
            }
        }
        else if (pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;
            pGOInfo.mTrans.position += UnityEngine.Vector3.right * deltaTime * 1.6f;
            if (pSkillStateTimeElapse > 1.1f)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 0;
            }
        }

        // Leaving 10 units below the bottom removes the enemy without going through OnDead.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
