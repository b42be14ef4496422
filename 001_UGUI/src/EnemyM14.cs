/*
 * Drives an enemy that flies in from one side, pauses near the centre column, then leaves through
 * the far side while its goal point keeps drifting forward. DoInit picks one of two mirrored
 * routes into pBehavior. DoUpdate then steps pSkillState through approach, a 1.8 second wait and
 * exit, reusing mNextMovePos as the moving goal. Reaching the exit point removes the enemy without
 * OnDead; a kill goes through OnDead, which grants score, a possible drop and chest, then destroys
 * it.
 */
using UnityEngine;

public class EnemyM14 : EnemyBase
{
    private Vector3 mNextMovePos;

    /// <summary>
    /// modelScale sets both the drawn size and the collision radius in DoInit.
    /// </summary>
    public EnemyM14(int lv, float hp, float modelScale = 1.0f, float moveSpeedMul = 1.0f)
    {
        pLMB = 2;
        pId = 325;
        pLv = lv;
        pHP = hp;
        pModelScale = modelScale;
        pMoveSpeedMul = moveSpeedMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        int goId = 131;
        // Levels 1 and 2 select models 131 and 132; every other level gets 133.
        if (pLv == 1)
        {
            goId = 131;
        }
        else if (pLv == 2)
        {
            goId = 132;
        }
        else
        {
            goId = 133;
        }

        if( pGOInfo == null )
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        LoadRenderers();
        // Route 0 enters off the left edge at row 2 and heads for column 3, row 5. Route 1 enters
        // off the right edge at row 5 and heads for column 3, row 2.
        pBehavior = Random.Range(0, 2);
        if(pBehavior == 0)
        {
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1, 2);
            mNextMovePos = LogicGame.instance.GetPostionByScreenXY(3, 5);
        }
        else
        {
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7, 5);
            mNextMovePos = LogicGame.instance.GetPostionByScreenXY(3, 2);
        }
        pGOInfo.mTrans.forward = Vector3.forward;

        // Scaling happens before pMaxHP is set, so both start equal at the scaled value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        // Collision size follows the model scale, for example 1.7 × 1.5 = 2.55 for modelScale 1.5.
        pCollisionSize = 1.7f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
    }

    public override void OnDead()
    {
        base.OnDead();
        LogicGame.instance.AddScore(1);

        // Endless kills score 257 × map multiplier × (1 + wave / 10); map 3 at wave 0 gives 771,
        // or 154 in overtime after truncation.
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint addScore = 0;
            float mapMul = 1;
            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                mapMul = 1.0f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                mapMul = 2.0f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                mapMul = 3.0f;
            }
            if (LogicEndless.instance.pIfOverTime)
            {
                addScore = (uint)(0.2f * (mapMul * 257 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1.0f)));
            }
            else
            {
                addScore = (uint)(mapMul * 257 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1.0f));
            }
            LogicEndless.instance.AddScore(addScore);
        }

        GOInfo go = LogicGOCache.instance.GetGOInfoIns(50, 3);
        go.mTrans.position = pGOInfo.mTrans.position;
        ParticleSystem ps = go.mTrans.GetComponent<ParticleSystem>();
        ps.Play(true);

        SoundParam sp = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        sp.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(sp);

        // Among passing rolls (70% base chance), 80% drop a coin, 7% a fragment, 10% a crystal and
        // 3% nothing.
        bool iscreat = Random.Range(0f, 1f) <= 0.7f * (1.0f + 0.01 * LogicGame.instance.pTechnoDropMul);
        if (iscreat)
        {
            int randInt = Random.Range(1, 101);
            if (randInt <= 80)
            {
                WutiCoin wc = new WutiCoin(false);
                wc.DoInit(19);
                wc.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wc.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wc);
            }
            else if (randInt > 80 && randInt <= 87)
            {
                WutiFragment fragment = new WutiFragment();
                fragment.DoInit(93);
                fragment.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                fragment.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(fragment);
            }
            else if (randInt > 90 && randInt <= 100)
            {
                WutiCrystal wcrystal = new WutiCrystal();
                wcrystal.DoInit(92);
                wcrystal.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wcrystal.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wcrystal);
            }
        }

        // The chest chance drops from 10% to 0.3% once the shared wave chest counter is at least
        // 1.
        if (LogicSwitch.instance.pShowLuckyChest)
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
            bool iscreatChest = Random.Range(0f, 1f) <= chestRate * (1.0f + 0.01 * LogicGame.instance.pTechnoDropMul);
            if (iscreatChest)
            {
                WutiChest chest = new WutiChest();
                chest.DoInit(91);
                chest.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                chest.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(chest);
                LogicGame.instance.mCurMissionWaveChestCnt++;
            }
        }
        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);
        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        // The copy takes the current pHP rather than the value first passed in.
        return new EnemyM14(pLv, pHP, pModelScale, pMoveSpeedMul);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        // The goal moves forward 3 units per second times pMoveSpeedMul every frame, in every
        // state, so both the approach goal and the exit goal drift.
        mNextMovePos += Vector3.forward * deltaTime * 3.0f * pMoveSpeedMul;
        if (pSkillState == 0)
        {
            float dis = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);
            // 0.3 is the arrival tolerance. The approach speed of 3.5 must stay above the target's
            // drift past the screen's scroll, or the enemy never arrives.
            if (dis > 0.3f)
            {
                pGOInfo.mTrans.position += (mNextMovePos - pGOInfo.mTrans.position).normalized * deltaTime * 3.5f * pMoveSpeedMul;
            }
            else
            {
                // State 1 counts up from whatever pSkillStateTimeElapse holds, since state 0 does
                // not reset it.
                pSkillState = 1;
            }
        }
        else if (pSkillState == 1)
        {
            // While waiting, the enemy holds still; the goal keeps drifting, but it is replaced
            // when the 1.8 seconds are up.
            pSkillStateTimeElapse += deltaTime;
            if(pSkillStateTimeElapse > 1.8f)
            {
                pSkillState = 2;
                if (pBehavior == 0)
                {
                    // The exit goal is off screen on the opposite side, back at the entry row:
                    // column 8, row 2 for route 0, and column −2, row 5 for route 1.
                    mNextMovePos = LogicGame.instance.GetPostionByScreenXY(8, 2);
                }
                else
                {
                    mNextMovePos = LogicGame.instance.GetPostionByScreenXY(-2, 5);
                }
            }
        }
        else if (pSkillState == 2)
        {
            float dis = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);
            // Arrival within 0.3 of the exit goal ends the enemy with pIsDead and DoDestroy only,
            // skipping OnDead's score and loot. This class has no bottom-edge or lifetime exit.
            if (dis > 0.3f)
            {
                pGOInfo.mTrans.position += (mNextMovePos - pGOInfo.mTrans.position).normalized * deltaTime * 3.5f * pMoveSpeedMul;
            }
            else
            {
                pIsDead = true;
                DoDestroy();
            }
        }
    }
}
