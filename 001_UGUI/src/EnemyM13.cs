/*
 * Drives an enemy that spawns at a random screen cell and cannot be hurt while its born clip
 * plays. It then drifts sideways toward the middle column and backward until it falls off the
 * bottom or has lived 9 seconds. DoUpdate steps a state machine held in pSkillState, and IfCanHurt
 * reads the same state. OnHurtFallCoin_byHp spreads pCanGiveCoinCnt coins over lost HP and pays
 * out the rest once pIsDead is set. OnDead adds score, random loot and an optional chest before
 * destroying the enemy. DoInit must run before DoUpdate or DoDestroy, since it sets mAnimation.
 */
using UnityEngine;

public class EnemyM13 : EnemyBase
{
    private int ifRight;        // 0左 右1
    private Vector3 mNextMovePos;
    private Animation mAnimation;
    private int curGiveCoinCnt;     // 当前已经掉落的金币数量
    private float mGenCoinLastTi;   // 近期增血掉金币

    /// <summary>
    /// Only stores settings; the game object, position and HP scaling are set later in DoInit.
    /// </summary>
    public EnemyM13(int lv, float hp, float moveSpeedMul = 1.0f, int canGiveCoinCnt = 2)
    {
        pLMB = 2;
        pId = 324;
        pLv = lv;
        pHP = hp;
        pMoveSpeedMul = moveSpeedMul;
        pCanGiveCoinCnt = canGiveCoinCnt;
    }

    public override void DoInit()
    {
        base.DoInit();
        int goId = 128;
        // Levels 1 and 2 pick models 128 and 129; any other level, including 0 or anything above
        // 3, falls to 130.
        if (pLv == 1)
        {
            goId = 128;
        }
        else if (pLv == 2)
        {
            goId = 129;
        }
        else
        {
            goId = 130;
        }

        // An already assigned pGOInfo is kept, so only a null one is fetched from the cache.
        if( pGOInfo == null )
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        LoadRenderers();
        // The Animation sits on the first child, not on the root transform; DoUpdate and DoDestroy
        // both depend on it.
        mAnimation = pGOInfo.mTrans.GetChild(0).animation;

        // Random.Range with ints excludes the max, so the spawn column is 1 to 6 and the row 2 to
        // 4.
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(Random.Range(1, 7), Random.Range(2, 5));
        pGOInfo.mTrans.rotation = Quaternion.Euler(0, 0, 0);

        // HP is scaled by the global ratio before pMaxHP is copied, so the coin split in
        // OnHurtFallCoin_byHp works on the scaled value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 1.8000001f;
        pGOInfo.mTrans.localScale = Vector3.one * 1f * 1.2f;
        curGiveCoinCnt = 0;
    }

    public override void DoDestroy()
    {
        // This reads mAnimation, which only DoInit assigns, so it cannot run on an enemy that was
        // never initialised.
        mAnimation["move"].speed = 1;
        base.DoDestroy();
    }

    public override void OnDead()
    {
        base.OnDead();
        LogicGame.instance.AddScore(1);

        // In endless mode a kill is worth 257 × map multiplier (1, 2 or 3; other ids keep 1) × (1
        // + wave / 10), cut to a fifth in overtime. For example, map 2 at wave 5 gives 2 × 257 ×
        // 1.5 = 771, or 154 in overtime after the uint cast drops the fraction.
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint addScore = 0;
            float mapMul = 1;
            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                mapMul = 1.0f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                mapMul = 2.0f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                mapMul = 3.0f;
            }
            if (LogicEndless.instance.pIfOverTime)
            {
                addScore = (uint)(0.2f * (mapMul * 257 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1.0f)));
            }
            else
            {
                addScore = (uint)(mapMul * 257 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1.0f));
            }
            LogicEndless.instance.AddScore(addScore);
        }

        GOInfo go = LogicGOCache.instance.GetGOInfoIns(50, 3);
        go.mTrans.position = pGOInfo.mTrans.position;
        ParticleSystem ps = go.mTrans.GetComponent<ParticleSystem>();
        ps.Play(true);

        SoundParam sp = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        sp.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(sp);

        // The drop chance is 70% raised by pTechnoDropMul read as a percent. For example, 20 gives
        // 0.7 × 1.2 = 84%, and from about 43 upward the threshold reaches 1 and the roll always
        // passes.
        bool iscreat = Random.Range(0f, 1f) <= 0.7f * (1.0f + 0.01 * LogicGame.instance.pTechnoDropMul);
        if (iscreat)
        {
            // For a passing roll, 1–80 gives a coin, 81–87 a fragment and 91–100 a crystal; 88–90
            // match no branch, so nothing drops.
            int randInt = Random.Range(1, 101);
            if (randInt <= 80)
            {
                WutiCoin wc = new WutiCoin(false);
                wc.DoInit(19);
                wc.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wc.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wc);
            }
            else if (randInt > 80 && randInt <= 87)
            {
                WutiFragment fragment = new WutiFragment();
                fragment.DoInit(93);
                fragment.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                fragment.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(fragment);
            }
            else if (randInt > 90 && randInt <= 100)
            {
                WutiCrystal wcrystal = new WutiCrystal();
                wcrystal.DoInit(92);
                wcrystal.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                wcrystal.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(wcrystal);
            }
        }

        if (LogicSwitch.instance.pShowLuckyChest)
        {
            float chestRate = 0f;
            // mCurMissionWaveChestCnt is shared through LogicGame. The chance is 10% until a chest
            // has been counted, then 0.3%, each scaled by the same tech multiplier.
            if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
            {
                chestRate = 0.003f;
            }
            else
            {
                chestRate = 0.1f;
            }
            bool iscreatChest = Random.Range(0f, 1f) <= chestRate * (1.0f + 0.01 * LogicGame.instance.pTechnoDropMul);
            if (iscreatChest)
            {
                WutiChest chest = new WutiChest();
                chest.DoInit(91);
                chest.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                chest.pGOInfo.mTrans.forward = Vector3.back;
                LogicGame.instance.mWutiList.Add(chest);
                LogicGame.instance.mCurMissionWaveChestCnt++;
            }
        }

        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);
        // DoDestroy comes last, after every read of pGOInfo's position for the effect and drops.
        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        // The copy takes the current pHP, which DoInit has already multiplied by pEnemyHPRatio if
        // it ran.
        return new EnemyM13(pLv, pHP, pMoveSpeedMul, pCanGiveCoinCnt);
    }

    public override bool IfCanHurt()
    {
        // States 0 and 1 cover the born clip, so the enemy cannot be hurt until it has crossfaded
        // to move in state 2.
        return !(pSkillState == 0 || pSkillState == 1);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        // State 0 starts the born clip once, state 1 waits for it to end, state 2 picks a side
        // once, and state 3 moves every frame until despawn.
        if( pSkillState == 0 )
        {
            mAnimation.Play("born");
            pSkillState = 1;
        }
        else if(pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;
            if (mAnimation.IsPlaying("born") == false)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 2;
                mAnimation.CrossFade("move");
            }
        }
        else if( pSkillState == 2 )
        {
            // Column 3 is the reference: an enemy left of it moves right and one right of it moves
            // left. An exact match picks at random, since the int Range(0, 2) yields 0 or 1.
            if(pGOInfo.mTrans.position.x < LogicGame.instance.GetPostionByScreenXY(3, 0).x)
            {
                ifRight = 1;
            }
            else if (pGOInfo.mTrans.position.x > LogicGame.instance.GetPostionByScreenXY(3, 0).x)
            {
                ifRight = 0;
            }
            else
            {
                ifRight = Random.Range(0, 2);
            }
            pSkillState = 3;
        }
        else if( pSkillState == 3 )
        {
            if(ifRight == 1)
            {
                // Sideways speed is 2 units per second times pMoveSpeedMul, while the backward
                // drift of 1.5 per second is not scaled.
                pGOInfo.mTrans.position += Vector3.right * deltaTime * 2.0f * pMoveSpeedMul;
            }
            else
            {
                pGOInfo.mTrans.position += Vector3.left * deltaTime * 2.0f * pMoveSpeedMul;
            }
            pGOInfo.mTrans.position += Vector3.back * deltaTime * 1.5f;
        }

        // Leaving 10 units below pBottomPos or living 9 seconds ends the enemy through DoDestroy
        // alone, so OnDead's score and drops do not happen.
        bool isOvertime = pLiveTime >= 9f;
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10 || isOvertime)
        {
            pIsDead = true;
            DoDestroy();
        }
    }

    public override void OnHurtFallCoin_byHp(BulletUnit blt, int petHurt = 0)
    {
        uint hurt = 0;
        // 死的
        if (pIsDead)
        {
            // Once dead, any coins not yet given drop at once, bringing the total to
            // pCanGiveCoinCnt; a later call finds the count full and drops none.
            if (curGiveCoinCnt < pCanGiveCoinCnt)
            {
                int fallCoinCnt = pCanGiveCoinCnt - curGiveCoinCnt;
                hurt = 1;
                for (int i = 0; i < fallCoinCnt; i++)
                {
                    WutiCoin wc = new WutiCoin(true);
                    wc.DoInit(19);
                    if (blt.mBulletTypeId != 3)
                    {
                        wc.pGOInfo.mTrans.position = blt.mGOInfo.mTrans.position;
                    }
                    else
                    {
                        wc.pGOInfo.mTrans.position = blt.mJizhongGOInfo.mTrans.position;
                    }
                    
                    wc.pGOInfo.mTrans.position += Vector3.forward * 2.0f;
                    wc.pGOInfo.mTrans.forward = Vector3.back;
                    LogicGame.instance.mWutiList.Add(wc);
                }
                curGiveCoinCnt += fallCoinCnt;
            }
        }
        else
        {
            float time = Time.realtimeSinceStartup;
            // 增加过快了
            if (time - mGenCoinLastTi < 0.2f)
            {
                return;
            }
            // 掉的
            if (pHP != 0)
            {
                // pMaxHP / pHP grows as HP falls. Coins only drop while this ratio is at most
                // pCanGiveCoinCnt, so the last coin waits for death; for example, with a cap of 2,
                // one coin comes once HP is down to half.
                int oneGiveHP = (int)(pMaxHP / pHP);
                int oneGiveHPByCoin = (int)(pMaxHP / pCanGiveCoinCnt);
                if (oneGiveHP <= pCanGiveCoinCnt)
                {
                    hurt += 2;
                    // With pMaxHP 100 and a cap of 2, oneGiveHPByCoin is 50. At pHP 50 the ratio
                    // is 2, so (100 − 50) / 50 − 0 = 1 coin; at pHP 40 it gives 1 − 1 = 0. At pHP
                    // 33 the ratio is 3 and the branch is skipped.
                    int fallCoinCnt = (int)((pMaxHP - pHP) / oneGiveHPByCoin) - curGiveCoinCnt;
                    for (int i = 0; i < fallCoinCnt; i++)
                    {
                        WutiCoin wc = new WutiCoin(true);
                        wc.DoInit(19);
                        if (blt.mBulletTypeId != 3)
                        {
                            wc.pGOInfo.mTrans.position = blt.mGOInfo.mTrans.position;
                        }
                        else
                        {
                            wc.pGOInfo.mTrans.position = blt.mJizhongGOInfo.mTrans.position;
                        }
                        wc.pGOInfo.mTrans.position += Vector3.forward * 2.0f;
                        wc.pGOInfo.mTrans.forward = Vector3.back;
                        LogicGame.instance.mWutiList.Add(wc);
                    }
                    curGiveCoinCnt += fallCoinCnt;
                }
                // The throttle time is stamped on every live hit with nonzero HP, even when no
                // coin fell.
                mGenCoinLastTi = time;
            }
        }
    }
}
