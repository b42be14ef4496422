/*
 * Drives an enemy that advances down the field, then alternates between firing full rings of
 * bullets and sliding sideways. The constructor only stores spawn settings. DoInit must run before
 * DoUpdate: it takes a cached game object, places and scales it, and applies the global HP ratio.
 * DoUpdate steps a state machine kept in the inherited pSkillState and pSkillStateTimeElapse
 * fields. OnDead awards score, spawns effects and random pickups into LogicGame's mWutiList, then
 * destroys the enemy.
 */
using UnityEngine;

public class EnemyM1 : EnemyBase
{
    /// <summary>
    /// Cache id for the bullets fired in state 2; it is set in DoInit, so firing depends on DoInit
    /// having run.
    /// </summary>
    int mBltGOId;

    public EnemyM1(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1, float moveSpeedMul = 1, float bltTiMul = 1, bool ifBoss = false)
    {
        pLMB = 2;

        pId = 307;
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

        int rndIns = UnityEngine.Random.Range(0, 10);
        int goId = 22;
        // Levels 1 and 2 each have their own model; every other level, including zero or negative
        // values, uses the third.
        if (pLv == 1)
        {
            goId = 22;
        }
        else if (pLv == 2)
        {
            goId = 35;
        }
        else
        {
            goId = 36;
        }

        mBltGOId = 145;

        // An existing pGOInfo is kept, so only the first DoInit draws from the cache, while the
        // transform setup below runs on every call.
        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }
        LoadRenderers();

        // The grid cell (pBeginPosX, pBeginPosY) becomes a world position, and pTurnToward becomes
        // a yaw about the vertical axis.
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(pBeginPosX, pBeginPosY);
        pGOInfo.mTrans.rotation = Quaternion.Euler(0, pTurnToward, 0);

        // pMaxHP is taken after scaling: a constructor HP of 100 with pEnemyHPRatio 1.5 gives 150
        // for both.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 2.0f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
    }
    public override void OnDead()
    {
        base.OnDead();

        LogicGame.instance.AddScore(1);

        // Endless score is 521 × map multiplier × (1 + 0.1 × wave), cut to 20% when over time and
        // truncated by the uint cast. For example, map 2 at wave 5 gives 1563, or 312 over time.
        // Map ids outside 1–3 keep the multiplier at 1.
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
                score = (uint)(mapMul * 521 * ((float)LogicEndless.instance.pCurMonsterWave * 0.1f + 1) * 0.2f);
            else
                score = (uint)(mapMul * 521 * ((float)LogicEndless.instance.pCurMonsterWave * 0.1f + 1));

            LogicEndless.instance.AddScore(score);
        }

        // The death effect is placed at this enemy's position before DoDestroy runs.
        GOInfo fx = LogicGOCache.instance.GetGOInfoIns(50, 3);
        fx.mTrans.position = pGOInfo.mTrans.position;
        var ps = fx.mTrans.GetComponent<ParticleSystem>();
        ps.Play(true);

        SoundParam paramDie = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        paramDie.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(paramDie);

        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);

        // The drop chance is 70%, raised by pTechnoDropMul as a percentage: a value of 20 gives
        // 0.7 × 1.2 = 0.84.
        bool ifDroped = UnityEngine.Random.Range(0.0f, 1.0f) <= 0.7f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
        if (ifDroped)
        {
            // The int Range excludes its maximum, giving 1–100: 1–80 drops a coin, 81–87 a
            // fragment and 91–100 a crystal.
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

        // Chests are rolled separately from the drop above: 10% until one chest has dropped this
        // wave, then 0.3%, both scaled by pTechnoDropMul.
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

                // This counter lowers the chest chance for every later kill in the same wave.
                LogicGame.instance.mCurMissionWaveChestCnt += 1;
            }
        }

        // Destruction comes last because each spawn above copies this enemy's position.
        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        // The current pHP is passed on, so HP already scaled by DoInit or reduced by damage
        // carries into the copy.
        return new EnemyM1(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // State 0 walks along -forward at 15 units/s × pMoveSpeedMul until it reaches the z of
        // grid row 2.
        if (pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;
            pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * -15.0f * pMoveSpeedMul;

            if (pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0, 2).z)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
            }
        }
        else if (pSkillState == 1)
        {
            // State 1 is a 0.2 s pause before each firing phase; states 3 and 4 also return here.
            pSkillStateTimeElapse += deltaTime;
            if (pSkillStateTimeElapse > 0.2f)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 2;
            }
        }
        else if (pSkillState == 2)
        {
            pSkillStateTimeElapse += deltaTime;

            // Forward points from the player to this enemy, matching the -forward travel
            // convention of state 0. While the player is dead, the last facing is kept.
            if (LogicGame.instance.pCharacter.pIsDead == false)
            {
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
            }

            // The fire timer only counts down in this state, so time spent moving or pausing does
            // not advance it.
            pBltGenTi -= deltaTime;

            // After 2.5 s of firing, an enemy right of the camera slides left (state 3); otherwise
            // it slides right (state 4).
            if (pSkillStateTimeElapse > 2.5f)
            {
                pSkillStateTimeElapse = 0;

                if (pGOInfo.mTrans.position.x > CameraMgr.instance.pMainCameraTrans.position.x)
                {
                    pSkillState = 3;
                }
                else
                {
                    pSkillState = 4;
                }
            }
            if (pBltGenTi < 0)
            {
                // The 15 bullets are 24° apart and cover a full 360°. The random offset of -30° to
                // 30° turns the whole ring each volley.
                float beginRote = UnityEngine.Random.Range(-30f, 30);
                for (int i = 0; i < 15; ++i)
                {
                    WutiM2Blt blt = new WutiM2Blt();
                    blt.DoInit(mBltGOId);
                    blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    // Forward is reset to world back before the relative Rotate, so the ring does
                    // not depend on the enemy's own facing.
                    blt.pGOInfo.mTrans.forward = Vector3.back;

                    blt.pGOInfo.mTrans.Rotate(0, beginRote + i * 24, 0);
                    LogicGame.instance.mWutiList.Add(blt);
                }
                // The next volley comes after 1.6 s × pBltTiMul with ±10% jitter: 1.44–1.76 s when
                // pBltTiMul is 1.
                pBltGenTi = 1.6f * pBltTiMul * UnityEngine.Random.Range(0.9f, 1.1f);
            }
        }
        else if (pSkillState == 3)
        {
            pSkillStateTimeElapse += deltaTime;
            // State 3 slides left at 4 units/s × pMoveSpeedMul until it reaches grid column 1,
            // then pauses and fires again.
            pGOInfo.mTrans.position += Vector3.left * deltaTime * 4.0f * pMoveSpeedMul;
            if (pGOInfo.mTrans.position.x <= LogicGame.instance.GetPostionByScreenXY(1, 0).x)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
            }
        }
        else if (pSkillState == 4)
        {
            pSkillStateTimeElapse += deltaTime;
            // State 4 mirrors state 3, sliding right to grid column 5.
            pGOInfo.mTrans.position += Vector3.right * deltaTime * 4.0f * pMoveSpeedMul;
            if (pGOInfo.mTrans.position.x >= LogicGame.instance.GetPostionByScreenXY(5, 0).x)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
            }
        }
        // In any state, an enemy more than 10 units below pBottomPos on z is marked dead and
        // destroyed directly, not through OnDead.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
