/*
 * Spawns an enemy on one of two paths chosen by its spawn settings, weaves it as it moves, and
 * awards score and rolls item drops when it is killed. The constructor only stores settings.
 * DoInit picks a model by level, places the enemy and scales its HP, and DoUpdate moves it each
 * frame and removes it once it leaves the play area. A negative pBeginPosY sends it down the
 * field; otherwise a negative pBeginPosX sends it sideways from a random edge. DoInit and DoUpdate
 * test these two values in the same order, so the movement always matches the spawn.
 */
using UnityEngine;
using UI;

public class EnemyM6:EnemyBase
{
    /// <summary>
    /// Side chosen once in DoInit: 0 spawns at screen column -1 and moves right, 1 spawns at column
    /// 7 and moves left.
    /// </summary>
    int ifRight;
    public EnemyM6(int lv,int beginPosX,int beginPosY,float turnToward,float hp,float modelScale = 1.0f,float moveSpeedMul = 1.0f,float bltTiMul = 1.0f,bool ifBoss = false)
    {
		pLMB = 2;
        pId = 312;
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

        // Level 1 and level 2 each get their own cached object, and any other level, including 0
        // or a negative one, falls through to the third.
        int enemyGOId = 83;
        if(pLv == 1)
            enemyGOId = 83;
        else if(pLv == 2)
            enemyGOId = 84;
        else
            enemyGOId = 85;

        if (pGOInfo == null)
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(enemyGOId);
        LoadRenderers();
        
        // Random.Range with int bounds excludes the upper bound, so this gives 0 or 1, and
        // Range(2,4+1) below gives 2, 3 or 4.
        ifRight = UnityEngine.Random.Range(0,2);

        if(pBeginPosY < 0)
        {
            // Downward path: keeps the given row and picks a random column from 2 to 4.
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(UnityEngine.Random.Range(2,4+1),pBeginPosY);
        }
        
        else if(pBeginPosX < 0)
        {
            // Sideways path, reached only when pBeginPosY is not negative; if neither begin value
            // is negative, the position is not set here at all.
            if(ifRight == 0)
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1,UnityEngine.Random.Range(2,4+1));
            else
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7,UnityEngine.Random.Range(2,4+1));
        }

        pGOInfo.mTrans.forward = Vector3.forward;
        
        // HP is scaled before pMaxHP is copied, so both hold the scaled value, e.g. hp 100 with
        // ratio 1.5 gives 150 for each.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 1.7f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * pModelScale; 
    }
    /// <summary>
    /// Grants score, plays the death effects, may drop items, then destroys the enemy.
    /// The drop rolls must run before DoDestroy because they read this enemy's position.
    /// </summary>
    public override void OnDead()
    {
        base.OnDead();
        LogicGame.instance.AddScore((uint)1);
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint addScore = 0;
            float environmentRatio = 1f;
            if (LogicEndless.instance.pSelectedMapId == 1) environmentRatio = 1f;
            else if (LogicEndless.instance.pSelectedMapId == 2) environmentRatio = 2f;
            else if (LogicEndless.instance.pSelectedMapId == 3) environmentRatio = 3f;
            if (LogicEndless.instance.pIfOverTime)
            {
                // Score = map ratio × 257 × (1 + wave × 0.1), cut to a fifth after overtime.
                // Example: map 2, wave 5, gives 2 × 257 × 1.5 = 771, or 154 after overtime. Any
                // other map id keeps ratio 1.
                addScore = (uint)(0.2f * (environmentRatio * 257f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            else
            {
                addScore = (uint)(environmentRatio * 257 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
            }
            LogicEndless.instance.AddScore(addScore);
        }
        //爆炸光效
        GOInfo explosionGOInfo = LogicGOCache.instance.GetGOInfoIns(50,3f);
        explosionGOInfo.mTrans.position = pGOInfo.mTrans.position;
        ParticleSystem explodeEffect = explosionGOInfo.mTrans.GetComponent<ParticleSystem>();
        explodeEffect.Play(true);
        SoundParam param = new SoundParam(new SoundContent("Monster/die",ESoundType.Game));
        param.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(param);
        // Base drop chance 0.7, raised by pTechnoDropMul percent, e.g. 20 gives 0.7 × 1.2 = 0.84;
        // from about 43 upward it reaches 1 and every kill drops.
        bool ifDropWuti = Random.Range(0f,1f) <= 0.7f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
        if(ifDropWuti)
        {
            // Roll 1 to 100: 1–80 spawns a WutiCoin, 81–87 a WutiFragment, 91–100 a WutiCrystal,
            // and 88–90 match no band and spawn nothing.
            int randWutiVal = Random.Range(1,101);
            if(1 <= randWutiVal && randWutiVal <= 80)
            {
                WutiCoin wutiCoin = new WutiCoin(false);
                wutiCoin.DoInit(19);
                wutiCoin.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                wutiCoin.pGOInfo.mTrans.forward = new Vector3(0,0,-1);
                LogicGame.instance.mWutiList.Add(wutiCoin);
            }
             else if(80 < randWutiVal && randWutiVal <= 87)
            {
                WutiFragment wutiFragment = new WutiFragment();
                wutiFragment.DoInit(93);
                wutiFragment.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                wutiFragment.pGOInfo.mTrans.forward = new Vector3(0,0,-1);
                LogicGame.instance.mWutiList.Add(wutiFragment);
            }
            else if(90 < randWutiVal && randWutiVal <= 100)
            {
                WutiCrystal wutiCrystal = new WutiCrystal();
                wutiCrystal.DoInit(92);
                wutiCrystal.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                wutiCrystal.pGOInfo.mTrans.forward = new Vector3(0,0,-1);
                LogicGame.instance.mWutiList.Add(wutiCrystal);
            }
        }
        if (LogicSwitch.instance.pShowLuckyChest)
        {
            float ratio;
            // The chest rate falls from 0.1 to 0.003 once mCurMissionWaveChestCnt is at least 1,
            // so with pTechnoDropMul 0 the first chest comes at 10% per kill and later ones at
            // 0.3%.
            if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
            {
                ratio = 0.003f;
            }
            else
            {
                ratio = 0.1f;
            }
            bool ifDropWutiChest = Random.Range(0f, 1f) <= ratio * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
            if (ifDropWutiChest)
            {
                WutiChest wutiChest = new WutiChest();
                wutiChest.DoInit(91);
                wutiChest.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                wutiChest.pGOInfo.mTrans.forward = new Vector3(0, 0, -1);
                LogicGame.instance.mWutiList.Add(wutiChest);
                LogicGame.instance.mCurMissionWaveChestCnt += 1;
            }

        }
        CameraMgr.instance.ShakeCamera(0.28f,0.2f);
        DoDestroy();
    }
    public override EnemyBase CopySelf()
    {
        // Builds from the current field values, so pHP is passed as it stands at the time of the
        // call, not as the constructor received it.
        return new EnemyM6(pLv,pBeginPosX,pBeginPosY,pTurnToward,pHP,pModelScale,pMoveSpeedMul,pBltTiMul,pIfBoss);
    }
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        // The flag on LogicGame is shared by every enemy, and setting it to 1 stops later frames
        // and other enemies from showing the guide again; the 3 s live-time check delays it until
        // this enemy has been on screen that long.
        if(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame && LogicGame.instance.pNewPlayerGameFlag == 0 && this.pLiveTime >= 3)
        {
            LogicGame.instance.pNewPlayerGameFlag = 1;
            UIGuideSystem.instance.ShowBattleSkillAngryGuide(null);
        }

        if(pBeginPosY < 0)
        {
            // Downward path travels toward -z at 7 units per second; the sideways path below
            // travels at 3. Both speeds are scaled by pMoveSpeedMul.
            pGOInfo.mTrans.position += Vector3.back * deltaTime * 7 * pMoveSpeedMul;
        }
        else if(pBeginPosX < 0)
        {
            if(ifRight == 0)
                pGOInfo.mTrans.position += Vector3.right * deltaTime * 3 * pMoveSpeedMul;
            else
                pGOInfo.mTrans.position += Vector3.left * deltaTime * 3 * pMoveSpeedMul;
        }
        
        pBltGenTi -= deltaTime;

        // States 0 and 1 alternate to make the weave, at a fixed 0.8 units per second that
        // pMoveSpeedMul does not scale. The downward path drifts left for 2 s and then right for 2
        // s, about 1.6 units each way. The sideways path drifts toward +z for 1.6 s and then back,
        // about 1.28 units each way.
        if(pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;

           if(pBeginPosY < 0)
            {
                pGOInfo.mTrans.position += Vector3.left * deltaTime * 0.8f;
                if(pSkillStateTimeElapse > 2)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;
                }
            }
            else if(pBeginPosX < 0)
            {
                pGOInfo.mTrans.position += Vector3.forward * deltaTime * 0.8f;
                if(pSkillStateTimeElapse > 1.6f)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;
                }
            }
            
        }
        else if(pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;

            if(pBeginPosY < 0)
            {
                pGOInfo.mTrans.position += Vector3.right * deltaTime * 0.8f;
                if(pSkillStateTimeElapse > 2)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 0;
                }
            }
            else if(pBeginPosX < 0)
            {
                pGOInfo.mTrans.position += Vector3.back * deltaTime * 0.8f;
                if(pSkillStateTimeElapse > 1.6f)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 0;
                }
            }
        }
		// beyondScene tests the configured pBeginPosX, not the current position, so only enemies
		// set up with an X outside 0 to 6 get the 9 s lifetime limit; all others are removed only
		// after falling 10 units below pBottomPos.
		bool beyondScene = pBeginPosX < 0 || pBeginPosX > 6;
        if(pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10 || (beyondScene && pLiveTime >= 9))
        {
            // This exit skips OnDead, so an enemy leaving the field grants no score and drops
            // nothing.
            pIsDead = true;
            DoDestroy();
        }
    }
}
