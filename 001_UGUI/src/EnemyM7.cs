/*
 * Spawns an enemy that glides in translucent and then repeats a cycle: it pauses, circles while
 * firing at the player character, and glides sideways while translucent again. DoUpdate runs the
 * cycle as a state machine in pSkillState. State 0 is the entry glide, 1 a 0.4 s pause, 2 the
 * circling attack, and 3 and 4 the sideways glides, which both lead back to 1. IfCanHurt refuses
 * damage in states 0, 3 and 4, and renderer alpha follows it: 0.5 while immune, 1 while hittable.
 * The DoDestroy override puts the shaders and full opacity back, whatever state the enemy ends in.
 */
using UnityEngine;

public class EnemyM7:EnemyBase
{
    /// <summary>
    /// Cached object id used for every bullet spawned in state 2.
    /// </summary>
    int mBltGOId;
    /// <summary>
    /// Horizontal move direction in state 2, turned a little each frame; it keeps its value between
    /// attack phases, so each circle resumes where the last one stopped.
    /// </summary>
    Vector3 mMoveForward;
    /// <summary>
    /// Axis for that turning, set to up or down on each entry to state 2; it decides which way the
    /// enemy circles.
    /// </summary>
    Vector3 mRandomMoveForward;
    public EnemyM7(int lv,int beginPosX,int beginPosY,float turnToward,float hp,float modelScale = 1.0f,float moveSpeedMul = 1.0f,float bltTiMul = 1.0f,bool ifBoss = false)
    {
        pLMB = 2;
        pId = 313;
        pLv = lv;
        pBeginPosX = beginPosX;
        pBeginPosY = beginPosY;
        pTurnToward = turnToward;
        pHP = hp;
        pModelScale = modelScale;
        pMoveSpeedMul = moveSpeedMul;
        pBltTiMul = bltTiMul;
        pIfBoss = ifBoss;
        mMoveForward = Vector3.left;
        mRandomMoveForward = Vector3.up;
    }
    public override void DoInit()
    {
        base.DoInit();
        int randomVal = Random.Range(0,100);
        int enemyGOId = 80;
        // Level 1 and level 2 each pick their own cached object, and any other level uses the
        // third.
        if(pLv == 1)
            enemyGOId = 80;
        else if(pLv == 2)
            enemyGOId = 81;
        else
            enemyGOId = 82;
        mBltGOId = 99;
        if (pGOInfo == null)
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(enemyGOId);
        LoadRenderers();
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(pBeginPosX,pBeginPosY);
        // The yaw sets forward, which state 0 moves against.
        pGOInfo.mTrans.rotation = Quaternion.Euler(0,pTurnToward,0);

        // Starts translucent to match state 0, in which IfCanHurt refuses damage.
        for(int i = 0;i < pRenderers.Count;i++)
        {
            Color renderColor = pRenderers[i].material.color;
            renderColor.a = 0.5f;
            pRenderers[i].material.color = renderColor;
        }
        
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
        if(LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint addScore = 0;
            float environmentRatio = 1f;
            if (LogicEndless.instance.pSelectedMapId == 1) environmentRatio = 1f;
            else if (LogicEndless.instance.pSelectedMapId == 2) environmentRatio = 2f;
            else if (LogicEndless.instance.pSelectedMapId == 3) environmentRatio = 3f;
            if (LogicEndless.instance.pIfOverTime)
            {
                // Same formula as EnemyM6 with base 521: map 3, wave 10 gives 3 × 521 × 2 = 3126,
                // or 625 after overtime once the uint cast drops the fraction.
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

        // Drop and chest rolls match EnemyM6: 0.7 base drop chance, bands 1–80, 81–87 and 91–100,
        // and a chest rate of 0.1 until one chest has dropped, then 0.003.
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
        // Calls the override below, so the materials are reset before the base teardown.
        DoDestroy();
    }
    public override EnemyBase CopySelf()
    {
        return new EnemyM7(pLv,pBeginPosX,pBeginPosY,pTurnToward,pHP,pModelScale,pMoveSpeedMul,pBltTiMul,pIfBoss);
    }
    public override bool IfCanHurt()
    {
        // Of the states DoUpdate sets, only 1 and 2, the pause and the circling attack, accept
        // damage; these are the opaque ones.
        return this.pSkillState != 0 && this.pSkillState != 4 && this.pSkillState != 3;
    }
    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        if(pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;
            // Moves against forward at 15 units per second times pMoveSpeedMul until its z reaches
            // screen row 2, then turns opaque and can be hurt.
            pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * -15  * pMoveSpeedMul; 

            if(pGOInfo.mTrans.position.z <= LogicGame.instance.GetPostionByScreenXY(0,2).z)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
                for(int i = 0;i < pRenderers.Count;i++)
                {
                    Color renderColor = pRenderers[i].material.color;
                    renderColor.a = 1f;
                    pRenderers[i].material.color = renderColor;
                }
            }
        }
        else if(pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;

            if(pSkillStateTimeElapse > 0.4f)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 2;

                // Even odds between the down and up axis, which sets the circling direction for
                // this attack.
                if(Random.Range(0f,1f) >= 0.5f)
                {
                    mRandomMoveForward = Vector3.down;
                }
                else
                {
                    mRandomMoveForward = Vector3.up;
                }
            }
        }
        else if(pSkillState == 2)
        {
            pSkillStateTimeElapse += deltaTime;

            if(LogicGame.instance.pCharacter.pIsDead == false)
            {
                // Forward points from the character to the enemy, so bullets fired along -forward
                // head at the character; while the character is dead, the last facing is kept.
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
            }
            
            // Moving 3 units per second while turning 240 degrees per second traces a full circle
            // every 1.5 s, with a radius of about 3 / 4.19 ≈ 0.72 units.
            pGOInfo.mTrans.position += mMoveForward * deltaTime * 3;
            mMoveForward = Quaternion.AngleAxis(deltaTime*240,mRandomMoveForward) * mMoveForward;
            
            // The bullet timer runs only in this state, so time spent pausing or gliding does not
            // bring the next shot closer.
            pBltGenTi -= deltaTime;
            if(pSkillStateTimeElapse > 3)
            {
                pSkillStateTimeElapse = 0;
                // An enemy right of the camera's x glides left toward column 2 in state 3;
                // otherwise it glides right toward column 4 in state 4.
                if(pGOInfo.mTrans.position.x > CameraMgr.instance.pMainCameraTrans.position.x)
                {
                    pSkillState = 3;
                }
                else
                {
                    pSkillState = 4;
                }

                // Ends any hurt blink and restores the shaders saved in pRenderersOldShader before
                // turning translucent for the immune glide.
                pHurtBlinkTime = 0;
                for (int i = 0; i < pRenderers.Count; i++)
                {
                    pRenderers[i].material.shader = pRenderersOldShader[i];

                    Color renderColor = pRenderers[i].material.color;
                    renderColor.a = 0.5f;
                    pRenderers[i].material.color = renderColor;
                }
            }

            if(pBltGenTi < 0)
            {
                WutiEnemyTMBlt blt = new WutiEnemyTMBlt();
                blt.DoInit(mBltGOId);
                blt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                blt.pGOInfo.mTrans.forward = pGOInfo.mTrans.forward * -1;
                LogicGame.instance.mWutiList.Add(blt);
                // Next shot after 1.8 s times pBltTiMul with ±10% jitter, i.e. 1.62 to 1.98 s at a
                // multiplier of 1.
                pBltGenTi = 1.8f * pBltTiMul * Random.Range(0.9f,1.1f);
            }
        }
        else if(pSkillState == 3)
        {
            pSkillStateTimeElapse += deltaTime;

            // Glides left at 4 units per second times pMoveSpeedMul until x is at or left of
            // column 2, then returns to the pause, opaque again.
            pGOInfo.mTrans.position += Vector3.left * deltaTime * 4  * pMoveSpeedMul;


            if (pGOInfo.mTrans.position.x <= LogicGame.instance.GetPostionByScreenXY(2, 0).x)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
                for(int i = 0; i < pRenderers.Count; i++)
                {
                    Color renderColor = pRenderers[i].material.color;
                    renderColor.a = 1f;
                    pRenderers[i].material.color = renderColor;
                }
            }
        } else if(pSkillState == 4)
        {
            pSkillStateTimeElapse += deltaTime;

            // Mirror of state 3: glides right until x reaches column 4.
            pGOInfo.mTrans.position += Vector3.right * deltaTime * 4  * pMoveSpeedMul;


            if (pGOInfo.mTrans.position.x >= LogicGame.instance.GetPostionByScreenXY(4, 0).x)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 1;
                for(int i = 0; i < pRenderers.Count; i++)
                {
                    Color renderColor = pRenderers[i].material.color;
                    renderColor.a = 1f;
                    pRenderers[i].material.color = renderColor;
                }
            }
        }

        // The only way out besides OnDead, taken when the enemy falls 10 units below pBottomPos;
        // it gives no score and drops nothing.
        if(pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
    public override void DoDestroy()
    {
        // Resets the blink, shaders and alpha whatever state the enemy died in, even mid-glide,
        // before the base teardown runs.
        this.pHurtBlinkTime = 0;
        for (int i = 0; i < pRenderers.Count; i++)
        {
            pRenderers[i].material.shader = pRenderersOldShader[i];

            Color renderColor = pRenderers[i].material.color;
            renderColor.a = 1f;
            pRenderers[i].material.color = renderColor;
        }
        base.DoDestroy();
    }
}
