/*
 * Drives an enemy with three entry modes chosen in DoInit. If pBeginPosX is -1 or less it enters
 * from the left edge; otherwise, if pBeginPosY is -1 or less it enters from below; otherwise it
 * enters from the right edge. Side entrants fly in horizontally and then circle with no exit to
 * another state. The bottom entrant arrives 1.5 times larger, stays put, and aims three-bullet
 * volleys at the player. mHSpeed, mVSpeed and mMoveForward carry the chosen motion from DoInit
 * into DoUpdate, and OnDead awards score, drops pickups and destroys the enemy.
 */
using UnityEngine;

public class EnemyM12 : EnemyBase
{
    /// <summary>
    /// These are the entry speeds set per mode in DoInit; the sign of mHSpeed also decides which
    /// way the enemy enters and circles.
    /// </summary>
    float mVSpeed;
    float mHSpeed;

    /// <summary>
    /// This is the travel direction while circling; state 1 turns it 60° per second about the
    /// vertical axis.
    /// </summary>
    Vector3 mMoveForward;

    public EnemyM12(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1, float moveSpeedMul = 1, float bltTiMul = 1, bool ifBoss = false)
    {
        pLMB = 2;

        pId = 322;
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

        int goId = 125;
        // Levels 1 and 2 have their own models; every other level uses the third.
        if (pLv == 1)
        {
            goId = 125;
        }
        else if (pLv == 2)
        {
            goId = 126;
        }
        else
        {
            goId = 127;
        }

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }
        LoadRenderers();

        // Left entry sets mHSpeed to -6, and DoUpdate moves along Vector3.left × mHSpeed, so this
        // enemy travels right at 6 units/s from column -1 of row 1.
        if (pBeginPosX <= -1)
        {
            mVSpeed = 6;
            mHSpeed = -6;
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1, 1);
            pCollisionSize = 0.4f * pModelScale;
            pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
        }
        else if (pBeginPosY <= -1)
        {
            // Bottom entry spawns at column 3 of row -1 with model and collision size 1.5 times
            // larger: at scale 1 the radius is 0.6 instead of 0.4.
            mVSpeed = 10;
            mHSpeed = 0;
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(3, -1);
            pCollisionSize = 0.4f * pModelScale * 1.5f;
            pGOInfo.mTrans.localScale = Vector3.one * pModelScale * 1.5f;
        }
        else
        {
            // Right entry sets mHSpeed to 6, so the enemy moves left from column 7 of row 4.
            mVSpeed = 10;
            mHSpeed = 6;
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7, 4);
            pCollisionSize = 0.4f * pModelScale;
            pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
        }
        // Facing starts at world forward for every entry; only state 2 turns it afterwards.
        pGOInfo.mTrans.forward = Vector3.forward;

        // HP is scaled by the global ratio before pMaxHP is taken, so both hold the scaled value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
    }
    public override void OnDead()
    {
        base.OnDead();

        LogicGame.instance.AddScore(1);

        // Endless score uses a base of 257: map 1 at wave 0 gives 257, or 51 over time after the
        // uint truncation.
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

        // The drop chance is 70% × (1 + pTechnoDropMul / 100); for example, a value of 50 gives
        // 1.05, so the drop always happens.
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
        // increment below switches it for later kills.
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
        // The current pHP is passed on, so HP already scaled by DoInit or reduced by damage
        // carries into the copy.
        return new EnemyM12(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        pSkillStateTimeElapse += deltaTime;

        // The bullet timer ticks in every state.
        pBltGenTi -= deltaTime;

        if (pSkillState == 0)
        {
            if (pBeginPosX <= -1)
            {
                // Left entry ends once x reaches 0 and switches to circling, starting along
                // Vector3.left.
                pGOInfo.mTrans.position += Vector3.left * deltaTime * mHSpeed;

                if (pGOInfo.mTrans.position.x >= 0.0f)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;
                    mMoveForward = Vector3.left;
                }
            }
            else if (pBeginPosY <= -1)
            {
                // Bottom entry moves along -z at 10 units/s until it reaches the z of grid row 2,
                // then goes straight to the firing state without circling.
                pGOInfo.mTrans.position += Vector3.back * deltaTime * mVSpeed;

                if (pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0, 2).z)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 2;
                }
            }
            else
            {
                // Right entry ends once x falls to 0, with the same circling start as the left
                // entry.
                pGOInfo.mTrans.position += Vector3.left * deltaTime * mHSpeed;

                if (pGOInfo.mTrans.position.x <= 0.0f)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;
                    mMoveForward = Vector3.left;
                }
            }
        }
        else if (pSkillState == 1)
        {
            // At a speed of 6 units/s and a turn of 60°/s, the path is a circle of radius 6 ÷
            // (π/3) ≈ 5.7 units, completed every 6 s. pMoveSpeedMul is not applied here.
            pGOInfo.mTrans.position += mMoveForward * deltaTime * mHSpeed;
            mMoveForward = Quaternion.AngleAxis(deltaTime * 60, Vector3.up) * mMoveForward;
        }
        else if (pSkillState == 2)
        {
            // While the player lives, forward points from the player to this enemy; the bullets
            // below fire along -forward, toward the player.
            if (LogicGame.instance.pCharacter.pIsDead == false)
            {
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
            }

            // Only state 2 fires, so circling enemies never shoot even though their timer keeps
            // running down.
            if (pBltGenTi < 0)
            {
                for (int i = 0; i < 3; ++i)
                {
                    WutiM2Blt blt = new WutiM2Blt();

                    // The bullet cache id and speed follow the level: 16, 18 or 20 units for
                    // levels 1, 2 and 3.
                    if (pLv == 1)
                    {
                        blt.DoInit(100);
                        blt.pSpeed = 16;
                    }
                    else if (pLv == 2)
                    {
                        blt.DoInit(101);
                        blt.pSpeed = 18;
                    }
                    else if (pLv == 3)
                    {
                        blt.DoInit(103);
                        blt.pSpeed = 20;
                    }
                    // Each bullet is shrunk to 0.9 of its size, and its collision radius is scaled
                    // to match.
                    blt.pGOInfo.mTrans.localScale = Vector3.one * 0.9f;
                    blt.pCollisionSize *= 0.9f;
                    blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    // Bullets start toward the player and then get random yaw offsets: one 10–30°
                    // to one side, one 10–30° to the other, and one within 5° of straight.
                    blt.pGOInfo.mTrans.forward = -1 * pGOInfo.mTrans.forward;
                    if (i == 0)
                    {
                        blt.pGOInfo.mTrans.Rotate(0, UnityEngine.Random.Range(-30f, -10f), 0);
                    }
                    else if (i == 1)
                    {
                        blt.pGOInfo.mTrans.Rotate(0, UnityEngine.Random.Range(10f, 30f), 0);
                    }
                    else
                    {
                        blt.pGOInfo.mTrans.Rotate(0, UnityEngine.Random.Range(-5f, 5f), 0);
                    }

                    LogicGame.instance.mWutiList.Add(blt);

                    // pBltGenTi and pBltIdx are updated once per bullet, so the wait after a
                    // volley is the one chosen at its third bullet: 2.8 × pBltTiMul if pBltIdx is
                    // 3 there, else 1.6 × pBltTiMul. pBltIdx cycles 0–3 and advances 3 per volley.
                    // Starting from 0, the third bullets see 2, 1, 0 and 3, so every fourth volley
                    // is followed by the longer wait.
                    if (pBltIdx == 3)
                    {
                        pBltGenTi = 2.8f * pBltTiMul;
                    }
                    else
                    {
                        pBltGenTi = 1.6f * pBltTiMul;
                    }

                    pBltIdx += 1;
                    if (pBltIdx > 3)
                    {
                        pBltIdx = 0;
                    }
                }
            }
        }

        // An enemy more than 10 units below pBottomPos on z is marked dead and destroyed directly,
        // not through OnDead. This is the only way out for a circling enemy.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
