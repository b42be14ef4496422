/*
 * Drives an enemy that enters from the left or right edge, roams between random grid cells while
 * facing away from the player, and finally charges along its last facing. The side is chosen by
 * pBeginPosX alone: -1 or less means left, anything else means right. That choice also fixes where
 * the entry stops, the first target and the rows it roams. DoInit must run before DoUpdate, which
 * steps the inherited pSkillState through entry, roaming and charging. OnDead awards score, drops
 * pickups and destroys the enemy.
 */
using UnityEngine;

public class EnemyM11 : EnemyBase
{
    float mVSpeed;
    float mHSpeed;

    /// <summary>
    /// This is the world point the enemy is heading to in state 1; it is replaced by a random grid
    /// cell each time the enemy arrives.
    /// </summary>
    Vector3 mNextMovePos;
    /// <summary>
    /// A random 0–5 s is added to the 15 s roam, so enemies spawned together charge at different
    /// moments.
    /// </summary>
    float changeStateTime;

    public EnemyM11(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1, float moveSpeedMul = 1, float bltTiMul = 1, bool ifBoss = false)
    {
        pLMB = 2;

        pId = 321;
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

        int goId = 119;
        // Levels 1 and 2 have their own models; any other level uses the third.
        if (pLv == 1)
        {
            goId = 119;
        }
        else if (pLv == 2)
        {
            goId = 120;
        }
        else
        {
            goId = 121;
        }

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }
        LoadRenderers();

        // The enemy spawns one column outside the grid, at column -1 or 7 of row 2, depending only
        // on pBeginPosX.
        if (pBeginPosX <= -1)
        {
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1, 2);
        }
        else
        {
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7, 2);
        }
        pGOInfo.mTrans.rotation = Quaternion.Euler(0, pTurnToward, 0);

        // HP is scaled by the global ratio before pMaxHP is taken, so both hold the scaled value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 1.1f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * 1 * pModelScale;
    }
    public override void OnDead()
    {
        base.OnDead();

        LogicGame.instance.AddScore(1);

        // Endless score uses a base of 257: map 3 at wave 10 gives 3 × 257 × 2 = 1542, or 308 over
        // time after the uint truncation.
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint score = 0;
            float mapMul = 1;

            if (LogicEndless.instance.pSelectedMapId == 1)
                mapMul = 1.0f;
            else if (LogicEndless.instance.pSelectedMapId == 2)
                mapMul = 2.0f;
            else if (LogicEndless.instance.pSelectedMapId == 3)
                mapMul = 3.0f;

            if (LogicEndless.instance.pIfOverTime)
                score = (uint)(mapMul * 257 * ((float)LogicEndless.instance.pCurMonsterWave * 0.1f + 1) * 0.2f);
            else
                score = (uint)(mapMul * 257 * ((float)LogicEndless.instance.pCurMonsterWave * 0.1f + 1));

            LogicEndless.instance.AddScore(score);
        }

        GOInfo fx = LogicGOCache.instance.GetGOInfoIns(50, 3);
        fx.mTrans.position = pGOInfo.mTrans.position;
        var ps = fx.mTrans.GetComponent<ParticleSystem>();
        ps.Play(true);

        SoundParam paramDie = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        paramDie.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(paramDie);

        // The drop chance is 70% × (1 + pTechnoDropMul / 100); a value of 0 leaves it at 70%.
        bool ifDroped = UnityEngine.Random.Range(0.0f, 1.0f) <= 0.7f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
        if (ifDroped)
        {
            // The int Range excludes its maximum: 1–80 drops a coin, 81–87 a fragment and 91–100 a
            // crystal.
            int rnd = UnityEngine.Random.Range(1, 101);
            if (rnd <= 80)
            {
                WutiCoin gold = new WutiCoin(false);
                gold.DoInit(19);
                gold.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                gold.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(gold);
            }
            else if (80 < rnd && rnd <= 87)
            {
                WutiFragment frag = new WutiFragment();
                frag.DoInit(93);
                frag.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                frag.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(frag);
            }
            else if (90 < rnd && rnd <= 100)
            {
                WutiCrystal crystal = new WutiCrystal();
                crystal.DoInit(92);
                crystal.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                crystal.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(crystal);
            }
        }

        // The chest chance is 10% before any chest has dropped this wave and 0.3% after; the
        // counter below is what switches it.
        if (LogicSwitch.instance.pShowLuckyChest)
        {
            float weight = 0;
            if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
            {
                weight = 0.003f;
            }
            else
            {
                weight = 0.10f;
            }
            bool ifChestDroped = UnityEngine.Random.Range(0.0f, 1.0f) <= weight * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
            if (ifChestDroped)
            {
                WutiChest chest = new WutiChest();
                chest.DoInit(91);
                chest.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                chest.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(chest);

                LogicGame.instance.mCurMissionWaveChestCnt += 1;
            }
        }

        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);

        // Destruction comes after every spawn has copied this enemy's position.
        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        // The current pHP is passed on, so HP already scaled or damaged carries into the copy.
        return new EnemyM11(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // The state timer advances every frame in every state, including while the player is dead.
        pSkillStateTimeElapse += deltaTime;

        if (pSkillState == 0)
        {
            // During entry, the enemy moves along -forward at 10 units/s × pMoveSpeedMul. A
            // left-side enemy stops at world x -1 and a right-side one at x 1, and each gets a
            // first target in column 0 or 6 of row 3.
            if (pBeginPosX <= -1)
            {
                pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * -10.0f * pMoveSpeedMul;

                if (pGOInfo.mTrans.position.x >= -1.0f)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;

                    mNextMovePos = LogicGame.instance.GetPostionByScreenXY(0, 3);
                    changeStateTime = UnityEngine.Random.Range(0f, 5f);
                }
            }
            else
            {
                pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * -10.0f * pMoveSpeedMul;

                if (pGOInfo.mTrans.position.x <= 1.0f)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;

                    mNextMovePos = LogicGame.instance.GetPostionByScreenXY(6, 3);
                    changeStateTime = UnityEngine.Random.Range(0f, 5f);
                }
            }
        }
        else if (pSkillState == 1 && LogicGame.instance.pCharacter.pIsDead == false)
        {
            // Roaming runs only while the player is alive. Otherwise the enemy holds still, but
            // its timer keeps growing, so the charge limit may already be passed when this branch
            // runs again.
            float dis = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);
            // Coming closer than 0.3 units counts as arrival, which picks the next cell instead of
            // moving this frame.
            if (dis > 0.3f)
            {
                pGOInfo.mTrans.position += (mNextMovePos - pGOInfo.mTrans.position).normalized * deltaTime * 16.0f * pMoveSpeedMul;
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
            }
            else
            {
                if (pBeginPosX <= -1)
                {
                    // The int Range excludes its maximum: columns 0–6 on both sides, rows 0–4 for
                    // a left-side enemy and rows 2–6 for a right-side one.
                    mNextMovePos = LogicGame.instance.GetPostionByScreenXY(UnityEngine.Random.Range(0, 7), UnityEngine.Random.Range(0, 5));
                }
                else
                {
                    mNextMovePos = LogicGame.instance.GetPostionByScreenXY(UnityEngine.Random.Range(0, 7), UnityEngine.Random.Range(2, 7));
                }
            }

            // For example, a changeStateTime of 3.2 starts the charge after 18.2 s of roaming.
            if (pSkillStateTimeElapse > 15 + changeStateTime)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 2;

                // Facing is locked relative to the player's position at this moment. State 2 then
                // moves along -forward, so the charge heads to where the player was.
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
                // pLiveTime is zeroed here; the despawn check below ends the enemy once it exceeds
                // 4.0 while in state 2.
                pLiveTime = 0;
            }
        }
        else if (pSkillState == 2)
        {
            // The charge runs at 23 units/s × pMoveSpeedMul with no further steering.
            pGOInfo.mTrans.position -= pGOInfo.mTrans.forward * deltaTime * 23.0f * pMoveSpeedMul;
        }
        
        // The enemy leaves by falling more than 10 units below pBottomPos on z or by the charge
        // time limit. Either way it is destroyed directly, not through OnDead.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10 || (pSkillState == 2 && pLiveTime > 4.0f))
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
