/*
 * Controls an enemy that enters sideways on a random screen row, swings round in a curve and then
 * flies straight down the screen without firing. DoInit sets the model, side and speeds. DoUpdate
 * walks pSkillState from 0 (sideways) to 1 (turning) to 2 (straight back), resetting
 * pSkillStateTimeElapse at each step. OnDead awards 128-based endless score and rolls the shared
 * drop table before DoDestroy.
 */
using UnityEngine;

public class EnemyL4 : EnemyBase
{
    /// <summary>
    /// moveSpeedMul only scales the final straight descent in state 2, not the sideways or curving
    /// phases.
    /// </summary>
    public EnemyL4(int lv, float hp, float moveSpeedMul = 1f)
    {
        pLMB = 1;
        pId = 4;
        pLv = lv;
        pHP = hp;
        pMoveSpeedMul = moveSpeedMul;
    }

    float mVSpeed;
    float mHSpeed;
    /// <summary>
    /// Direction of travel in state 1; it is set to Vector3.left on entering that state and rotated
    /// every frame after.
    /// </summary>
    Vector3 mMoveForward;
    public override void DoInit()
    {
        base.DoInit();
        int r1 = Random.Range(0, 100);

        int goId = 63;
        if (pLv == 1)
        {
            goId = 63;
        }
        else if (pLv == 2)
        {
            goId = 64;
        }
        else
        {
            goId = 65;
        }

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId, -1, null);
        }
        LoadRenderers();
        // r1 picks the side 50/50, and the row is a random 1, 2 or 3 because the integer
        // Random.Range excludes its upper bound.
        if (r1 < 50)
        {
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1, Random.Range(1, 4));
            mHSpeed = -10f;
        }
        else
        {
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7, Random.Range(1, 4));
            mHSpeed = 10f;
        }
        pGOInfo.mTrans.forward = Vector3.forward;

        // mVSpeed is 10 times the multiplier, for example 12 at 1.2.
        mVSpeed = 10f * pMoveSpeedMul;

        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 1.3499999f;
        pGOInfo.mTrans.localScale = Vector3.one * 0.9f;
    }

    /// <summary>
    /// Same reward flow as the other enemies but with base 128: map 3 at wave 10 gives 3*128*2 =
    /// 768, or 153 in overtime after the 0.2 factor and truncation.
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

        // The drop roll and item ranges match the others: coin for 1-80, fragment for 81-87 and
        // crystal for 91-100.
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
        // The copy carries the current pHP, which is already scaled once DoInit has run.
        return new EnemyL4(pLv, pHP, pMoveSpeedMul);
    }
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        pSkillStateTimeElapse += deltaTime;

        // State 0 slides sideways at 10 units/s, covering 9 units over 0.9 s when mHSpeed is
        // negative and 16 units over 1.6 s when it is positive.
        if (pSkillState == 0)
        {
            pGOInfo.mTrans.position += Vector3.left * deltaTime * mHSpeed;
            if ((mHSpeed < 0 && pSkillStateTimeElapse > 0.9f) || (mHSpeed > 0 && pSkillStateTimeElapse > 1.6f))
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
                // The turn starts from Vector3.left, the same base vector as the slide, and both
                // are scaled by mHSpeed, so the curve begins along the line of the slide.
                mMoveForward = Vector3.left;
            }
        }
        else if (pSkillState == 1)
        {
            pGOInfo.mTrans.position += mMoveForward * deltaTime * mHSpeed;
            // Direction turns 150 degrees per second about the up axis; the curve lasts 1.8 s (270
            // degrees) for positive mHSpeed and 3 s (450 degrees) for negative mHSpeed.
            mMoveForward = Quaternion.AngleAxis(deltaTime * 150, Vector3.up) * mMoveForward;
            if ((pSkillStateTimeElapse > 1.8f && mHSpeed > 0) || (pSkillStateTimeElapse > 3f && mHSpeed < 0))
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 2;
            }
        }
        else if (pSkillState == 2)
        {
            // State 2 has no exit, so the enemy keeps moving back until the bottom check removes
            // it.
            pGOInfo.mTrans.position += Vector3.back * deltaTime * mVSpeed;
        }

        // Past 10 units below pBottomPos the enemy is destroyed without OnDead, so it gives no
        // reward.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
