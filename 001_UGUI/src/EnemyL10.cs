/// <summary>
/// Drives an enemy that sweeps in from a screen edge, circles while firing at the player, and then
/// leaves. DoInit picks a model by level and a spawn side. The side sets pBehavior and the sign of
/// mHSpeed, which fixes the horizontal direction for every movement phase. DoUpdate runs a
/// three-state machine: approach until a fixed x, circle for about 2.1 seconds while shooting
/// WutiM2Blt bullets on a timer, then continue sideways. The enemy is removed when its live time
/// reaches 6 seconds or it passes below the bottom. OnDead awards score and rolls the same pickup
/// and chest drops as the other basic enemies.
/// </summary>
public class EnemyL10 : EnemyBase
{
    /// <summary>
    /// Set in DoInit but not read by the movement code shown.
    /// </summary>
    private float mVSpeed;
    /// <summary>
    /// Sign carries the direction: -10 makes Vector3.left move the enemy right, +10 moves it left.
    /// </summary>
    private float mHSpeed;
    /// <summary>
    /// Heading for the circling state; starts as Vector3.left and is rotated every update.
    /// </summary>
    private UnityEngine.Vector3 mMoveForward;
    public EnemyL10(int lv, float hp, float bltTiMul = 1f)
    {
        pLMB = 1;
        pId = 11;
        pLv = lv;
        pHP = hp;
        pBltTiMul = bltTiMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        int goId = 116;
        if (pLv == 1)
        {
            goId = 116;
        }
        else if (pLv == 2)
        {
            goId = 117;
        }
        else
        {
            goId = 118;
        }

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }
        LoadRenderers();
        // Range(1, 100) yields 1..99, so r < 50 covers 49 of 99 values, just under half.
        int r = UnityEngine.Random.Range(1, 100);

        if (r < 50)
        {
            pBehavior = 0;
            mVSpeed = 10;
            // Spawning at column -1 with a negative speed makes this enemy enter from the left and
            // travel right.
            mHSpeed = -10;
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1, 1);
        }
        else
        {
            pBehavior = 1;
            mVSpeed = 10;
            mHSpeed = 10;
            // Spawning at column 7, row 3, with a positive speed makes this enemy enter from the
            // right and travel left.
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7, 3);
        }

        pGOInfo.mTrans.forward = UnityEngine.Vector3.forward;
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 1f;
        pGOInfo.mTrans.localScale = UnityEngine.Vector3.one * 0.9f;

    }

    public override void OnDead()
    {
        base.OnDead();

        LogicGame.instance.AddScore(1);
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint score = 0;
            float rat = 1;
            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                rat = 1;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                rat = 2;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                rat = 3;
            }

            if (LogicEndless.instance.pIfOverTime)
            {
                // Uses a base of 257 instead of 128. Example: map 3 at wave 10 gives 3 * 257 * 2 =
                // 1542, or 308 over time after the 0.2 factor and the uint truncation.
                score = (uint)(0.2f * (rat * 257f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            else
            {
                score = (uint)(rat * 257f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
            }
            LogicEndless.instance.AddScore(score);
        }
        GOInfo goInfo = LogicGOCache.instance.GetGOInfoIns(50, 3);
        goInfo.mTrans.position = this.pGOInfo.mTrans.position;
        ParticleSystem p = goInfo.mTrans.GetComponent<ParticleSystem>();
        p.Play();
        SoundParam soundParam = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        soundParam.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(soundParam);



        // Same drop rules as the other basic enemies: 70% base chance scaled by pTechnoDropMul,
        // then a 1..100 roll picks a coin (1-80), fragment (81-87) or crystal (91-100).
        bool ifDrop = UnityEngine.Random.Range(0f, 1f) <= 0.7f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
        if (ifDrop)
        {
            int dropIdx = UnityEngine.Random.Range(1, 101);
            if (dropIdx <= 80)
            {
                WutiCoin a = new WutiCoin();
                a.DoInit(19);
                a.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                a.pGOInfo.mTrans.forward = UnityEngine.Vector3.back;
                LogicGame.instance.mWutiList.Add(a);
            }
            else if (dropIdx > 80 && dropIdx <= 87)
            {
                WutiFragment a = new WutiFragment();
                a.DoInit(93);
                a.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                a.pGOInfo.mTrans.forward = UnityEngine.Vector3.back;
                LogicGame.instance.mWutiList.Add(a);
            }
            else if (dropIdx > 87 && dropIdx <= 90 && LogicSwitch.instance.pShowLuckyChest)
            {
            }
            else if (dropIdx > 90 && dropIdx <= 100)
            {
                WutiCrystal a = new WutiCrystal();
                a.DoInit(92);
                a.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                a.pGOInfo.mTrans.forward = UnityEngine.Vector3.back;
                LogicGame.instance.mWutiList.Add(a);
            }
        }

        // Chest chance is 10% for the first chest of the wave and 0.3% after that, and each
        // dropped chest raises the wave counter.
        if (LogicSwitch.instance.pShowLuckyChest)
        {
            float dropChance = 0;
            if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
            {
                dropChance = 0.3f / 100;
            }
            else
            {
                dropChance = 10f / 100;
            }

            bool ifDropChest = UnityEngine.Random.Range(0f, 1f) <= dropChance * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
            if (ifDropChest)
            {
                WutiChest a = new WutiChest();
                a.DoInit(91);
                a.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                a.pGOInfo.mTrans.forward = UnityEngine.Vector3.back;
                LogicGame.instance.mWutiList.Add(a);
                LogicGame.instance.mCurMissionWaveChestCnt ++;
            }

        }


        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        return new EnemyL10(this.pLv, this.pHP, this.pBltTiMul);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);

        pSkillStateTimeElapse += deltaTime;
        pBltGenTi -= deltaTime;

        // State 0, approach: behavior 0 moves right until x reaches -3, and behavior 1 moves left
        // until x reaches 3. Each branch resets the state timer so the circle lasts its full time.
        if (pSkillState == 0)
        {
            if(pBehavior == 0)
            {
                pGOInfo.mTrans.position += UnityEngine.Vector3.left * deltaTime * mHSpeed;
                if(pGOInfo.mTrans.position.x >= -3)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;
                    mMoveForward = UnityEngine.Vector3.left;
                }
            }
            else
            {
                pGOInfo.mTrans.position += UnityEngine.Vector3.left * deltaTime * mHSpeed;
                if (pGOInfo.mTrans.position.x <= 3)
                {
                    pSkillStateTimeElapse = 0;
                    pSkillState = 1;
                    mMoveForward = UnityEngine.Vector3.left;
                }
            }
        }
        else if (pSkillState == 1)
        {
            // The heading turns 180 degrees per second at 10 units per second, tracing a circle of
            // radius 10 / pi, about 3.2 units. Because mHSpeed is signed, the two sides circle in
            // mirrored directions.
            pGOInfo.mTrans.position += mMoveForward * deltaTime * mHSpeed;
            mMoveForward = UnityEngine.Quaternion.AngleAxis(deltaTime * 180, UnityEngine.Vector3.up) * mMoveForward;

            pBltGenTi -= deltaTime;
            if (!LogicGame.instance.pCharacter.pIsDead)
            {
                // Facing points from the player toward the enemy, so the bullet fired below along
                // -forward heads at the player.
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
            }
            
            // Level 1 fires object 100 at speed 17, level 2 fires object 101 at speed 20, and
            // level 3 fires object 103 at speed 23, so higher levels get faster shots.
            if (pBltGenTi < 0)
            {
                WutiM2Blt blt = new WutiM2Blt();
                if(pLv == 1)
                {
                    blt.DoInit(100);
                    blt.pSpeed = 17f;
                }
                else if(pLv == 2)
                {
                    blt.DoInit(101);
                    blt.pSpeed = 20f;
                }
                else if(pLv == 3)
                {
                    blt.DoInit(103);
                    blt.pSpeed = 23f;
                }
               
                blt.pGOInfo.mTrans.localScale = UnityEngine.Vector3.one * 0.9f;
                // The bullet's scale and collision size are both multiplied by 0.9, so the hit
                // area matches the smaller model.
                blt.pCollisionSize *= 0.9f;
                blt.pGOInfo.mTrans.position = this.pGOInfo.mTrans.position;
                blt.pGOInfo.mTrans.forward = -1 * this.pGOInfo.mTrans.forward;
                LogicGame.instance.mWutiList.Add(blt);
                // The timer resets to 2.5 seconds times pBltTiMul with up to 0.2 seconds of
                // jitter. With a multiplier of 1, shots come every 2.3 to 2.7 seconds.
                pBltGenTi = 2.5f * pBltTiMul + UnityEngine.Random.Range(-0.2f, 0.2f);

            }
            // After 2.1 seconds the heading has turned about 378 degrees, a little over one full
            // loop, before the exit phase starts.
            if(pSkillStateTimeElapse > 2.1f)
            {
                pSkillStateTimeElapse = 0;
                pSkillState = 2;
            }
        }
        else if(pSkillState == 2)
        {
            // State 2, exit: keeps the same signed horizontal direction as the approach, so each
            // enemy leaves toward the side opposite its spawn.
            if(pBehavior == 0)
            {
                pGOInfo.mTrans.position += UnityEngine.Vector3.left * deltaTime * mHSpeed;
            }
            else
            {
                pGOInfo.mTrans.position += UnityEngine.Vector3.left * deltaTime * mHSpeed;
            }
        }

        // Either limit removes the enemy without going through OnDead, so no score or drops are
        // given.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10 || pLiveTime >= 6)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
