/*
 * Drives a boss with the same spawn, HP scaling and death path as EnemyBoss1 but a two-state
 * update. Once it reaches row 1 it sways sideways, and two independent timers fire the needle
 * rings and the aimed spread, each adding shot objects to LogicGame's shared list. It never turns
 * after DoInit sets its yaw; only the aimed spread follows the player's position.
 */
using UnityEngine;

/// <summary>
/// Cactus boss: flies in to the top row and sways along it, shooting rings of needles
/// (WutiM2Blt) around itself and, between rings, an aimed spread at the player. Angry at low HP
/// the rings come twice as often.
/// States: 0 enter, 1 sway and fire.
/// </summary>
public class EnemyBossCactus : EnemyBase
{
    /// <summary>
    /// Cache id of the model that both the ring needles and the aimed needles take.
    /// </summary>
    private const int BLT_GO_ID = 103;

    /// <summary>
    /// The sway starts toward the left and flips at columns 1 and 5.
    /// </summary>
    private bool mIfLeftMove = true;

    /// <summary>
    /// Kept apart from pBltGenTi, so the aimed spread runs on its own clock between rings.
    /// </summary>
    private float mAimBltGenTi;

    /// <summary>
    /// Only stores values, as EnemyBoss1 does, so a template can be copied before play.
    /// </summary>
    public EnemyBossCactus(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1.0f, float moveSpeedMul = 1.0f, float bltTiMul = 1.0f, bool ifBoss = false)
    {
        pLMB = 3;
        pId = 317;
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
        // Level 1 takes model 95 and level 2 takes 96; any other level takes 97.
        int goId = 95;
        if (pLv == 1)
        {
            goId = 95;
        }
        else if (pLv == 2)
        {
            goId = 96;
        }
        else
        {
            goId = 97;
        }

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }
        LoadRenderers();

        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(3, -1);
        pGOInfo.mTrans.rotation = Quaternion.Euler(0, pTurnToward, 0);
        // HP is scaled once per copy, then pMaxHP fixes the 15% low-HP line from the scaled value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 2f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
        // Because the entry state returns before this timer ticks, the first aimed spread comes 1
        // s after the boss reaches row 1.
        mAimBltGenTi = 1f;
    }

    public override void OnLowHP()
    {
        base.OnLowHP();
        LogicGame.instance.pBattlePage.ShowBossAngryTxtTip();
    }

    public override void OnDead()
    {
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

            // Example: map 3, wave 0: 3 × 2736 × 1 = 8208. Map 1 at wave 10 gives 5472, or 1094 in
            // overtime.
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

        // Releases the model after the effect has read its position.
        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        return new EnemyBossCactus(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        if (pSkillState == 0)
        {
            // Net speed at multiplier 1 is 9 units per second once the base drift of 3 is taken
            // off.
            pGOInfo.mTrans.position += Vector3.back * deltaTime * 12 * pMoveSpeedMul;
            if (pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0, 1).z)
            {
                pSkillState = 1;
                // With the timer at 0, the first ring fires on the first sway frame.
                pBltGenTi = 0f;
            }
            // Returns early, so neither the sway nor the aimed timer runs during the entry.
            return;
        }

        // Keeps its place on the screen and sways between columns 1 and 5.
        pGOInfo.mTrans.position += (mIfLeftMove ? Vector3.left : Vector3.right) * deltaTime * 2.5f * pMoveSpeedMul;
        // Columns 1 and 5 of row 1 give the turn points; the speed is 2.5 × pMoveSpeedMul
        // sideways.
        if (mIfLeftMove && pGOInfo.mTrans.position.x <= LogicGame.instance.GetPostionByScreenXY(1, 1).x)
        {
            mIfLeftMove = false;
        }
        else if (!mIfLeftMove && pGOInfo.mTrans.position.x >= LogicGame.instance.GetPostionByScreenXY(5, 1).x)
        {
            mIfLeftMove = true;
        }

        pBltGenTi -= deltaTime;
        if (pBltGenTi < 0f)
        {
            // A ring of 16 needles, turned a little further each time.
            float offset = pBltIdx * 7f;
            for (int i = 0; i < 16; i++)
            {
                WutiM2Blt blt = new WutiM2Blt();
                blt.DoInit(BLT_GO_ID);
                blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                blt.pGOInfo.mTrans.forward = Vector3.back;
                blt.pGOInfo.mTrans.Rotate(0f, offset + i * 22.5f, 0f);
                // Ring needles fly at 12; the aimed needles below don't set pSpeed.
                blt.pSpeed = 12f;
                LogicGame.instance.mWutiList.Add(blt);
            }
            pBltIdx++;
            // Rings come every 2 s, or 1 s once low on HP, times pBltTiMul.
            pBltGenTi = (pIsLowHP ? 1f : 2f) * pBltTiMul;
        }

        mAimBltGenTi -= deltaTime;
        // While the player is dead the timer stays below zero, so a spread fires on the first
        // frame the player is alive again.
        if (mAimBltGenTi < 0f && !LogicGame.instance.pCharacter.pIsDead)
        {
            Vector3 toPlayer = LogicGame.instance.pCharacter.pGOInfo.mTrans.position - pGOInfo.mTrans.position;
            // Zeroing y keeps the aimed shots level even if the heights differ.
            toPlayer.y = 0f;
            for (int i = -1; i <= 1; i++)
            {
                WutiM2Blt blt = new WutiM2Blt();
                blt.DoInit(BLT_GO_ID);
                blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                blt.pGOInfo.mTrans.forward = toPlayer.normalized;
                // The three shots fan out at -10, 0 and +10 degrees around the line to the player.
                blt.pGOInfo.mTrans.Rotate(0f, i * 10f, 0f);
                LogicGame.instance.mWutiList.Add(blt);
            }
            // The next spread comes 1.3 s × pBltTiMul later, whether or not the boss is low on HP.
            mAimBltGenTi = 1.3f * pBltTiMul;
        }
    }
}
