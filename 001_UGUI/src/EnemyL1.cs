/// <summary>
/// Drives a diving enemy that homes in on the player and then falls away. DoInit picks a model by
/// level, places the enemy at one of two spawn columns and records that choice in pBehavior.
/// DoUpdate first flies the enemy toward the player while spinning its child model. It switches to
/// a straight fall once the enemy is within 1 unit of the player on the ground plane or drops below
/// pTopPos.z - 20. mIsGoDown latches this switch so the homing phase never resumes. OnDead awards
/// score, plays effects and rolls random pickups and a chest into the shared pickup list.
/// </summary>
public class EnemyL1 : EnemyBase
{
    /// <summary>
    /// Latched to true when the dive phase ends. It is never reset, so DoUpdate stays in the
    /// falling branch from then on.
    /// </summary>
    private bool mIsGoDown = false;

    public EnemyL1(int lv, float hp, float moveSpeedMul = 1f)
    {
        pLMB = 1;
        pId = 1;
        pLv = lv;
        pHP = hp;
        pMoveSpeedMul = moveSpeedMul;
    }

    public override void DoInit()
    {
        base.DoInit();
        int goId = 16;

        // Level 1 uses model 16, level 2 uses 29, and every other level, including 0 or anything
        // above 3, uses 30.
        if (pLv == 1)
        {
            goId = 16;
        }
        else if (pLv == 2)
        {
            goId = 29;
        }
        else
        {
            goId = 30;
        }

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }
        LoadRenderers();
        // r > 50 holds for 51..99, so column 1 with behavior 0 is picked 49% of the time and
        // column 6 with behavior 1 is picked 51% of the time. When the player is already dead,
        // neither position nor pBehavior is set here.
        int r = UnityEngine.Random.Range(0, 100);
        if (!LogicGame.instance.pCharacter.pIsDead)
        {
            if (r > 50)
            {
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(1, -1);
                pBehavior = 0;
            }
            else
            {
                pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(6, -1);
                pBehavior = 1;
            }
        }
        pGOInfo.mTrans.forward = UnityEngine.Vector3.forward;
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 0.8f;
        // The model is shrunk to 0.8 to match the 0.8 collision size set above.
        pGOInfo.mTrans.localScale = UnityEngine.Vector3.one * 0.8f;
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
                score = (uint)(0.2f * (rat * 128 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            else
            {
                score = (uint)(rat * 128 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
            }
            LogicEndless.instance.AddScore(score);
        }
        GOInfo goInfo = LogicGOCache.instance.GetGOInfoIns(5, 3);
        goInfo.mTrans.position = this.pGOInfo.mTrans.position;
        ParticleSystem p = goInfo.mTrans.GetComponent<ParticleSystem>();
        p.Play();
        SoundParam soundParam = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        soundParam.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(soundParam);


        // Base drop chance is 70%, raised by pTechnoDropMul as a percentage. At 20 it becomes 0.7
        // * 1.2 = 0.84, and from about 43 upward every kill drops something.
        bool ifDrop = UnityEngine.Random.Range(0f, 1f) <= 0.7f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
        if (ifDrop)
        {
            // dropIdx is 1..100: 1-80 gives a coin, 81-87 a fragment and 91-100 a crystal.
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

        if (LogicSwitch.instance.pShowLuckyChest)
        {
            // The chest roll is separate from the pickup roll above. Each wave's first chest has a
            // 10% base chance, and once mCurMissionWaveChestCnt reaches 1 later chests fall to
            // 0.3%; both are scaled by the same drop bonus.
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
        return new EnemyL1(this.pLv, this.pHP, this.pMoveSpeedMul);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        // Homing phase: runs only while the enemy is above pTopPos.z - 20 and has not started
        // falling.
        if (pGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z - 20 && !mIsGoDown)
        {
            // Moving against forward means moving toward the player, because forward is set below
            // to point from the player to this enemy. Before the first aim it points along +z, so
            // the first step goes backward.
            pGOInfo.mTrans.position -= pGOInfo.mTrans.forward * deltaTime * 35f * pMoveSpeedMul;
            if (pBehavior == 0)
            {
                // The child model turns 25 degrees on each update, in a direction that depends on
                // the spawn side.
                pGOInfo.mTrans.GetChild(0).Rotate(0, 25, 0);
            }
            else
            {
                pGOInfo.mTrans.GetChild(0).Rotate(0, -25, 0);
            }

            if (!LogicGame.instance.pCharacter.pIsDead)
            {
                // If the player dies during this phase, forward stops being updated and the enemy
                // keeps flying along its last heading.
                pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
                // Distance is measured with y zeroed, so only ground-plane closeness ends the
                // dive.
                float d = UnityEngine.Vector3.Distance(new UnityEngine.Vector3(LogicGame.instance.pCharacter.pGOInfo.mTrans.position.x, 0, LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z), new UnityEngine.Vector3(pGOInfo.mTrans.position.x, 0, pGOInfo.mTrans.position.z));
                if (d < 1)
                {
                    // Latching here sends later updates into the falling branch. Its inner block
                    // is then skipped, so the child keeps the straight (0, -0.2, 1) tilt instead
                    // of the sideways one.
                    mIsGoDown = true;
                    if (pBehavior == 0)
                    {
                        pGOInfo.mTrans.GetChild(0).forward = new UnityEngine.Vector3(0, -0.2f, 1);
                    }
                    else
                    {
                        pGOInfo.mTrans.GetChild(0).forward = new UnityEngine.Vector3(0, -0.2f, 1);
                    }

                }
            }
        }
        else
        {
            if (!mIsGoDown)
            {
                // Reached when the enemy crosses the z limit without getting close to the player.
                // The child then tilts sideways, left for behavior 0 and right for behavior 1.
                mIsGoDown = true;
                if (pBehavior == 0)
                {
                    pGOInfo.mTrans.GetChild(0).forward = new UnityEngine.Vector3(-0.25f, -0.2f, 1);
                }
                else
                {
                    pGOInfo.mTrans.GetChild(0).forward = new UnityEngine.Vector3(0.25f, -0.2f, 1);
                }
            }
            pGOInfo.mTrans.forward = UnityEngine.Vector3.forward;
            // The fall runs at 11 units per second times pMoveSpeedMul, slower than the 35-unit
            // homing speed.
            pGOInfo.mTrans.position += UnityEngine.Vector3.back * deltaTime * 11f * pMoveSpeedMul;
        }
        // Leaving 10 units below the bottom removes the enemy without going through OnDead.
        if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10f)
        {
            pIsDead = true;
            DoDestroy();
        }


    }
}
