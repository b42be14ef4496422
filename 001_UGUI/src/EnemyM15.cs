/*
 * Drives an enemy that dives in from a given screen cell, then alternates between firing full
 * rings of bullets and moving to a new row in its start column. DoUpdate runs pSkillState through
 * 0 for the dive, 2 for aiming and shooting over two seconds, and 3 for the move. pBltGenTi paces
 * the rings and pBltTiMul stretches that pace. The enemy leaves once it falls 10 units below
 * pBottomPos. A kill through OnDead scores at base 521 in endless mode, drops loot and may drop a
 * chest.
 */
using UnityEngine;

public class EnemyM15 : EnemyBase
{
    private int mBltGOId; 
    private Vector3 mNextMovePos;

    /// <summary>
    /// beginPosX and beginPosY are screen cell coordinates for the spawn, and turnToward is a yaw
    /// in degrees applied in DoInit.
    /// </summary>
    public EnemyM15(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1.0f,
        float moveSpeedMul = 1.0f, float bltTiMul = 1.0f, bool ifBoss = false)
    {
        pLMB = 2;
        pId = 326;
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

    public override void DoInit()
    {
        base.DoInit();
        int randForm = Random.Range(0, 10);
        int goId = 134;
        // Levels 1 and 2 select models 134 and 135; every other level gets 136.
        if (pLv == 1)
        {
            goId = 134;
        }
        else if (pLv == 2)
        {
            goId = 135;
        }
        else
        {
            goId = 136;
        }
        // Every level fires the same bullet model, 149.
        mBltGOId = 149;

        if( pGOInfo == null )
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);

        LoadRenderers();
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(pBeginPosX, pBeginPosY);
        // This yaw holds until state 2 sets forward, which it does each frame while the character
        // is alive.
        pGOInfo.mTrans.rotation = Quaternion.Euler(0, pTurnToward, 0);

        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        // Collision radius is 2 × modelScale, for example 3 at modelScale 1.5.
        pCollisionSize = 2f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
    }

    public override void OnDead()
    {
        base.OnDead();
        LogicGame.instance.AddScore(1);

        // Endless kills use base 521: map 3 at wave 0 gives 3 × 521 = 1563, or 312 in overtime
        // after truncation.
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
                addScore = (uint)(0.2f * (mapMul * 521 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1.0f)));
            }
            else
            {
                addScore = (uint)(mapMul * 521 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1.0f));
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
        // The shake comes before the drops here, but DoDestroy still runs last, after every read
        // of pGOInfo.
        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);

        // The loot roll is 70% base, then 80% coin, 7% fragment, 10% crystal and 3% nothing.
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
        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        // All nine constructor settings are passed on, with the current pHP.
        return new EnemyM15(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // State 0 dives backward at 15 × pMoveSpeedMul per second until it reaches row 1's depth,
        // then goes straight to state 2.
        if (pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;
            pGOInfo.mTrans.position += Vector3.back * deltaTime * 15f * pMoveSpeedMul;
            if (pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0, 1).z )
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 2;
            }
        }        
        else if(pSkillState == 2)
        {
            pSkillStateTimeElapse += deltaTime;

            // forward becomes the direction from the character to this enemy, only while the
            // character lives; otherwise the last facing is kept.
            if (LogicGame.instance.pCharacter.pIsDead == false)
            {
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
            }
            // The fire timer only counts down in state 2, so it pauses during the move in state 3.
            pBltGenTi -= deltaTime;
            // After 2 seconds the enemy picks a new goal in its start column at random row 1 to 3;
            // the fire check below still runs in that same frame.
            if( pSkillStateTimeElapse > 2f )
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 3;
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(pBeginPosX, Random.Range(1, 4));
            }

            if (pBltGenTi < 0f)
            {
                // 15 bullets 24 degrees apart cover a full 360-degree ring, turned as a whole by a
                // random offset of up to 30 degrees either way.
                float firstAngle = Random.Range(-30f, 30f);
                for (int i = 0; i < 15; i++)
                {
                    WutiM2Blt blt = new WutiM2Blt();
                    blt.DoInit(mBltGOId);
                    blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    blt.pGOInfo.mTrans.forward = Vector3.back;
                    // Each bullet starts facing back and turns about its local up axis by its ring
                    // angle. For example, with an offset of 10 the third bullet sits at 10 + 2 ×
                    // 24 = 58 degrees.
                    blt.pGOInfo.mTrans.Rotate(0f, firstAngle + i * 24f, 0f);
                    LogicGame.instance.mWutiList.Add(blt);
                }

                // The next ring waits 1.6 × pBltTiMul seconds ±10%, which is 1.44 to 1.76 s with
                // pBltTiMul 1.
                pBltGenTi = 1.6f * pBltTiMul * Random.Range(0.9f, 1.1f);
            }
        }
        else if( pSkillState == 3 )
        {
            pSkillStateTimeElapse += deltaTime;
            float dis = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);
            if (dis > 0.3f)
            {
                // This move speed is a fixed 15, not scaled by pMoveSpeedMul; arrival within 0.3
                // returns to state 2 with the timer cleared.
                pGOInfo.mTrans.position += (mNextMovePos - pGOInfo.mTrans.position).normalized * deltaTime * 15f;
            }
            else
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 2;
            }
        }

        // Falling 10 units past pBottomPos removes the enemy through DoDestroy alone, without
        // OnDead's rewards.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
