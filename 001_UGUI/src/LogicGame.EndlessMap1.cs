/*
 * Builds the spawn schedule for one wave of the first endless map by clearing the shared
 * mEnemyReadyRuleList and filling it with EnemyReadyRule entries that name an enemy, a count, a
 * spawn interval and a wait, and that point at one another through mPreClearRuleList and
 * mPreClearRuleToStopList. The wave number read from LogicEndless.instance picks one of three
 * layouts: waves ending in 5, multiples of 10 with a boss and escorts, and every other positive
 * wave. HP, timing and count factors are derived once at the top from that wave number and then
 * reused by every rule. Enemy types come from the pRandomEnemy codes on LogicEndless.instance and
 * from fresh UnityEngine.Random draws, so two calls for the same wave can give different
 * schedules. The method also writes the class member pCharacterHurtParam as a side effect.
 */
using System;
using UnityEngine;


public partial class LogicGame:ISysMsgDlg
{

    /// <summary>
    /// 무한모드 1
    /// </summary>

    public void AddEnemyReadyForEndless_1()
    {

        // Every branch below only appends, so the list is emptied first; without this the rules
        // from the previous wave would stay mixed in with the new ones. For a wave number of zero
        // or below nothing is appended afterwards and the list stays empty.
        mEnemyReadyRuleList.Clear();

        // The wave number is copied into a separate count base so the cap below touches only enemy
        // counts, while HP, time and hurt scaling keep using the raw wave number.
        int nWaveForBossCnt = LogicEndless.instance.pCurMonsterWave;

        // Caps the count base at 40, so wave 55 counts as 40 and a count such as 8 +
        // nWaveForBossCnt / 2 stops growing at 28.
        if(40 < LogicEndless.instance.pCurMonsterWave)
        {
            nWaveForBossCnt = 40;
        }
       
        // The starting value 1 is overwritten by the formula further down before anything reads
        // it.
        float enemyTimeBuff = 1 ;

        // Writes a class member rather than a local; wave 15 gives 15 + 7.5 = 22.5, and it grows
        // by 0.5 per wave with no cap.
        pCharacterHurtParam = 15 + LogicEndless.instance.pCurMonsterWave * 0.5f;

        // The HP multiplier grows as wave^1.4 with no cap: wave 1 gives 1, wave 5 about 9.5, wave
        // 15 about 44.3. Math.Pow works on doubles, so the int and the float exponent are widened
        // and the result is cast back to float.
        float enemyHpBuff = (float)Math.Pow(LogicEndless.instance.pCurMonsterWave, 1.4f);

        // Integer division puts waves 1 to 10 in loop 0 and 11 to 20 in loop 1; wave 10 gives (10
        // - 1) / 10 = 0 and wave 11 gives 10 / 10 = 1. The value feeds the time factor below and
        // the boss HP formulas.
        int curLoop = (LogicEndless.instance.pCurMonsterWave - 1) / 10;

        // The time factor climbs 0.01 per wave and drops 0.05 at each new loop, so each block of
        // ten waves adds a net 0.05: wave 1 gives 1.01, wave 10 gives 1.10, wave 11 gives 1.11 -
        // 0.05 = 1.06, wave 15 gives 1.10. It is multiplied into some constructor arguments and
        // divided into many intervals, so a larger value gives shorter gaps.
        enemyTimeBuff = 1 + LogicEndless.instance.pCurMonsterWave * 0.01f - curLoop * 0.05f;

        // Reused scratch count; each branch sets it before every use that matters.
        int nEnemyCnt = 0;

        // Guards all branches, so a wave of zero or less adds no rules at all.
        if ( 0 < LogicEndless.instance.pCurMonsterWave)
        {
            // Waves 5, 15, 25 and so on take this layout; C# % on a positive int gives the last
            // decimal digit here.
            if (LogicEndless.instance.pCurMonsterWave % 10 == 5)
            {
                // First rule of the wave; pRandomEnemy_1_Code values 1 to 4 map to EnemyL1,
                // EnemyL2, EnemyL4 and EnemyL5, with EnemyL2 getting a lower HP factor of 17
                // against 23 for the others.
                EnemyReadyRule enemyReady = new EnemyReadyRule();

                if (LogicEndless.instance.pRandomEnemy_1_Code == 1)
                {
                    enemyReady.mEnemy = new EnemyL1(1, 23f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    enemyReady.mEnemy = new EnemyL2(1, 17f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3)
                {
                    enemyReady.mEnemy = new EnemyL4(1, 23f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    enemyReady.mEnemy = new EnemyL5(1, 23f * enemyHpBuff, 1f * enemyTimeBuff);
                }

                // Interval shrinks as the time factor grows: at wave 15 it is 0.5 / 1.10, about
                // 0.45 seconds, for up to 60 spawns.
                enemyReady.mIntervalTime = 0.5f / enemyTimeBuff;
                enemyReady.mMaxCnt = 60;
                enemyReady.mWaitTime = 0;
                mEnemyReadyRuleList.Add(enemyReady);


                // enemyReady1 has nothing in mPreClearRuleList; its only link to the first rule is
                // through mPreClearRuleToStopList.
                EnemyReadyRule enemyReady1 = new EnemyReadyRule();

                // HP here is 110 times the wave multiplier, and the time factor is passed into the
                // constructor as well as divided into the interval below.
                enemyReady1.mEnemy = new EnemyM6(1, -1, 3, 0, 110 * enemyHpBuff, 1.3f, 1f * enemyTimeBuff, 1f, false);
                enemyReady1.mMaxCnt = 60;
                enemyReady1.mPreClearRuleToStopList.Add(enemyReady);
                enemyReady1.mIntervalTime = 1.2f / enemyTimeBuff;
                mEnemyReadyRuleList.Add(enemyReady1);


                EnemyReadyRule enemyReady2 = new EnemyReadyRule();

                // EnemyG3 rule with 50 spawns, a 2 second wait, and both earlier rules in its stop
                // list.
                enemyReady2.mEnemy = new EnemyG3(70f * enemyHpBuff);
                enemyReady2.mMaxCnt = 50;
                enemyReady2.mPreClearRuleToStopList.Add(enemyReady);
                enemyReady2.mPreClearRuleToStopList.Add(enemyReady1);
                enemyReady2.mWaitTime = 2f;
                enemyReady2.mIntervalTime = 2.5f / enemyTimeBuff;
                mEnemyReadyRuleList.Add(enemyReady2);


                /// 광석
                EnemyReadyRule enemyReadyMineral = new EnemyReadyRule();
                // One mineral enemy, chained after both the first rule and enemyReady1 through
                // mPreClearRuleList.
                enemyReadyMineral.mEnemy = new EnemyG1(70f * enemyHpBuff);
                enemyReadyMineral.mMaxCnt = 1;
                enemyReadyMineral.mIntervalTime = 0;
                enemyReadyMineral.mPreClearRuleList.Add(enemyReady);
                enemyReadyMineral.mPreClearRuleList.Add(enemyReady1);
                mEnemyReadyRuleList.Add(enemyReadyMineral);


                // Three lane groups of EnemyL7 rules; the loops below fill 10, 8 and 6 slots of
                // these arrays.
                EnemyReadyRule[] enemyReadyM1_2Lane = new EnemyReadyRule[10];
                EnemyReadyRule[] enemyReadyM1_5Lane = new EnemyReadyRule[10];
                EnemyReadyRule[] enemyReadyM1_6Lane = new EnemyReadyRule[10];

                int dir = 0;

                // After the loops these hold the last index each loop used: 9, 7 and 5. The later
                // rules read them to pick the final entry of each group.
                int curIndex = 0;
                int curIndex2 = 0;
                int curIndex3 = 0;

                for (int i = 0; i < 10; i++)
                {
                    curIndex = i;
                    enemyReadyM1_2Lane[i] = new EnemyReadyRule();
                    // Unity's int Range excludes the upper bound, so each rule draws its own value
                    // from 1 to 4.
                    dir = UnityEngine.Random.Range(1, 5);
                    enemyReadyM1_2Lane[i].mEnemy = new EnemyL7(1, dir, 10f * enemyHpBuff, 0.9f * enemyTimeBuff);
                    enemyReadyM1_2Lane[i].mIntervalTime = 0.15f;
                    enemyReadyM1_2Lane[i].mMaxCnt = 3;
                    // mWaitTime = i staggers the ten rules at 0, 1, ..., 9 seconds, each spawning
                    // 3 enemies 0.15 seconds apart.
                    enemyReadyM1_2Lane[i].mWaitTime = i;
                    enemyReadyM1_2Lane[i].mPreClearRuleList.Add(enemyReady);
                    enemyReadyM1_2Lane[i].mPreClearRuleList.Add(enemyReady1);
                    mEnemyReadyRuleList.Add(enemyReadyM1_2Lane[i]);
                }

                for (int i = 0; i < 8; i++)
                {
                    curIndex2 = i;
                    enemyReadyM1_5Lane[i] = new EnemyReadyRule();
                    dir = UnityEngine.Random.Range(1, 5);
                    enemyReadyM1_5Lane[i].mEnemy = new EnemyL7(1, dir, 12f * enemyHpBuff, 1f * enemyTimeBuff);
                    enemyReadyM1_5Lane[i].mIntervalTime = 0.15f;
                    enemyReadyM1_5Lane[i].mMaxCnt = 5;
                    enemyReadyM1_5Lane[i].mWaitTime = i;
                    // curIndex still holds 9 from the first loop, so all eight rules in this group
                    // are chained after enemyReadyM1_2Lane[9].
                    enemyReadyM1_5Lane[i].mPreClearRuleList.Add(enemyReadyM1_2Lane[curIndex]);
                    mEnemyReadyRuleList.Add(enemyReadyM1_5Lane[i]);
                }

                for (int i = 0; i < 6; i++)
                {
                    curIndex3 = i;
                    enemyReadyM1_6Lane[i] = new EnemyReadyRule();
                    dir = UnityEngine.Random.Range(1, 5);
                    enemyReadyM1_6Lane[i].mEnemy = new EnemyL7(1, dir, 15f * enemyHpBuff, 1.1f * enemyTimeBuff);
                    enemyReadyM1_6Lane[i].mIntervalTime = 0.15f;
                    enemyReadyM1_6Lane[i].mMaxCnt = 7;
                    // Waits step by 1.2 seconds: 0, 1.2, 2.4, 3.6, 4.8 and 6.0 for the six rules.
                    enemyReadyM1_6Lane[i].mWaitTime = i * 1.2f;
                    // curIndex2 is 7 here, so every rule in this group follows
                    // enemyReadyM1_5Lane[7].
                    enemyReadyM1_6Lane[i].mPreClearRuleList.Add(enemyReadyM1_5Lane[curIndex2]);
                    mEnemyReadyRuleList.Add(enemyReadyM1_6Lane[i]);
                }


                #region LTRT

                EnemyReadyRule enemyReady8 = new EnemyReadyRule();
                // enemyReady8 and enemyReady9 form a pair with mirrored second and third arguments
                // (-1, 1 against 7, 4), each 700 times the HP multiplier, both chained after
                // enemyReadyM1_6Lane[5] because curIndex3 is 5.
                enemyReady8.mEnemy = new EnemyL8(1, -1, 1, 0f, 700f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, false);
                enemyReady8.mIntervalTime = 0f;
                enemyReady8.mMaxCnt = 1;
                enemyReady8.mPreClearRuleList.Add(enemyReadyM1_6Lane[curIndex3]);
                mEnemyReadyRuleList.Add(enemyReady8);


                EnemyReadyRule enemyReady9 = new EnemyReadyRule();
                enemyReady9.mEnemy = new EnemyL8(1, 7, 4, 0f, 700f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, false);
                enemyReady9.mIntervalTime = 0f;
                enemyReady9.mMaxCnt = 1;
                enemyReady9.mPreClearRuleList.Add(enemyReadyM1_6Lane[curIndex3]);
                mEnemyReadyRuleList.Add(enemyReady9);

                #endregion LTRT

                #region LR

                EnemyReadyRule enemyReady10 = new EnemyReadyRule();
                EnemyReadyRule enemyReady11 = new EnemyReadyRule();
                // A mirrored EnemyM11 pair: second argument -1 against 7 and angle argument -90
                // against 90, each 950 times the HP multiplier, with both waiting on the EnemyL8
                // pair.
                enemyReady10.mEnemy = new EnemyM11(1, -1, 2, -90f, 950f * enemyHpBuff, 1f, 1f, 1f, false);
                enemyReady11.mEnemy = new EnemyM11(1, 7, 2, 90f, 950f * enemyHpBuff, 1f, 1f, 1f, false);
                enemyReady10.mIntervalTime = 1f;
                enemyReady10.mMaxCnt = 1;
                enemyReady10.mPreClearRuleList.Add(enemyReady8);
                enemyReady10.mPreClearRuleList.Add(enemyReady9);
                mEnemyReadyRuleList.Add(enemyReady10);

                enemyReady11.mIntervalTime = 1f;
                enemyReady11.mMaxCnt = 1;
                enemyReady11.mPreClearRuleList.Add(enemyReady8);
                enemyReady11.mPreClearRuleList.Add(enemyReady9);
                mEnemyReadyRuleList.Add(enemyReady11);

                #endregion LR

                #region LRT
                EnemyReadyRule enemyReady12 = new EnemyReadyRule();
                // This mineral scales by the class field mEnemyHpMul instead of the local wave
                // multiplier used everywhere else in this method.
                enemyReady12.mEnemy = new EnemyG1(150f * mEnemyHpMul);
                enemyReady12.mMaxCnt = 1;
                enemyReady12.mIntervalTime = 0;
                enemyReady12.mWaitTime = 2f;
                enemyReady12.mPreClearRuleList.Add(enemyReady10);
                enemyReady12.mPreClearRuleList.Add(enemyReady11);
                mEnemyReadyRuleList.Add(enemyReady12);

                EnemyReadyRule enemyReady13 = new EnemyReadyRule();
                // Boss HP is 30000 * (curLoop + 1)^1.7: wave 5 gives 30000, wave 15 about 97500,
                // wave 25 about 194000. The time factor is divided into one argument.
                enemyReady13.mEnemy = new EnemyLittleBoss(1, 0, 0, 0, 30000 * (float)Math.Pow(curLoop + 1 , 1.7f), 1.5f, 1f, 1 / enemyTimeBuff, true);

                nEnemyCnt = 1;
                // Marks this rule as the boss entry; it follows the EnemyM11 pair after a 2 second
                // wait.
                enemyReady13.mIsBoss = true;
                enemyReady13.mMaxCnt = nEnemyCnt;
                enemyReady13.mPreClearRuleList.Add(enemyReady10);
                enemyReady13.mPreClearRuleList.Add(enemyReady11);

                enemyReady13.mWaitTime = 2;

                mEnemyReadyRuleList.Add(enemyReady13);


                EnemyReadyRule enemyReady14 = new EnemyReadyRule();
                // Support EnemyM6 rule with up to 100 spawns every 3.5 / time-factor seconds after
                // a 7 second wait, chained after the EnemyM11 pair and listing the boss rule in
                // its stop list.
                enemyReady14.mEnemy = new EnemyM6(1, -1, 1, 0, 500 * enemyHpBuff, 1f, 1.1f, 1f, false);
                enemyReady14.mMaxCnt = 100;
                enemyReady14.mPreClearRuleToStopList.Add(enemyReady13);
                enemyReady14.mIntervalTime = 3.5f / enemyTimeBuff;
                enemyReady14.mWaitTime = 7f;

                enemyReady14.mPreClearRuleList.Add(enemyReady10);
                enemyReady14.mPreClearRuleList.Add(enemyReady11);
                mEnemyReadyRuleList.Add(enemyReady14);

                #endregion LRT
            }
            else if (LogicEndless.instance.pCurMonsterWave % 10 != 0)
            {
                EnemyReadyRule enemyReady = new EnemyReadyRule();

                if (LogicEndless.instance.pRandomEnemy_1_Code == 1)
                {
                    enemyReady.mEnemy = new EnemyL1(1, 50f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    enemyReady.mEnemy = new EnemyL2(1, 50f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3)
                {
                    enemyReady.mEnemy = new EnemyL4(1, 50f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    enemyReady.mEnemy = new EnemyL5(1, 50f * enemyHpBuff, 1f * enemyTimeBuff);
                }

                // Interval 0.9 / time factor; count 8 + capped / 2, so wave 3 gives 9 and any wave
                // from 40 on gives 28.
                enemyReady.mIntervalTime = 0.9f / enemyTimeBuff;
                enemyReady.mMaxCnt = 8 + nWaveForBossCnt / 2;
                mEnemyReadyRuleList.Add(enemyReady);


                EnemyReadyRule enemyReady1 = new EnemyReadyRule();
                EnemyReadyRule enemyReady2 = new EnemyReadyRule();

                // Codes 1 and 2 give a pair of EnemyPinenut rules whose first argument is 0 and 1.
                // The count is 3 + capped / 15, so wave 7 gives 3 and wave 33 gives 5.
                if (LogicEndless.instance.pRandomEnemy_1_Code == 1 || LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    enemyReady1.mEnemy = new EnemyPinenut(0, 20f * enemyHpBuff, 1f, 1f * enemyTimeBuff);
                    enemyReady2.mEnemy = new EnemyPinenut(1, 20f * enemyHpBuff, 1f, 1f * enemyTimeBuff);
                    nEnemyCnt = 3 + nWaveForBossCnt / 15;
                    enemyReady1.mIntervalTime = 0.5f;
                    enemyReady2.mIntervalTime = 0.5f;
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3 || LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    // Codes 3 and 4 give two EnemyM9 rules 2.8 seconds apart, the second waiting
                    // 1.4 seconds, half an interval, so the two alternate. The count is 6 + capped
                    // / 4, so wave 7 gives 7 and waves from 40 on give 16.
                    enemyReady1.mEnemy = new EnemyM9(1, -1, 3, 0f, 200f * enemyHpBuff, 1f, 1f * enemyTimeBuff, 1f / enemyTimeBuff, false);
                    enemyReady1.mIntervalTime = 2.8f;
                    enemyReady2.mEnemy = new EnemyM9(1, -1, 3, 0f, 200f * enemyHpBuff, 1f, 1f * enemyTimeBuff, 1f / enemyTimeBuff, false);
                    enemyReady2.mIntervalTime = 2.8f;
                    enemyReady2.mWaitTime = 1.4f;
                    nEnemyCnt = 6 + nWaveForBossCnt / 4;
                }

                // Both rules of the pair share the count chosen above and are chained after the
                // first rule.
                enemyReady1.mMaxCnt = nEnemyCnt;
                enemyReady1.mPreClearRuleList.Add(enemyReady);
                mEnemyReadyRuleList.Add(enemyReady1);

                enemyReady2.mMaxCnt = nEnemyCnt;
                enemyReady2.mPreClearRuleList.Add(enemyReady);
                mEnemyReadyRuleList.Add(enemyReady2);


                /// 광석
                EnemyReadyRule enemyReadyMineral = new EnemyReadyRule();
                // One mineral at 100 times the HP multiplier, chained only after the first rule,
                // so it does not wait for the pair.
                enemyReadyMineral.mEnemy = new EnemyG1(100f * enemyHpBuff);
                enemyReadyMineral.mMaxCnt = 1;
                enemyReadyMineral.mIntervalTime = 0;
                enemyReadyMineral.mPreClearRuleList.Add(enemyReady);
                mEnemyReadyRuleList.Add(enemyReadyMineral);


                // A single mid enemy picked by pRandomEnemy_2_Code from 1 to 9, each at 1000 times
                // the HP multiplier and chained after both rules of the pair.
                EnemyReadyRule enemyReady3 = new EnemyReadyRule();

                if (LogicEndless.instance.pRandomEnemy_2_Code == 1)
                {
                    enemyReady3.mEnemy = new EnemyM1(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 2)
                {
                    enemyReady3.mEnemy = new EnemyM4(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.3f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 3)
                {
                    enemyReady3.mEnemy = new EnemyM7(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 4)
                {
                    enemyReady3.mEnemy = new EnemyM8(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.5f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 5)
                {
                    enemyReady3.mEnemy = new EnemyM5(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 6)
                {
                    enemyReady3.mEnemy = new EnemyM3(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 7)
                {
                    int dirSide = UnityEngine.Random.Range(1, 3);
                    // A separate Range(1, 3) draw gives 1 or 2; 1 builds the -1 / -10 variant and
                    // 2 its mirror with 7 / 10.
                    if (UnityEngine.Random.Range(1, 3) == 1)
                    {
                        enemyReady3.mEnemy = new EnemyM2(1, -1, 1, -10f, 1000f * enemyHpBuff, 1.2f, 1f, 1f / enemyTimeBuff, false);
                    }
                    else
                    {
                        enemyReady3.mEnemy = new EnemyM2(1, 7, 1, 10f, 1000f * enemyHpBuff, 1.2f, 1f, 1f / enemyTimeBuff, false);
                    }
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 8)
                {
                    enemyReady3.mEnemy = new EnemyM15(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 9)
                {
                    enemyReady3.mEnemy = new EnemyM16(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, false);
                }

                nEnemyCnt = 1;
                enemyReady3.mMaxCnt = nEnemyCnt;
                enemyReady3.mIntervalTime = 0f;
                enemyReady3.mPreClearRuleList.Add(enemyReady1);
                enemyReady3.mPreClearRuleList.Add(enemyReady2);
                mEnemyReadyRuleList.Add(enemyReady3);


                EnemyReadyRule enemyReady4 = new EnemyReadyRule();

                // Same enemy family as the first rule, but with an HP factor of 30, count 12 +
                // capped / 2 (wave 8 gives 16) and interval 0.8 / time factor, chained after the
                // mid enemy.
                if (LogicEndless.instance.pRandomEnemy_1_Code == 1)
                {
                    enemyReady4.mEnemy = new EnemyL1(1, 30f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    enemyReady4.mEnemy = new EnemyL2(1, 30f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3)
                {
                    enemyReady4.mEnemy = new EnemyL4(1, 30f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    enemyReady4.mEnemy = new EnemyL5(1, 30f * enemyHpBuff, 1f * enemyTimeBuff);
                }

                enemyReady4.mIntervalTime = 0.8f / enemyTimeBuff;
                enemyReady4.mMaxCnt = 12 + nWaveForBossCnt / 2;
                enemyReady4.mPreClearRuleList.Add(enemyReady3);
                mEnemyReadyRuleList.Add(enemyReady4);


                EnemyReadyRule enemyReady5 = new EnemyReadyRule();
                // Range(1, 4) draws 1, 2 or 3 with no link to the pRandomEnemy codes, so this
                // choice is made fresh on each call.
                int nPattern = UnityEngine.Random.Range(1, 4);

                if (nPattern == 1)
                {
                    enemyReady5.mEnemy = new EnemyM6(1, -1, 3, 0f, 300f * enemyHpBuff, 1.3f, 1f * enemyTimeBuff, 1f, false);
                    enemyReady5.mMaxCnt = 30 + nWaveForBossCnt / 2;
                    enemyReady5.mIntervalTime = 2.3f / enemyTimeBuff;
                }
                else if (nPattern == 2)
                {
                    enemyReady5.mEnemy = new EnemyM13(1, 240f * enemyHpBuff, 1f, 2);
                    enemyReady5.mMaxCnt = 30 + nWaveForBossCnt / 2;
                    enemyReady5.mIntervalTime = 2.3f / enemyTimeBuff;
                }
                else if (nPattern == 3)
                {
                    enemyReady5.mEnemy = new EnemyM14(1, 380f * enemyHpBuff, 1.2f, 1f);
                    enemyReady5.mMaxCnt = 25 + nWaveForBossCnt / 2;
                    enemyReady5.mIntervalTime = 2.9f / enemyTimeBuff;
                }

                // enemyReady5 is chained after the mid enemy like enemyReady4, and it also lists
                // enemyReady4 in its stop list.
                enemyReady5.mPreClearRuleToStopList.Add(enemyReady4);
                enemyReady5.mPreClearRuleList.Add(enemyReady3);
                mEnemyReadyRuleList.Add(enemyReady5);


                EnemyReadyRule enemyReadyWave1 = null;
                EnemyReadyRule enemyReadyWave2 = null;
                EnemyReadyRule enemyReadyWave3 = null;

                // A second independent draw chooses the three-step wave pattern below.
                nPattern = UnityEngine.Random.Range(1, 4);

                if (nPattern == 1)
                {
                    // Builds four rules, one for each second argument from 1 to 4. After the loop
                    // enemyReadyWave1 refers only to the i = 4 rule, so each rule in the next loop
                    // is chained after that one.
                    for (int i = 1; i < 5; i++)
                    {
                        enemyReadyWave1 = new EnemyReadyRule();
                        enemyReadyWave1.mEnemy = new EnemyL6(1, i, 100f * enemyHpBuff, 1f);
                        enemyReadyWave1.mMaxCnt = 3;
                        enemyReadyWave1.mIntervalTime = 1.6f / enemyTimeBuff;
                        enemyReadyWave1.mPreClearRuleList.Add(enemyReady4);
                        enemyReadyWave1.mPreClearRuleList.Add(enemyReady5);
                        enemyReadyWave1.mWaitTime = 0f;
                        mEnemyReadyRuleList.Add(enemyReadyWave1);
                    }

                    for (int i = 1; i < 5; i++)
                    {
                        enemyReadyWave2 = new EnemyReadyRule();
                        enemyReadyWave2.mEnemy = new EnemyL6(1, i, 100f * enemyHpBuff, 1f);
                        enemyReadyWave2.mMaxCnt = 3;
                        enemyReadyWave2.mIntervalTime = 1.6f / enemyTimeBuff;
                        enemyReadyWave2.mPreClearRuleList.Add(enemyReadyWave1);
                        enemyReadyWave2.mWaitTime = 1f;
                        mEnemyReadyRuleList.Add(enemyReadyWave2);
                    }

                    for (int i = 1; i < 5; i++)
                    {
                        enemyReadyWave3 = new EnemyReadyRule();
                        enemyReadyWave3.mEnemy = new EnemyL6(1, i, 100f * enemyHpBuff, 1f);
                        enemyReadyWave3.mMaxCnt = 4;
                        enemyReadyWave3.mIntervalTime = 1.6f / enemyTimeBuff;
                        // Likewise, enemyReadyWave2 now holds the last rule of the previous loop,
                        // and after this loop enemyReadyWave3 holds the i = 4 rule that the
                        // EnemyM12 trio below waits on.
                        enemyReadyWave3.mPreClearRuleList.Add(enemyReadyWave2);
                        enemyReadyWave3.mWaitTime = 1f;
                        mEnemyReadyRuleList.Add(enemyReadyWave3);
                    }
                }
                else if (nPattern == 2)
                {
                    // Three EnemyL5 steps with fixed intervals of 0.6, 0.5 and 0.4 seconds that
                    // ignore the time factor; the last step has more HP at 120 against 90.
                    enemyReadyWave1 = new EnemyReadyRule();
                    enemyReadyWave1.mEnemy = new EnemyL5(1, 90f * enemyHpBuff, 1f * enemyTimeBuff);
                    enemyReadyWave1.mMaxCnt = 7;
                    enemyReadyWave1.mIntervalTime = 0.6f;
                    enemyReadyWave1.mPreClearRuleList.Add(enemyReady4);
                    enemyReadyWave1.mPreClearRuleList.Add(enemyReady5);
                    enemyReadyWave1.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave1);

                    enemyReadyWave2 = new EnemyReadyRule();
                    enemyReadyWave2.mEnemy = new EnemyL5(1, 90f * enemyHpBuff, 1f * enemyTimeBuff);
                    enemyReadyWave2.mMaxCnt = 7;
                    enemyReadyWave2.mIntervalTime = 0.5f;
                    enemyReadyWave2.mPreClearRuleList.Add(enemyReadyWave1);
                    enemyReadyWave2.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave2);

                    enemyReadyWave3 = new EnemyReadyRule();
                    enemyReadyWave3.mEnemy = new EnemyL5(1, 120f * enemyHpBuff, 1f * enemyTimeBuff);
                    enemyReadyWave3.mMaxCnt = 7;
                    enemyReadyWave3.mIntervalTime = 0.4f;
                    enemyReadyWave3.mPreClearRuleList.Add(enemyReadyWave2);
                    enemyReadyWave3.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave3);
                }
                else if (nPattern == 3)
                {
                    // Three EnemyM9 steps with counts 4 + capped / 4, 4 + capped / 4 and 6 +
                    // capped / 4; wave 12 gives 7, 7 and 9.
                    enemyReadyWave1 = new EnemyReadyRule();
                    enemyReadyWave1.mEnemy = new EnemyM9(1, -1, 3, 0f, 250f * enemyHpBuff, 1f, 1f * enemyTimeBuff, 1f / enemyTimeBuff, false);
                    enemyReadyWave1.mMaxCnt = 4 + nWaveForBossCnt / 4;
                    enemyReadyWave1.mIntervalTime = 1f;
                    enemyReadyWave1.mPreClearRuleList.Add(enemyReady4);
                    enemyReadyWave1.mPreClearRuleList.Add(enemyReady5);
                    enemyReadyWave1.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave1);

                    enemyReadyWave2 = new EnemyReadyRule();
                    enemyReadyWave2.mEnemy = new EnemyM9(1, -1, 3, 0f, 300f * enemyHpBuff, 1f, 1f * enemyTimeBuff, 1f / enemyTimeBuff, false);
                    enemyReadyWave2.mMaxCnt = 4 + nWaveForBossCnt / 4;
                    enemyReadyWave2.mIntervalTime = 1f;
                    enemyReadyWave2.mPreClearRuleList.Add(enemyReadyWave1);
                    enemyReadyWave2.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave2);

                    enemyReadyWave3 = new EnemyReadyRule();
                    enemyReadyWave3.mEnemy = new EnemyM9(1, -1, 3, 0f, 300f * enemyHpBuff, 1f, 1f * enemyTimeBuff, 1f / enemyTimeBuff, false);
                    enemyReadyWave3.mMaxCnt = 6 + nWaveForBossCnt / 4;
                    enemyReadyWave3.mIntervalTime = 1f;
                    enemyReadyWave3.mPreClearRuleList.Add(enemyReadyWave2);
                    enemyReadyWave3.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave3);
                }


                // The EnemyM12 trio all wait on enemyReadyWave3; the side units get 1000 times the
                // HP multiplier and the centre one gets 1900.
                EnemyReadyRule enemyReady6 = new EnemyReadyRule();
                enemyReady6.mEnemy = new EnemyM12(3, -1, 1, 0f, 1000f * enemyHpBuff, 1f, 1f, 1f, false);
                enemyReady6.mIntervalTime = 0f;
                enemyReady6.mMaxCnt = 1;
                enemyReady6.mPreClearRuleList.Add(enemyReadyWave3);
                mEnemyReadyRuleList.Add(enemyReady6);

                EnemyReadyRule enemyReady7 = new EnemyReadyRule();
                enemyReady7.mEnemy = new EnemyM12(2, 7, 4, 0f, 1000f * enemyHpBuff, 1f, 1f, 1f, false);
                enemyReady7.mIntervalTime = 0f;
                enemyReady7.mMaxCnt = 1;
                enemyReady7.mPreClearRuleList.Add(enemyReadyWave3);
                mEnemyReadyRuleList.Add(enemyReady7);

                EnemyReadyRule enemyReady8 = new EnemyReadyRule();
                enemyReady8.mEnemy = new EnemyM12(1, 3, -1, 0f, 1900f * enemyHpBuff, 1f, 1f, 1f, false);
                enemyReady8.mIntervalTime = 0f;
                enemyReady8.mMaxCnt = 1;
                enemyReady8.mPreClearRuleList.Add(enemyReadyWave3);
                mEnemyReadyRuleList.Add(enemyReady8);


                // The left and right rules use mirrored constructors: second arguments summing to
                // 6 (0/6, 1/5, 2/4) or -1/7, and an angle argument with opposite sign. The last
                // argument is true and HP is 2500 times the multiplier.
                EnemyReadyRule enemyReadyLeft = new EnemyReadyRule();
                EnemyReadyRule enemyReadyRight = new EnemyReadyRule();

                if (LogicEndless.instance.pRandomEnemy_2_Code == 1)
                {
                    enemyReadyLeft.mEnemy = new EnemyM1(1, 0, -1, -12f, 2500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM1(1, 6, -1, 12f, 2500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 2)
                {
                    enemyReadyLeft.mEnemy = new EnemyM4(1, 1, -1, -8f, 2500f * enemyHpBuff, 1.3f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM4(1, 5, -1, 8f, 2500f * enemyHpBuff, 1.3f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 3)
                {
                    enemyReadyLeft.mEnemy = new EnemyM7(1, 0, -1, -12f, 2500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM7(1, 6, -1, 12f, 2500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 4)
                {
                    enemyReadyLeft.mEnemy = new EnemyM8(1, 0, -1, -12f, 2500f * enemyHpBuff, 1.5f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM8(1, 6, -1, 12f, 2500f * enemyHpBuff, 1.5f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 5)
                {
                    enemyReadyLeft.mEnemy = new EnemyM5(1, 0, -1, -12f, 2500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM5(1, 6, -1, 12f, 2500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 6)
                {
                    enemyReadyLeft.mEnemy = new EnemyM3(1, 1, -1, -8f, 2500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM3(1, 5, -1, 8f, 2500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 7)
                {
                    // For code 7 the argument that elsewhere takes 1 / time factor is a fixed 0.8,
                    // so this pair does not follow the time factor there.
                    enemyReadyLeft.mEnemy = new EnemyM2(1, -1, 1, -10f, 2500f * enemyHpBuff, 1.2f, 1f, 0.8f, true);
                    enemyReadyRight.mEnemy = new EnemyM2(1, 7, 1, 10f, 2500f * enemyHpBuff, 1.2f, 1f, 0.8f, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 8)
                {
                    enemyReadyLeft.mEnemy = new EnemyM15(1, 2, -1, -10f, 2500f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM15(1, 4, -1, 10f, 2500f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 9)
                {
                    enemyReadyLeft.mEnemy = new EnemyM16(1, 2, -1, -10f, 2500f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM16(1, 4, -1, 10f, 2500f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, true);
                }

                nEnemyCnt = 1;
                // Both sides spawn once, after all three EnemyM12 rules and a 1 second wait.
                enemyReadyLeft.mMaxCnt = nEnemyCnt;
                enemyReadyLeft.mIntervalTime = 0f;
                enemyReadyLeft.mPreClearRuleList.Add(enemyReady6);
                enemyReadyLeft.mPreClearRuleList.Add(enemyReady7);
                enemyReadyLeft.mPreClearRuleList.Add(enemyReady8);
                enemyReadyLeft.mWaitTime = 1f;
                mEnemyReadyRuleList.Add(enemyReadyLeft);

                enemyReadyRight.mMaxCnt = nEnemyCnt;
                enemyReadyRight.mIntervalTime = 0f;
                enemyReadyRight.mPreClearRuleList.Add(enemyReady6);
                enemyReadyRight.mPreClearRuleList.Add(enemyReady7);
                enemyReadyRight.mPreClearRuleList.Add(enemyReady8);
                enemyReadyRight.mWaitTime = 1f;
                mEnemyReadyRuleList.Add(enemyReadyRight);
            }
            else
            {
                EnemyReadyRule enemyReady = new EnemyReadyRule();

                if (LogicEndless.instance.pRandomEnemy_1_Code == 1)
                {
                    enemyReady.mEnemy = new EnemyL1(1, 50f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    enemyReady.mEnemy = new EnemyL2(1, 50f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3)
                {
                    enemyReady.mEnemy = new EnemyL4(1, 50f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    enemyReady.mEnemy = new EnemyL5(1, 50f * enemyHpBuff, 1f * enemyTimeBuff);
                }

                enemyReady.mIntervalTime = 0.9f / enemyTimeBuff;
                enemyReady.mMaxCnt = 8 + nWaveForBossCnt / 2;
                mEnemyReadyRuleList.Add(enemyReady);


                EnemyReadyRule enemyReady1 = new EnemyReadyRule();
                EnemyReadyRule enemyReady2 = new EnemyReadyRule();

                if (LogicEndless.instance.pRandomEnemy_1_Code == 1 || LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    enemyReady1.mEnemy = new EnemyPinenut(0, 20f * enemyHpBuff, 1f, 1f * enemyTimeBuff);
                    enemyReady2.mEnemy = new EnemyPinenut(1, 20f * enemyHpBuff, 1f, 1f * enemyTimeBuff);
                    nEnemyCnt = 3 + nWaveForBossCnt / 15;
                    enemyReady1.mIntervalTime = 0.5f;
                    enemyReady2.mIntervalTime = 0.5f;
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3 || LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    enemyReady1.mEnemy = new EnemyM9(1, -1, 3, 0f, 200f * enemyHpBuff, 1f, 1f * enemyTimeBuff, 1f / enemyTimeBuff, false);
                    enemyReady1.mIntervalTime = 2.8f;
                    enemyReady2.mEnemy = new EnemyM9(1, -1, 3, 0f, 200f * enemyHpBuff, 1f, 1f * enemyTimeBuff, 1f / enemyTimeBuff, false);
                    enemyReady2.mIntervalTime = 2.8f;
                    enemyReady2.mWaitTime = 1.4f;
                    nEnemyCnt = 6 + nWaveForBossCnt / 4;
                }

                enemyReady1.mMaxCnt = nEnemyCnt;
                enemyReady1.mPreClearRuleList.Add(enemyReady);
                mEnemyReadyRuleList.Add(enemyReady1);

                enemyReady2.mMaxCnt = nEnemyCnt;
                enemyReady2.mPreClearRuleList.Add(enemyReady);
                mEnemyReadyRuleList.Add(enemyReady2);


                /// 광석
                EnemyReadyRule enemyReadyMineral = new EnemyReadyRule();
                enemyReadyMineral.mEnemy = new EnemyG1(100f * enemyHpBuff);
                enemyReadyMineral.mMaxCnt = 1;
                enemyReadyMineral.mIntervalTime = 0;
                enemyReadyMineral.mPreClearRuleList.Add(enemyReady);
                mEnemyReadyRuleList.Add(enemyReadyMineral);


                EnemyReadyRule enemyReady3 = new EnemyReadyRule();

                if (LogicEndless.instance.pRandomEnemy_2_Code == 1)
                {
                    enemyReady3.mEnemy = new EnemyM1(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 2)
                {
                    enemyReady3.mEnemy = new EnemyM4(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.3f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 3)
                {
                    enemyReady3.mEnemy = new EnemyM7(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 4)
                {
                    enemyReady3.mEnemy = new EnemyM8(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.5f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 5)
                {
                    enemyReady3.mEnemy = new EnemyM5(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 6)
                {
                    enemyReady3.mEnemy = new EnemyM3(1, 3, -1, 0f, 1000f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 7)
                {
                    int dirSide = UnityEngine.Random.Range(1, 3);
                    if (UnityEngine.Random.Range(1, 3) == 1)
                    {
                        enemyReady3.mEnemy = new EnemyM2(1, -1, 1, -10f, 1000f * enemyHpBuff, 1.2f, 1f, 1f / enemyTimeBuff, false);
                    }
                    else
                    {
                        enemyReady3.mEnemy = new EnemyM2(1, 7, 1, 10f, 1000f * enemyHpBuff, 1.2f, 1f, 1f / enemyTimeBuff, false);
                    }
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 8)
                {
                    enemyReady3.mEnemy = new EnemyM15(1, 3, -1, 0f, 1000f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 9)
                {
                    enemyReady3.mEnemy = new EnemyM16(1, 3, -1, 0f, 1000f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, false);
                }

                nEnemyCnt = 1;
                enemyReady3.mMaxCnt = nEnemyCnt;
                enemyReady3.mIntervalTime = 0f;
                enemyReady3.mPreClearRuleList.Add(enemyReady1);
                enemyReady3.mPreClearRuleList.Add(enemyReady2);
                mEnemyReadyRuleList.Add(enemyReady3);


                EnemyReadyRule enemyReady4 = new EnemyReadyRule();

                if (LogicEndless.instance.pRandomEnemy_1_Code == 1)
                {
                    enemyReady4.mEnemy = new EnemyL1(1, 30f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    enemyReady4.mEnemy = new EnemyL2(1, 30f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3)
                {
                    enemyReady4.mEnemy = new EnemyL4(1, 30f * enemyHpBuff, 1f * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    enemyReady4.mEnemy = new EnemyL5(1, 30f * enemyHpBuff, 1f * enemyTimeBuff);
                }

                enemyReady4.mIntervalTime = 0.8f / enemyTimeBuff;
                enemyReady4.mMaxCnt = 12 + nWaveForBossCnt / 2;
                enemyReady4.mPreClearRuleList.Add(enemyReady3);
                mEnemyReadyRuleList.Add(enemyReady4);


                EnemyReadyRule enemyReady5 = new EnemyReadyRule();
                int nPattern = UnityEngine.Random.Range(1, 4);

                if (nPattern == 1)
                {
                    enemyReady5.mEnemy = new EnemyM6(1, -1, 3, 0f, 300f * enemyHpBuff, 1.3f, 1f * enemyTimeBuff, 1f, false);
                    enemyReady5.mMaxCnt = 30 + nWaveForBossCnt / 2;
                    enemyReady5.mIntervalTime = 2.3f / enemyTimeBuff;
                }
                else if (nPattern == 2)
                {
                    enemyReady5.mEnemy = new EnemyM13(1, 240f * enemyHpBuff, 1f, 2);
                    // In this branch pattern 2 uses count 35 + capped / 2 and interval 2.5 / time
                    // factor, instead of 30 and 2.3 in the previous branch.
                    enemyReady5.mMaxCnt = 35 + nWaveForBossCnt / 2;
                    enemyReady5.mIntervalTime = 2.5f / enemyTimeBuff;
                }
                else if (nPattern == 3)
                {
                    enemyReady5.mEnemy = new EnemyM14(1, 380f * enemyHpBuff, 1.2f, 1f);
                    enemyReady5.mMaxCnt = 25 + nWaveForBossCnt / 2;
                    enemyReady5.mIntervalTime = 2.9f / enemyTimeBuff;
                }

                enemyReady5.mPreClearRuleToStopList.Add(enemyReady4);
                enemyReady5.mPreClearRuleList.Add(enemyReady3);
                mEnemyReadyRuleList.Add(enemyReady5);


                EnemyReadyRule enemyReadyWave1 = null;
                EnemyReadyRule enemyReadyWave2 = null;
                EnemyReadyRule enemyReadyWave3 = null;

                nPattern = UnityEngine.Random.Range(1, 4);

                if (nPattern == 1)
                {
                    for (int i = 1; i < 5; i++)
                    {
                        enemyReadyWave1 = new EnemyReadyRule();
                        enemyReadyWave1.mEnemy = new EnemyL6(1, i, 100f * enemyHpBuff, 1f);
                        enemyReadyWave1.mMaxCnt = 3;
                        enemyReadyWave1.mIntervalTime = 1.6f / enemyTimeBuff;
                        enemyReadyWave1.mPreClearRuleList.Add(enemyReady4);
                        enemyReadyWave1.mPreClearRuleList.Add(enemyReady5);
                        enemyReadyWave1.mWaitTime = 0f;
                        mEnemyReadyRuleList.Add(enemyReadyWave1);
                    }

                    for (int i = 1; i < 5; i++)
                    {
                        enemyReadyWave2 = new EnemyReadyRule();
                        enemyReadyWave2.mEnemy = new EnemyL6(1, i, 100f * enemyHpBuff, 1f);
                        enemyReadyWave2.mMaxCnt = 3;
                        enemyReadyWave2.mIntervalTime = 1.6f / enemyTimeBuff;
                        enemyReadyWave2.mPreClearRuleList.Add(enemyReadyWave1);
                        enemyReadyWave2.mWaitTime = 1f;
                        mEnemyReadyRuleList.Add(enemyReadyWave2);
                    }

                    for (int i = 1; i < 5; i++)
                    {
                        enemyReadyWave3 = new EnemyReadyRule();
                        enemyReadyWave3.mEnemy = new EnemyL6(1, i, 100f * enemyHpBuff, 1f);
                        enemyReadyWave3.mMaxCnt = 4;
                        enemyReadyWave3.mIntervalTime = 1.6f / enemyTimeBuff;
                        enemyReadyWave3.mPreClearRuleList.Add(enemyReadyWave2);
                        enemyReadyWave3.mWaitTime = 1f;
                        mEnemyReadyRuleList.Add(enemyReadyWave3);
                    }
                }
                else if (nPattern == 2)
                {
                    enemyReadyWave1 = new EnemyReadyRule();
                    enemyReadyWave1.mEnemy = new EnemyL5(1, 90f * enemyHpBuff, 1f * enemyTimeBuff);
                    enemyReadyWave1.mMaxCnt = 7;
                    enemyReadyWave1.mIntervalTime = 0.6f;
                    enemyReadyWave1.mPreClearRuleList.Add(enemyReady4);
                    enemyReadyWave1.mPreClearRuleList.Add(enemyReady5);
                    enemyReadyWave1.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave1);

                    enemyReadyWave2 = new EnemyReadyRule();
                    enemyReadyWave2.mEnemy = new EnemyL5(1, 90f * enemyHpBuff, 1f * enemyTimeBuff);
                    enemyReadyWave2.mMaxCnt = 7;
                    enemyReadyWave2.mIntervalTime = 0.5f;
                    enemyReadyWave2.mPreClearRuleList.Add(enemyReadyWave1);
                    enemyReadyWave2.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave2);

                    enemyReadyWave3 = new EnemyReadyRule();
                    enemyReadyWave3.mEnemy = new EnemyL5(1, 120f * enemyHpBuff, 1f * enemyTimeBuff);
                    enemyReadyWave3.mMaxCnt = 7;
                    enemyReadyWave3.mIntervalTime = 0.4f;
                    enemyReadyWave3.mPreClearRuleList.Add(enemyReadyWave2);
                    enemyReadyWave3.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave3);
                }
                else if (nPattern == 3)
                {
                    enemyReadyWave1 = new EnemyReadyRule();
                    enemyReadyWave1.mEnemy = new EnemyM9(1, -1, 3, 0f, 250f * enemyHpBuff, 1f, 1f * enemyTimeBuff, 1f / enemyTimeBuff, false);
                    enemyReadyWave1.mMaxCnt = 4 + nWaveForBossCnt / 4;
                    enemyReadyWave1.mIntervalTime = 1f;
                    enemyReadyWave1.mPreClearRuleList.Add(enemyReady4);
                    enemyReadyWave1.mPreClearRuleList.Add(enemyReady5);
                    enemyReadyWave1.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave1);

                    enemyReadyWave2 = new EnemyReadyRule();
                    enemyReadyWave2.mEnemy = new EnemyM9(1, -1, 3, 0f, 300f * enemyHpBuff, 1f, 1f * enemyTimeBuff, 1f / enemyTimeBuff, false);
                    enemyReadyWave2.mMaxCnt = 4 + nWaveForBossCnt / 4;
                    enemyReadyWave2.mIntervalTime = 1f;
                    enemyReadyWave2.mPreClearRuleList.Add(enemyReadyWave1);
                    enemyReadyWave2.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave2);

                    enemyReadyWave3 = new EnemyReadyRule();
                    enemyReadyWave3.mEnemy = new EnemyM9(1, -1, 3, 0f, 300f * enemyHpBuff, 1f, 1f * enemyTimeBuff, 1f / enemyTimeBuff, false);
                    enemyReadyWave3.mMaxCnt = 6 + nWaveForBossCnt / 4;
                    enemyReadyWave3.mIntervalTime = 1f;
                    enemyReadyWave3.mPreClearRuleList.Add(enemyReadyWave2);
                    enemyReadyWave3.mWaitTime = 0f;
                    mEnemyReadyRuleList.Add(enemyReadyWave3);
                }


                EnemyReadyRule enemyReadyLeft = new EnemyReadyRule();
                EnemyReadyRule enemyReadyRight = new EnemyReadyRule();

                if (LogicEndless.instance.pRandomEnemy_2_Code == 1)
                {
                    // The left/right pair here uses 1500 times the HP multiplier, against 2500 in
                    // the previous branch.
                    enemyReadyLeft.mEnemy = new EnemyM1(1, 0, -1, -12f, 1500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM1(1, 6, -1, 12f, 1500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 2)
                {
                    enemyReadyLeft.mEnemy = new EnemyM4(1, 1, -1, -8f, 1500f * enemyHpBuff, 1.3f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM4(1, 5, -1, 8f, 1500f * enemyHpBuff, 1.3f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 3)
                {
                    enemyReadyLeft.mEnemy = new EnemyM7(1, 0, -1, -12f, 1500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM7(1, 6, -1, 12f, 1500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 4)
                {
                    enemyReadyLeft.mEnemy = new EnemyM8(1, 0, -1, -12f, 1500f * enemyHpBuff, 1.5f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM8(1, 6, -1, 12f, 1500f * enemyHpBuff, 1.5f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 5)
                {
                    enemyReadyLeft.mEnemy = new EnemyM5(1, 0, -1, -12f, 1500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM5(1, 6, -1, 12f, 1500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 6)
                {
                    enemyReadyLeft.mEnemy = new EnemyM3(1, 1, -1, -8f, 1500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM3(1, 5, -1, 8f, 1500f * enemyHpBuff, 1.4f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 7)
                {
                    enemyReadyLeft.mEnemy = new EnemyM2(1, -1, 1, -10f, 1500f * enemyHpBuff, 1.2f, 1f, 0.8f, true);
                    enemyReadyRight.mEnemy = new EnemyM2(1, 7, 1, 10f, 1500f * enemyHpBuff, 1.2f, 1f, 0.8f, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 8)
                {
                    enemyReadyLeft.mEnemy = new EnemyM15(1, 2, -1, -10f, 1500f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM15(1, 4, -1, 10f, 1500f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 9)
                {
                    enemyReadyLeft.mEnemy = new EnemyM16(1, 2, -1, -10f, 1500f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, true);
                    enemyReadyRight.mEnemy = new EnemyM16(1, 4, -1, 10f, 1500f * enemyHpBuff, 1f, 1f, 1f / enemyTimeBuff, true);
                }

                nEnemyCnt = 1;
                enemyReadyLeft.mMaxCnt = nEnemyCnt;
                enemyReadyLeft.mIntervalTime = 0f;
                // Unlike the previous branch there is no EnemyM12 trio; both sides are chained
                // straight after enemyReadyWave3.
                enemyReadyLeft.mPreClearRuleList.Add(enemyReadyWave3);
                enemyReadyLeft.mWaitTime = 1f;
                mEnemyReadyRuleList.Add(enemyReadyLeft);

                enemyReadyRight.mMaxCnt = nEnemyCnt;
                enemyReadyRight.mIntervalTime = 0f;
                enemyReadyRight.mPreClearRuleList.Add(enemyReadyWave3);
                enemyReadyRight.mWaitTime = 1f;
                mEnemyReadyRuleList.Add(enemyReadyRight);


                EnemyReadyRule enemyReady6 = new EnemyReadyRule();
                // Range(1, 6) gives 1 to 5, choosing EnemyL5, L2, L1, L4 or L9. The 0.6 second
                // interval set next is the default, and only pattern 2 changes it, to 0.9.
                nPattern = UnityEngine.Random.Range(1, 6);
                enemyReady6.mIntervalTime = 0.6f;

                if (nPattern == 1)
                {
                    enemyReady6.mEnemy = new EnemyL5(1, 80f * enemyHpBuff, 1f);
                    // Range(40, 45) excludes 45, so the filler count is 40 to 44 whichever pattern
                    // is drawn.
                    nEnemyCnt = UnityEngine.Random.Range(40, 45);
                }
                else if (nPattern == 2)
                {
                    enemyReady6.mEnemy = new EnemyL2(1, 80f * enemyHpBuff, 1f);
                    nEnemyCnt = UnityEngine.Random.Range(40, 45);
                    enemyReady6.mIntervalTime = 0.9f;
                }
                else if (nPattern == 3)
                {
                    enemyReady6.mEnemy = new EnemyL1(1, 80f * enemyHpBuff, 1f);
                    nEnemyCnt = UnityEngine.Random.Range(40, 45);
                }
                else if (nPattern == 4)
                {
                    enemyReady6.mEnemy = new EnemyL4(1, 80f * enemyHpBuff, 1f);
                    nEnemyCnt = UnityEngine.Random.Range(40, 45);
                }
                else if (nPattern == 5)
                {
                    enemyReady6.mEnemy = new EnemyL9(1, 80f * enemyHpBuff, 1f);
                    nEnemyCnt = UnityEngine.Random.Range(40, 45);
                }

                // The fillers start once both side units are done, with no extra wait.
                enemyReady6.mMaxCnt = nEnemyCnt;
                enemyReady6.mWaitTime = 0f;
                enemyReady6.mPreClearRuleList.Add(enemyReadyLeft);
                enemyReady6.mPreClearRuleList.Add(enemyReadyRight);
                mEnemyReadyRuleList.Add(enemyReady6);


                EnemyReadyRule enemyReady7 = new EnemyReadyRule();
                // EnemyM6 rule with up to 60 spawns every 2 seconds, chained after the side pair
                // and listing the fillers in its stop list.
                enemyReady7.mEnemy = new EnemyM6(1, -1, 3, 0f, 150f * enemyHpBuff, 1.3f, 1f * enemyTimeBuff, 1f, false);
                enemyReady7.mMaxCnt = 60;
                enemyReady7.mPreClearRuleToStopList.Add(enemyReady6);
                enemyReady7.mIntervalTime = 2f;
                enemyReady7.mPreClearRuleList.Add(enemyReadyLeft);
                enemyReady7.mPreClearRuleList.Add(enemyReadyRight);
                mEnemyReadyRuleList.Add(enemyReady7);


                EnemyReadyRule enemyReady8 = new EnemyReadyRule();
                // EnemyG3 rule with up to 40 spawns, 1.5 second wait and 2.5 second interval,
                // listing both the fillers and enemyReady7 in its stop list. The boss and the
                // following minerals hang off this rule.
                enemyReady8.mEnemy = new EnemyG3(90f * enemyHpBuff);
                enemyReady8.mMaxCnt = 40;
                enemyReady8.mPreClearRuleToStopList.Add(enemyReady6);
                enemyReady8.mPreClearRuleToStopList.Add(enemyReady7);
                enemyReady8.mWaitTime = 1.5f;
                enemyReady8.mIntervalTime = 2.5f;
                enemyReady8.mPreClearRuleList.Add(enemyReadyLeft);
                enemyReady8.mPreClearRuleList.Add(enemyReadyRight);
                mEnemyReadyRuleList.Add(enemyReady8);


                /// 광석
                EnemyReadyRule enemyReadyMineral2 = new EnemyReadyRule();
                // A mineral 3 seconds after enemyReady8, at 150 times the HP multiplier.
                enemyReadyMineral2.mEnemy = new EnemyG1(150f * enemyHpBuff);
                enemyReadyMineral2.mMaxCnt = 1;
                enemyReadyMineral2.mIntervalTime = 0f;
                enemyReadyMineral2.mWaitTime = 3f;
                enemyReadyMineral2.mPreClearRuleList.Add(enemyReady8);
                mEnemyReadyRuleList.Add(enemyReadyMineral2);


                // The boss kind comes from pRandomEnemy_2_1_Code: 1 builds EnemyBoss1 and 2 builds
                // EnemyBossCactus.
                uint nBossCode = LogicEndless.instance.pRandomEnemy_2_1_Code;
                EnemyReadyRule enemyReadyBoss = new EnemyReadyRule();

                if (nBossCode == 1)
                {
                    // Boss HP is 65000 * (curLoop + 1)^1.5: wave 10 gives 65000, wave 20 about
                    // 183800, wave 30 about 337700. The time factor is divided into one argument,
                    // while the two arguments before it differ between the two boss kinds.
                    enemyReadyBoss.mEnemy = new EnemyBoss1(1, 0, 0, 0f, 65000f * (float)Math.Pow(curLoop + 1, 1.5), 1.3f, 1.2f, 1f / enemyTimeBuff, true);
                }
                else if (nBossCode == 2)
                {
                    enemyReadyBoss.mEnemy = new EnemyBossCactus(1, 0, 0, 0f, 65000f * (float)Math.Pow(curLoop + 1, 1.5), 1.3f, 1.1f, 1f / enemyTimeBuff, true);
                }

                nEnemyCnt = 1;
                // The boss rule waits 5 seconds after enemyReady8 and spawns a single enemy.
                enemyReadyBoss.mIsBoss = true;
                enemyReadyBoss.mMaxCnt = nEnemyCnt;
                enemyReadyBoss.mPreClearRuleList.Add(enemyReady8);
                enemyReadyBoss.mWaitTime = 5f;
                mEnemyReadyRuleList.Add(enemyReadyBoss);


                // First escort: 20 EnemyL4 every 1.3 seconds, starting 13 seconds after
                // enemyReady8 and listing the boss rule in its stop list.
                EnemyReadyRule enemyReady9 = new EnemyReadyRule();
                enemyReady9.mEnemy = new EnemyL4(1, 90f * enemyHpBuff, 1f);
                enemyReady9.mMaxCnt = 20;
                enemyReady9.mPreClearRuleToStopList.Add(enemyReadyBoss);
                enemyReady9.mIntervalTime = 1.3f;
                enemyReady9.mWaitTime = 13f;
                enemyReady9.mPreClearRuleList.Add(enemyReady8);
                mEnemyReadyRuleList.Add(enemyReady9);


                // Second escort, chained after the first, again with up to 20 spawns at a fixed
                // 1.3 second interval and a stop link to the boss rule.
                EnemyReadyRule enemyReady10 = new EnemyReadyRule();
                enemyReady10.mEnemy = new EnemyL1(1, 90f * enemyHpBuff, 1f);
                enemyReady10.mMaxCnt = 20;
                enemyReady10.mPreClearRuleToStopList.Add(enemyReadyBoss);
                enemyReady10.mIntervalTime = 1.3f;
                enemyReady10.mPreClearRuleList.Add(enemyReady9);
                mEnemyReadyRuleList.Add(enemyReady10);


                /// 광석
                EnemyReadyRule enemyReadyMineral3 = new EnemyReadyRule();
                // A third mineral, placed right after the second escort with no wait.
                enemyReadyMineral3.mEnemy = new EnemyG1(150f * enemyHpBuff);
                enemyReadyMineral3.mMaxCnt = 1;
                enemyReadyMineral3.mIntervalTime = 0f;
                enemyReadyMineral3.mWaitTime = 0f;
                enemyReadyMineral3.mPreClearRuleList.Add(enemyReady10);
                mEnemyReadyRuleList.Add(enemyReadyMineral3);


                // The last escort allows up to 150 EnemyL5 every 1.3 seconds after the second
                // escort, and also lists the boss rule in its stop list.
                EnemyReadyRule enemyReady11 = new EnemyReadyRule();
                enemyReady11.mEnemy = new EnemyL5(1, 90f * enemyHpBuff, 1.1f);
                enemyReady11.mMaxCnt = 150;
                enemyReady11.mPreClearRuleToStopList.Add(enemyReadyBoss);
                enemyReady11.mIntervalTime = 1.3f;
                enemyReady11.mPreClearRuleList.Add(enemyReady10);
                mEnemyReadyRuleList.Add(enemyReady11);
            }


        }
    }
}
