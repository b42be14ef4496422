/*
 * Spawns an enemy that flies toward a fixed screen point, stops, and then fires a three-bullet
 * spread from that spot for the rest of its life. DoUpdate moves pSkillState from the approach (0)
 * through a 0.4 s pause (1) into the firing state (2). State 2 has no exit, so only OnDead or the
 * bottom check ends the enemy. OnDead scores and rolls drops as EnemyM6 does, but with the 521
 * base score of EnemyM7.
 */
using UnityEngine;

public class EnemyM8:EnemyBase
{
    int mBltGOId;
    float b1angle;
    float b1_totalAngle;
    public EnemyM8(int lv,int beginPosX,int beginPosY,float turnToward,float hp,float modelScale = 1.0f,float moveSpeedMul = 1.0f,float bltTiMul = 1.0f,bool ifBoss = false)
    {
		pLMB = 2;
        pId = 314;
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

        // Level 1 and level 2 each pick their own cached object, and any other level uses the
        // third.
        int enemyGOId = 57;
        if(pLv == 1)
            enemyGOId = 57;
        else if(pLv == 2)
            enemyGOId = 58;
        else
            enemyGOId = 59;
		mBltGOId = 146;
        if (pGOInfo == null)
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(enemyGOId);
        LoadRenderers();
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(pBeginPosX,pBeginPosY);
        // Forward points from screen (3,5) to the spawn. State 0 moves against it, toward (3,5),
        // and the bullets later fire along that same line, because forward is never re-aimed.
        pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.GetPostionByScreenXY(3,5)).normalized;
        
        // Scaled before pMaxHP is copied, so both hold the scaled value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 2f * pModelScale;
        pGOInfo.mTrans.localScale = Vector3.one * pModelScale; 
    }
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
                // Example: map 2, wave 0 gives 2 × 521 × 1 = 1042, or 208 after overtime, since
                // 0.2 × 1042 = 208.4 is cut by the uint cast.
                addScore = (uint)(0.2f * (environmentRatio * 521f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            else
            {
                addScore = (uint)(environmentRatio * 521 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
            }
            LogicEndless.instance.AddScore(addScore);
        }
        GOInfo explosionGOInfo = LogicGOCache.instance.GetGOInfoIns(50,3f);
        explosionGOInfo.mTrans.position = pGOInfo.mTrans.position;
        ParticleSystem explodeEffect = explosionGOInfo.mTrans.GetComponent<ParticleSystem>();
        explodeEffect.Play(true);

        SoundParam param = new SoundParam(new SoundContent("Monster/die",ESoundType.Game));
        param.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(param);

        CameraMgr.instance.ShakeCamera(0.28f,0.2f);

        // Drop bands as in EnemyM6: 1–80 WutiCoin, 81–87 WutiFragment, 91–100 WutiCrystal, and
        // 88–90 nothing.
        bool ifDropWuti = Random.Range(0f,1f) <= 0.7f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
        if(ifDropWuti)
        {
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
            // Chest chance is 0.1 until mCurMissionWaveChestCnt reaches 1, then 0.003, and both
            // are raised by pTechnoDropMul percent.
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
				LogicGame.instance.mCurMissionWaveChestCnt++;
            }
        }
        DoDestroy();
    }
    public override EnemyBase CopySelf()
    {
        return new EnemyM8(pLv,pBeginPosX,pBeginPosY,pTurnToward,pHP,pModelScale,pMoveSpeedMul,pBltTiMul,pIfBoss);
    }
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        if(pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;
            // Approaches at 12 units per second times pMoveSpeedMul.
            pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * -12  * pMoveSpeedMul; 

            // The stop row is rolled as 1 or 2 on every frame, so the enemy stops on the first
            // frame whose rolled row it has reached; once it is past both rows, any roll stops it.
            if(pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0,Random.Range(1,3)).z)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
            }
        }
        else if(pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;

            if(pSkillStateTimeElapse > 0.4f)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 2;
                b1angle = 0.2f;
                b1_totalAngle = -0.2f;
            }
        }
        else if(pSkillState == 2)
        {
            pSkillStateTimeElapse += deltaTime;
            
            // This timer counts down only in the firing state.
            pBltGenTi -= deltaTime;
            if(pBltGenTi < 0)
            {
                // Two WutiM2Blt leave 1.6 units above the enemy along -forward, turned -10 and +10
                // degrees about y. With the straight WutiEnemyTMBlt below, they form a
                // three-bullet, 20-degree spread.
                for(int i = 0;i < 2;i++)
                {
                    WutiM2Blt blt = new WutiM2Blt();
                    blt.DoInit(102);
                    blt.pGOInfo.mTrans.position = new Vector3(pGOInfo.mTrans.position.x,pGOInfo.mTrans.position.y + 1.6f,pGOInfo.mTrans.position.z);
                    blt.pGOInfo.mTrans.forward = -1 * pGOInfo.mTrans.forward;
                    if(i == 0)
                    {
                        blt.pGOInfo.mTrans.Rotate(0,-10,0);
                    }
                    else if(i == 1)
                    {
                        blt.pGOInfo.mTrans.Rotate(0,10,0);
                    }
                    LogicGame.instance.mWutiList.Add(blt);
                }

                WutiEnemyTMBlt blt2 = new WutiEnemyTMBlt();
                blt2.DoInit(147);
                blt2.pGOInfo.mTrans.position = new Vector3(pGOInfo.mTrans.position.x,pGOInfo.mTrans.position.y + 1.6f,pGOInfo.mTrans.position.z);
                blt2.pGOInfo.mTrans.forward = -1 * pGOInfo.mTrans.forward;
                LogicGame.instance.mWutiList.Add(blt2);
                // Next volley after 2.2 s times pBltTiMul with ±10% jitter, i.e. 1.98 to 2.42 s at
                // a multiplier of 1.
                pBltGenTi = 2.2f * pBltTiMul * Random.Range(0.9f,1.1f);
            }
        }

        // Nothing in this method moves the enemy after state 0, so within this method's own
        // movement only the approach can carry it past this limit.
        if(pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
