/*
 * Runs one boss from spawn to death as a timed state machine stepped by DoUpdate. The constructor
 * only stores the rule's values. DoInit takes a model by level, places it above the screen and
 * scales HP by the global ratio, and CopySelf rebuilds a fresh instance from the stored values.
 * Each frame the base drift runs first, then the boss turns away from the player and steps its
 * state, adding shot objects to LogicGame's shared list. OnDead adds score, plays the death
 * effect, sound and camera shake, then releases the model.
 */
using UnityEngine;

/// <summary>
/// Big boss: flies in to the top row, roams it firing fans of curving shots (WutiBoss1Blt) at the
/// player and, every 6 seconds, a swirling ring. Angry at low HP it fires faster.
/// States: 0 enter, 1 roam and fire, 2 ring.
/// </summary>
public class EnemyBoss1 : EnemyBase
{
    /// <summary>
    /// Cache id of the model every fan and ring shot takes.
    /// </summary>
    private const int BLT_GO_ID = 146;

    /// <summary>
    /// Roam target in state 1; it drifts with the screen each frame and is re-rolled to a random
    /// column of row 1 once reached.
    /// </summary>
    private Vector3 mNextMovePos;

    /// <summary>
    /// Takes no model and applies no HP ratio, so a template built here can be copied any number of
    /// times before play.
    /// </summary>
    public EnemyBoss1(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1.0f, float moveSpeedMul = 1.0f, float bltTiMul = 1.0f, bool ifBoss = false)
    {
        pLMB = 3;
        pId = 316;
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
        // Level 1 takes model 87 and level 2 takes 88; any other level, 0 or negative included,
        // takes 89.
        int goId = 87;
        if (pLv == 1)
        {
            goId = 87;
        }
        else if (pLv == 2)
        {
            goId = 88;
        }
        else
        {
            goId = 89;
        }

        // A model already held is reused, so a repeated DoInit does not take a second one from the
        // cache.
        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }
        LoadRenderers();

        // Starts above the visible area, in the middle column.
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(3, -1);
        pGOInfo.mTrans.rotation = Quaternion.Euler(0, pTurnToward, 0);
        // Scaling here rather than in the constructor means each copy scales once from the stored
        // value: hp 1000 at ratio 1.5 gives 1500, and the 15% low-HP line falls at 225.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        // The collision radius grows with scale: a scale of 1.5 gives 3.
        pCollisionSize = 2f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
    }

    public override void OnLowHP()
    {
        base.OnLowHP();
        LogicGame.instance.pBattlePage.ShowBossAngryTxtTip();
    }

    public override void OnDead()
    {
        // The base wreck is made first, while the model still has its position and scale;
        // DoDestroy at the end gives the model back.
        base.OnDead();
        LogicGame.instance.AddScore(1);
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            float rat = 1f;
            if (LogicEndless.instance.pSelectedMapId == 2)
            {
                rat = 2f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                rat = 3f;
            }

            // Example: map 2, wave 5, on time: 2 × 2736 × (0.5 + 1) = 8208. Overtime keeps a
            // fifth, 1641.6, which truncates to 1641.
            uint score = (uint)(rat * 2736f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1f));
            if (LogicEndless.instance.pIfOverTime)
            {
                score = (uint)(0.2f * (rat * 2736f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1f)));
            }
            LogicEndless.instance.AddScore(score);
        }

        GOInfo goDie = LogicGOCache.instance.GetGOInfoIns(50, 3.0f);
        goDie.mTrans.position = pGOInfo.mTrans.position;
        goDie.mTrans.GetComponent<ParticleSystem>().Play(true);

        SoundParam sp = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        sp.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(sp);

        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);

        // Runs last, because every step above still reads the model's position.
        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        // Passes the stored pHP; on a template that has not run DoInit, this is the unscaled
        // value.
        return new EnemyBoss1(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // Faces away from the player, so shots fly along -forward at it.
        if (!LogicGame.instance.pCharacter.pIsDead)
        {
            // Skipped while the player is dead, so the boss keeps its last facing.
            pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
        }

        if (pSkillState == 0)
        {
            // Moves back at 12 × pMoveSpeedMul against the base's forward drift of 3, a net 9
            // units per second at multiplier 1, until it passes row 1.
            pGOInfo.mTrans.position += Vector3.back * deltaTime * 12 * pMoveSpeedMul;
            if (pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0, 1).z)
            {
                pSkillState = 1;
                pSkillStateTimeElapse = 0f;
                // With the timer at 0, the first fan fires on the next frame.
                pBltGenTi = 0f;
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(Random.Range(1, 6), 1);
            }
        }
        else if (pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;

            // The roam point keeps its place on the screen.
            mNextMovePos += Vector3.forward * deltaTime * 3f;
            // 0.3 is the arrival tolerance. The integer Random.Range excludes its top, so new
            // targets fall in columns 1 to 5.
            if (Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos) > 0.3f)
            {
                pGOInfo.mTrans.position += (mNextMovePos - pGOInfo.mTrans.position).normalized * deltaTime * 5f * pMoveSpeedMul;
            }
            else
            {
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(Random.Range(1, 6), 1);
            }

            pBltGenTi -= deltaTime;
            if (pBltGenTi < 0f)
            {
                // A fan of five: the side shots curve inward and outward in turn.
                for (int i = -2; i <= 2; i++)
                {
                    WutiBoss1Blt blt = new WutiBoss1Blt();
                    blt.DoInit(BLT_GO_ID);
                    blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    // The boss faces away from the player, so its reversed forward points at the
                    // player; the Rotate then spreads the five shots from -30 to +30 degrees.
                    blt.pGOInfo.mTrans.forward = -1f * pGOInfo.mTrans.forward;
                    blt.pGOInfo.mTrans.Rotate(0f, i * 15f, 0f);
                    // The left shots get -1, the centre shot 0 and the right shots 1.
                    blt.pRotateFlag = i < 0 ? -1 : (i > 0 ? 1 : 0);
                    LogicGame.instance.mWutiList.Add(blt);
                }
                // The fan fires every 1.5 s, or 0.9 s once low on HP, times pBltTiMul; at
                // multiplier 2 that is 3 s and 1.8 s.
                pBltGenTi = (pIsLowHP ? 0.9f : 1.5f) * pBltTiMul;
            }

            // After 6 s of roaming it switches to rings; with the timer at 0, the first ring fires
            // next frame.
            if (pSkillStateTimeElapse > 6f)
            {
                pSkillStateTimeElapse = 0f;
                pSkillState = 2;
                pBltIdx = 0;
                pBltGenTi = 0f;
            }
        }
        else if (pSkillState == 2)
        {
            pBltGenTi -= deltaTime;
            if (pBltGenTi < 0f)
            {
                // Three rings of 18, each turning one way, offset from the last.
                float offset = Random.Range(-10f, 10f);
                // 18 shots at 20 degrees apart make a full 360-degree ring.
                for (int i = 0; i < 18; i++)
                {
                    WutiBoss1Blt blt = new WutiBoss1Blt();
                    blt.DoInit(BLT_GO_ID);
                    blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    blt.pGOInfo.mTrans.forward = Vector3.back;
                    blt.pGOInfo.mTrans.Rotate(0f, offset + i * 20f, 0f);
                    // Rings 0 and 2 get flag 1 and ring 1 gets -1.
                    blt.pRotateFlag = pBltIdx % 2 == 0 ? 1 : -1;
                    LogicGame.instance.mWutiList.Add(blt);
                }
                pBltIdx++;
                // While rings fire the roam target is not used, so the boss holds its place on the
                // screen.
                pBltGenTi = 0.6f * pBltTiMul;
                if (pBltIdx >= 3)
                {
                    pSkillState = 1;
                    pSkillStateTimeElapse = 0f;
                    // The first fan after the rings waits 1 s × pBltTiMul, toward a fresh roam
                    // target.
                    pBltGenTi = 1f * pBltTiMul;
                    mNextMovePos = LogicGame.instance.GetPostionByScreenXY(Random.Range(1, 6), 1);
                }
            }
        }
    }
}
