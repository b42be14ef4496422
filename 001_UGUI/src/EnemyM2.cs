/*
 * Runs an enemy that slides in from one side, stops at column 1 or 5, and fires three-shot
 * spreads. Unless it is a boss, it breaks away after 8 seconds and drifts along −z. The sign of
 * pTurnToward sets the entry direction: zero or negative moves right, positive moves left. DoInit
 * must run before DoUpdate, since it picks the model by level, places and scales it and sets the
 * bullet model id, and pBltIdx carries the position within the spread from frame to frame. OnDead
 * awards score, plays effects and may drop pickups, while leaving the bottom of the field destroys
 * the enemy without those rewards.
 */
using UnityEngine;

/// <summary>
/// WUTI Enemy
/// </summary>
public class EnemyM2 : EnemyBase
{
    /// <summary>
    /// Model id for WutiM2Blt bullets, fixed at 150 in DoInit.
    /// </summary>
    int mBltGOId;

    /// <summary>
    /// Stores spawn settings only. ifBoss keeps the enemy in its firing state for good.
    /// </summary>
    public EnemyM2(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1, float moveSpeedMul = 1, float bltTiMul = 1, bool ifBoss = false)
    {
        pLMB = 2;
        pId = 308;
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

        int lRan = UnityEngine.Random.Range(1, 100);

        //GO
        int lGOId = 12;
        // Level 1 uses model 12, level 2 uses 70, and every other level uses 71.
        if (pLv == 1)
        {
            lGOId = 12;
        }
        else if (pLv == 2)
        {
            lGOId = 70;
        }
        else
        {
            lGOId = 71;
        }

        //Blt GO Id
        mBltGOId = 150;

        // A pGOInfo that is already present is kept, and the cache is asked only when it is null.
        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(lGOId, -1);
        }
        LoadRenderers();

        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(pBeginPosX, pBeginPosY);
        pGOInfo.mTrans.rotation = Quaternion.Euler(0, pTurnToward, 0);

        // HP scaling comes before the pMaxHP copy, so both hold the scaled value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        // Collision size scales with the model; for example, scale 2 gives 1.7 × 2 = 3.4.
        pCollisionSize = 1.7f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
    }

    public override void OnDead()
    {
        base.OnDead();

        //加分
        LogicGame.instance.AddScore(1);
        // The endless score is 521 × map multiplier × (1 + wave/10). Maps 2 and 3 double and
        // triple it, other map ids stay at 1, and a 0.2 factor applies when pIfOverTime is set.
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint lScore = 0;
            float lMapPointMul = 1.0f;
            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                lMapPointMul = 1.0f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                lMapPointMul = 2.0f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                lMapPointMul = 3.0f;
            }

            if (LogicEndless.instance.pIfOverTime)
            {
                // Example: map 1 at wave 3, over time, gives 0.2 × 521 × 1.3 = 135.46, which is
                // cast to 135.
                lScore = (uint)(0.2f * (lMapPointMul * 521.0f * (LogicEndless.instance.pCurMonsterWave * (1.0f / 10.0f) + 1)));
            }
            else
            {
                lScore = (uint)(lMapPointMul * 521.0f * (LogicEndless.instance.pCurMonsterWave * (1.0f / 10.0f) + 1));
            }
            LogicEndless.instance.AddScore(lScore);
        }

        //死亡特效
        GOInfo lGOInfoEff = LogicGOCache.instance.GetGOInfoIns(50, 3.0f);
        // The effect is placed at the enemy's position, so this runs before DoDestroy.
        lGOInfoEff.mTrans.position = pGOInfo.mTrans.position;
        ParticleSystem lPS = lGOInfoEff.mTrans.GetComponent<ParticleSystem>();
        lPS.Play(true);

        //死亡音效
        SoundParam lParam = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        lParam.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(lParam);

        //震动
        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);

        //科技点
        bool lIfDrop = UnityEngine.Random.Range(0.0f, 1.0f) <= 0.7f * (1.0f + 0.01 * LogicGame.instance.pTechnoDropMul);
        // The pickup chance is 0.7 × (1 + pTechnoDropMul/100); for example, a multiplier of 10
        // gives 0.77.
        if (lIfDrop)
        {
            // On the inclusive 1–100 roll, up to 80 gives a coin, 81–87 a fragment and 91–100 a
            // crystal, while 88–90 yield nothing.
            int lRan = UnityEngine.Random.Range(1, 100 + 1);
            if (lRan <= 80)
            {
                WutiCoin lWuti = new WutiCoin(false);
                lWuti.DoInit(19);
                lWuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                lWuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(lWuti);
            }
            else if (80 < lRan && lRan <= 87)
            {
                WutiFragment lWuti = new WutiFragment();
                lWuti.DoInit(93);
                lWuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                lWuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(lWuti);
            }
            else if (87 < lRan && lRan <= 90 && LogicSwitch.instance.pShowLuckyChest)
            {

            }
            else if (90 < lRan && lRan <= 100)
            {
                WutiCrystal lWuti = new WutiCrystal();
                lWuti.DoInit(92);
                lWuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                lWuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(lWuti);
            }
        }

        //生成幸运宝箱
        if (LogicSwitch.instance.pShowLuckyChest)
        {
            // The chest has a separate roll: 10% until mCurMissionWaveChestCnt reaches 1 and 0.3%
            // after, each scaled by the same drop bonus. Each chest increments the counter.
            float lPercent = 0.0f;
            if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
            {
                lPercent = 0.003f;
            }
            else
            {
                lPercent = 0.1f;
            }
            bool lIfGenChest = UnityEngine.Random.Range(0.0f, 1.0f) <= lPercent * (1.0f + 0.01 * LogicGame.instance.pTechnoDropMul);
            if (lIfGenChest)
            {
                WutiChest lWuti = new WutiChest();
                lWuti.DoInit(91);
                lWuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                lWuti.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(lWuti);
                LogicGame.instance.mCurMissionWaveChestCnt++;
            }
        }

        //DoDestroy
        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        // Copies the current fields. After DoInit, pHP already carries the HP ratio, which the
        // copy's DoInit applies once more.
        return new EnemyM2(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // State 0 slides sideways at 3 × pMoveSpeedMul until reaching the x of column 1 when
        // moving right, or of column 5 when moving left.
        if (pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;
            if (pTurnToward <= 0.0f)
            {
                pGOInfo.mTrans.position += Vector3.right * deltaTime * 3.0f * pMoveSpeedMul;
                if (pGOInfo.mTrans.position.x >= LogicGame.instance.GetPostionByScreenXY(1, 0).x)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;
                }
            }
            else
            {
                pGOInfo.mTrans.position += Vector3.left * deltaTime * 3.0f * pMoveSpeedMul;
                if (pGOInfo.mTrans.position.x <= LogicGame.instance.GetPostionByScreenXY(5, 0).x)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;
                }
            }
        }
        else if (pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;
            // State 1 fires whenever pBltGenTi drops below zero and keeps counting time toward the
            // escape check.
            pBltGenTi -= deltaTime;

            //try escape
            if (!pIfBoss)
            {
                // Non-bosses check every 8 seconds. The timer resets either way, so while the
                // character is dead the enemy stays and fires for another 8 seconds before trying
                // again.
                if (pSkillStateTimeElapse > 8.0f)
                {
                    pSkillStateTimeElapse = 0;

                    if (!LogicGame.instance.pCharacter.pIsDead)
                    {
                        pSkillState = 2;
                    }
                }
            }

            if (pBltGenTi < 0)
            {
                WutiM2Blt lWuti = new WutiM2Blt();
                lWuti.DoInit(mBltGOId);
                lWuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                // Bullets travel opposite the enemy's facing, and the second and third shots of
                // each spread are turned +12° and −12° about the bullet's own y axis.
                lWuti.pGOInfo.mTrans.forward = -1.0f * pGOInfo.mTrans.forward;
                if (pBltIdx == 1)
                {
                    lWuti.pGOInfo.mTrans.Rotate(0, 12, 0);
                }
                else if (pBltIdx == 2)
                {
                    lWuti.pGOInfo.mTrans.Rotate(0, -12, 0);
                }
                LogicGame.instance.mWutiList.Add(lWuti);

                // The gap is 0.25 s after each of the first two shots and 0.8 s after the third,
                // each times pBltTiMul with ±10% jitter, so one cycle lasts about 1.3 s at
                // multiplier 1.
                if (pBltIdx == 2)
                {
                    pBltGenTi = 0.8f * pBltTiMul * UnityEngine.Random.Range(0.9f, 1.1f);
                }
                else
                {
                    pBltGenTi = 0.25f * pBltTiMul * UnityEngine.Random.Range(0.9f, 1.1f);
                }
                // pBltIdx cycles 0, 1, 2 and back to 0.
                pBltIdx++;
                if (pBltIdx > 2)
                {
                    pBltIdx = 0;
                }
            }
        }
        else if (pSkillState == 2)
        {
            pSkillStateTimeElapse += deltaTime;
            // State 2 leaves along −z at 7 × pMoveSpeedMul while drifting sideways at a fixed 1
            // unit per second in its entry direction, and it no longer fires.
            pGOInfo.mTrans.position += Vector3.back * deltaTime * 7.0f * pMoveSpeedMul;

            if (pTurnToward <= 0.0f)
            {
                pGOInfo.mTrans.position += Vector3.right * deltaTime * 1.0f;
            }
            else
            {
                pGOInfo.mTrans.position += Vector3.left * deltaTime * 1.0f;
            }
        }

        //出界
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            // Falling more than 10 units below pBottomPos calls DoDestroy directly, which skips
            // OnDead's score and drops.
            pIsDead = true;
            DoDestroy();
        }
    }
}
