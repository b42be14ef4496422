/*
 * Runs an enemy that flies from its spawn cell to a random cell on its own side of the screen,
 * fires one aimed bullet, then dashes off along +z with its move animation at triple speed. DoInit
 * must run first: it loads the model, fixes scale and collision size, caches the child Animation
 * and chooses the destination. DoUpdate steps pSkillState through 0, 2, 3 and 4, and state 3 lasts
 * exactly one frame. The enemy is removed either by OnDead, which scores, plays effects and may
 * drop pickups, or when it leaves the field or has dashed for more than 3.5 seconds.
 */
using UnityEngine;

/// <summary>
/// WUTI Enemy
/// </summary>
public class EnemyM17 : EnemyBase
{
    /// <summary>
    /// Target of the state 2 flight, chosen once in DoInit.
    /// </summary>
    Vector3 mNextMovePos;
    /// <summary>
    /// Animation on the model's first child. Its move clip is sped up during the dash and reset in
    /// DoDestroy.
    /// </summary>
    Animation mAnimation;

    /// <summary>
    /// Only stores spawn values. modelScale is kept for CopySelf, but DoInit applies a fixed scale
    /// instead.
    /// </summary>
    public EnemyM17(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1, float moveSpeedMul = 1, float bltTiMul = 1, bool ifBoss = false)
    {
        pLMB = 2;
        pId = 329;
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

        int lRan = UnityEngine.Random.Range(0, 10);

        //GO
        int lGOId = 151;
        // Level 1 uses model 151, level 2 uses 152, and any other level uses 153.
        if (pLv == 1)
        {
            lGOId = 151;
        }
        else if (pLv == 2)
        {
            lGOId = 152;
        }
        else
        {
            lGOId = 153;
        }

        // An existing pGOInfo is reused, and a model is fetched from the cache only when none is
        // set.
        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(lGOId, -1);
        }
        LoadRenderers();

        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(pBeginPosX, pBeginPosY);
        pGOInfo.mTrans.rotation = Quaternion.Euler(0, pTurnToward, 0);

        // HP is scaled before it is copied into pMaxHP, so the two are equal at spawn.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        // Size and scale are fixed at 1.4 and 0.7 and ignore pModelScale.
        pCollisionSize = 1.4f;
        pGOInfo.mTrans.localScale = Vector3.one * 0.7f;

        //Animation
        mAnimation = pGOInfo.mTrans.GetChild(0).GetComponent<Animation>();

        // Spawns left of column 3 head for columns 1–2 and the rest for columns 4–5, each in rows
        // 0–3, since int Random.Range excludes its upper bound.
        if (pBeginPosX < 3)
        {
            mNextMovePos = LogicGame.instance.GetPostionByScreenXY(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(0, 4));
        }
        else
        {
            mNextMovePos = LogicGame.instance.GetPostionByScreenXY(UnityEngine.Random.Range(4, 6), UnityEngine.Random.Range(0, 4));
        }
    }

    /// <summary>
    /// Sets the move clip back to speed 1 before the base destroy, undoing the 3× speed set when
    /// the dash starts, so the model does not keep the faster speed.
    /// </summary>
    public override void DoDestroy()
    {
        //Animation
        mAnimation["move"].speed = 1;
        base.DoDestroy();
    }

    public override void OnDead()
    {
        base.OnDead();

        //加分
        LogicGame.instance.AddScore(1);
        // The endless mode score is 521 × map multiplier × (1 + wave/10). The multiplier is 2 or 3
        // for maps 2 and 3 and 1 otherwise, and the result is cut to a fifth when over time.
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
                // Example: map 3 at wave 10 gives 3 × 521 × 2 = 3126, or 625 after the 0.2 factor
                // and truncation to uint.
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
        // The effect is placed at the enemy's current position, which is why the effects run
        // before DoDestroy.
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
        // The drop chance is 0.7 × (1 + pTechnoDropMul/100). The comparison is done in double
        // because 0.01 is a double literal.
        if (lIfDrop)
        {
            // The 1–100 roll gives a coin 80% of the time, a fragment 7% and a crystal 10%, while
            // 88–90 give no pickup.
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
            // The chest chance falls from 10% to 0.3% once mCurMissionWaveChestCnt is at least 1,
            // before the same pTechnoDropMul bonus is applied.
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
                // Incrementing the counter makes each later roll use the 0.3% rate.
                LogicGame.instance.mCurMissionWaveChestCnt++;
            }
        }

        //DoDestroy
        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        // Built from the current fields, so if DoInit has run, pHP here already carries the ratio
        // scaling, and the copy's DoInit scales it again.
        return new EnemyM17(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // State 0 only starts the move animation at normal speed and jumps straight to state 2, so
        // state 1 is never used.
        if (pSkillState == 0)
        {
            mAnimation["move"].speed = 1.0f;
            pSkillState = 2;
        }
        else if (pSkillState == 2)
        {
            float lDis = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);
            if (lDis > 0.3f)
            {
                // Flies toward the target at 12 × pMoveSpeedMul units per second and switches to
                // state 3 once within 0.3 units.
                pGOInfo.mTrans.position += (mNextMovePos - pGOInfo.mTrans.position).normalized *
                    deltaTime * 12.0f * pMoveSpeedMul;
            }
            else
            {
                pSkillState = 3;
            }
        }
        else if (pSkillState == 3)
        {
            pSkillStateTimeElapse += deltaTime;
            if (!LogicGame.instance.pCharacter.pIsDead)
            {
                // Facing is set away from the character so that the reversed forward given to the
                // bullet points at the character.
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position -
                    LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
            }

            // Bullet speed depends on level: 12, 13 or 14, plus up to 1 at random. Other levels
            // leave pSpeed unset here. The speed is assigned before DoInit(147).
            WutiEnemyTMBlt lWuti = new WutiEnemyTMBlt();
            if (pLv == 1)
            {
                lWuti.pSpeed = 12.0f + UnityEngine.Random.Range(0.0f, 1.0f);
            }
            else if (pLv == 2)
            {
                lWuti.pSpeed = 13.0f + UnityEngine.Random.Range(0.0f, 1.0f);
            }
            else if (pLv == 3)
            {
                lWuti.pSpeed = 14.0f + UnityEngine.Random.Range(0.0f, 1.0f);
            }
            lWuti.DoInit(147);
            lWuti.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
            lWuti.pGOInfo.mTrans.forward = pGOInfo.mTrans.forward * (-1.0f);
            LogicGame.instance.mWutiList.Add(lWuti);

            // These steps run once: the enemy enters the dash, speeds the move clip to 3×, faces
            // −z and restarts pLiveTime for the 3.5 second limit.
            pSkillState = 4;
            mAnimation["move"].speed = 3.0f;
            pGOInfo.mTrans.forward = Vector3.back;
            pLiveTime = 0;
        }
        else if (pSkillState == 4)
        {
            // With forward fixed at −z, subtracting it moves the enemy along +z at 18 units per
            // second, regardless of pMoveSpeedMul.
            pGOInfo.mTrans.position -= pGOInfo.mTrans.forward * deltaTime * 18.0f;
        }

        //出界
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10 ||
            (pSkillState == 4 && pLiveTime > 3.5f))
        {
            // This path calls DoDestroy directly rather than OnDead, so no score or drops are
            // given. The lifetime test applies only in state 4.
            pIsDead = true;
            DoDestroy();
        }
    }
}
