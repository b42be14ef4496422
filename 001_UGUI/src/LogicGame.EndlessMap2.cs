/*
 * Fills the shared mEnemyReadyRuleList with the spawn schedule for one endless wave. Each
 * EnemyReadyRule carries an enemy instance, a spawn count (mMaxCnt), a spawn interval and a start
 * delay (mWaitTime). Rules are linked through their mPreClearRuleList and mPreClearRuleToStopList
 * entries, called the pre-clear list and the stop list below, so the list forms a chain of stages
 * rather than independent entries. The wave number, the random enemy codes and the derived
 * ten-wave block index are all read from LogicEndless.instance at call time, so those values
 * should already hold the wave being built. The method also writes pCharacterHurtParam as a side
 * effect.
 */
using UnityEngine;

public partial class LogicGame : ISysMsgDlg
{
	#region 排怪
	/// <summary>
	/// Rebuilds mEnemyReadyRuleList for the current endless wave. Waves ending in 5 take the
	/// mini-boss branch, other waves not divisible by 10 take the regular branch, and multiples of
	/// 10 take the full-boss branch. Most health values scale with enemyHpBuff, and most spawn
	/// intervals are divided by enemyTimeBuff.
	/// </summary>
	public void AddEnemyReadyForEndless_2()
	{
		// Clearing first discards the previous wave's schedule. Every rule added below is a newly
		// constructed object, so nothing from an earlier call stays in the list. If the wave
		// number is zero or negative, the list stays empty.
		mEnemyReadyRuleList.Clear();
		// max is a capped copy of the wave used only in the count formulas; health and timing use
		// the uncapped wave. At wave 55, max is 40, so 8 + max / 2 gives 28 rather than 35.
		int max = LogicEndless.instance.pCurMonsterWave;
		if (LogicEndless.instance.pCurMonsterWave > 40)
			max = 40;
		// The starting 1.0 is always overwritten on the block-adjusted line below before any rule
		// reads enemyTimeBuff.
		float enemyTimeBuff = 1.0f;
		// Grows by 0.5 per wave with no cap: wave 1 gives 25.5, wave 15 gives 32.5 and wave 60
		// gives 55. It is set before the wave-number check, so it changes even when no rules are
		// built.
		pCharacterHurtParam = 25 + LogicEndless.instance.pCurMonsterWave * 0.5f;
        // The multiplier grows faster than linearly: wave 1 gives 1, wave 7 about 22.5, wave 10
        // about 39.8 and wave 15 about 76.2. For example, a base of 25 at wave 15 becomes roughly
        // 1904.
        float enemyHpBuff = Mathf.Pow(LogicEndless.instance.pCurMonsterWave, 1.6f);
        // Integer division gives the ten-wave block index: waves 1 to 10 give 0, and waves 11 to
        // 20 give 1. The -1 keeps multiples of ten in the block they close, so wave 10 is 0, not
        // 1.
        int curLoop = (LogicEndless.instance.pCurMonsterWave - 1) / 10;
        // Rises by 0.01 per wave but drops by 0.06 at each new block. Wave 10 gives 1.2, wave 11
        // gives 1.15, wave 20 gives 1.24 and wave 21 gives 1.19. Intervals divided by it shrink as
        // it grows.
        enemyTimeBuff = 1.1f + LogicEndless.instance.pCurMonsterWave * (0.01f) - curLoop * (0.06f);
        // cnt is a scratch value reused for several rules' mMaxCnt, and each use is preceded by an
        // assignment in the same branch.
        int cnt = 0;
        if (LogicEndless.instance.pCurMonsterWave > 0)
        {
            // Selects among three schedules: waves 5, 15, 25 and so on take this branch; other
            // waves not divisible by ten take the next one; and waves 10, 20, 30 take the last
            // one.
            if (LogicEndless.instance.pCurMonsterWave % 10 == 5)
            {
                EnemyReadyRule rule0 = new EnemyReadyRule();
                // pRandomEnemy_1_Code picks one of four small-enemy classes for the opening stage.
                // In every branch, this same code decides the later stages that use these classes,
                // so they match.
                if (LogicEndless.instance.pRandomEnemy_1_Code == 1)
                {
                     rule0.mEnemy = new EnemyL1(2, 25 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                     rule0.mEnemy = new EnemyL2(2, 19 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3)
                {
                     rule0.mEnemy = new EnemyL4(2, 25 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                     rule0.mEnemy = new EnemyL5(2, 25 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                // Dividing by enemyTimeBuff shortens the interval on later waves. At wave 15 this is
                // about 0.42 seconds.
                rule0.mIntervalTime = 0.5f / enemyTimeBuff;
                // rule0 has no pre-clear or stop entries and no delay, and it is the first entry
                // in this branch's list.
                rule0.mMaxCnt = 60;
                rule0.mWaitTime = 0;
                mEnemyReadyRuleList.Add(rule0);

                EnemyReadyRule rule9 = new EnemyReadyRule();
                 // At wave 15 the health argument is 115 × 76.2, about 8760, and the interval is
                 // 1.2 / 1.19, about 1.01 seconds. rule9 lists rule0 only in its stop list and has
                 // no pre-clear entries.
                 rule9.mEnemy = new EnemyM6(2, -1, 3, 0, 115 * enemyHpBuff, 1.3f, 1 * enemyTimeBuff, 1, false);
                rule9.mMaxCnt = 60;
                rule9.mPreClearRuleToStopList.Add(rule0);
                rule9.mIntervalTime = 1.2f / enemyTimeBuff;
                mEnemyReadyRuleList.Add(rule9);

                EnemyReadyRule rule11 = new EnemyReadyRule();
                 // Health at wave 15 is about 5714, with a 2-second delay and an interval of 2.5 /
                 // 1.19, about 2.1 seconds. Its stop list holds both rule0 and rule9.
                 rule11.mEnemy = new EnemyG3(75 * enemyHpBuff);
                rule11.mMaxCnt = 50;
                rule11.mPreClearRuleToStopList.Add(rule0);
                rule11.mPreClearRuleToStopList.Add(rule9);
                rule11.mWaitTime = 2;
                rule11.mIntervalTime = 2.5f / enemyTimeBuff;
                mEnemyReadyRuleList.Add(rule11);

                EnemyReadyRule rule15 = new EnemyReadyRule();
                 rule15.mEnemy = new EnemyG1(75 * enemyHpBuff);
                // A single G1 whose pre-clear list holds rule0 and rule9, the same pair that each
                // of the ten rules10 groups lists below.
                rule15.mMaxCnt = 1;
                rule15.mIntervalTime = 0;
                rule15.mPreClearRuleList.Add(rule0);
                rule15.mPreClearRuleList.Add(rule9);
                mEnemyReadyRuleList.Add(rule15);


                EnemyReadyRule[] rules10 = new EnemyReadyRule[10];
                EnemyReadyRule[] rules11 = new EnemyReadyRule[10];
                EnemyReadyRule[] rules12 = new EnemyReadyRule[10];
                // dir is redrawn for each group. curIndex, curIndex2 and curIndex3 end their loops
                // holding the last index written (9, 7 and 5), and the later stages read them at
                // those values.
                int dir = 0;
                int curIndex = 0;
                int curIndex2 = 0;
                int curIndex3 = 0;
                for (int i = 0; i < 10; i++)
                {
                    // After this loop, curIndex is 9. The second loop reads it, so all eight
                    // rules11 groups list rules10[9], the last first-tier group, rather than the
                    // group with the same index.
                    curIndex = i;
                    rules10[i] = new EnemyReadyRule();
                    // UnityEngine.Random.Range with int arguments excludes the upper bound, so
                    // dir is drawn from 1 to 4. A fresh dir is drawn for every group.
                    dir = UnityEngine.Random.Range(1, 5);
                    // The three tiers step up in health factor (13, 15, 17), in the
                    // enemyTimeBuff-scaled argument (0.9, 1, 1.1) and in the count per group (3,
                    // 5, 7). The interval inside a group stays at a fixed 0.15 seconds.
                    rules10[i].mEnemy = new EnemyL7(2, dir,  13 * enemyHpBuff, 0.9f * enemyTimeBuff);
                    rules10[i].mIntervalTime = 0.15f;
                    rules10[i].mMaxCnt = 3;
                    // The ten groups are staggered by one second: group 0 waits 0 and group 9
                    // waits 9.
                    rules10[i].mWaitTime = i;
                    rules10[i].mPreClearRuleList.Add(rule0);
                    rules10[i].mPreClearRuleList.Add(rule9);
                    mEnemyReadyRuleList.Add(rules10[i]);
                }
                for (int i = 0; i < 8; i++)
                {
                    curIndex2 = i;
                    rules11[i] = new EnemyReadyRule();
                    dir = UnityEngine.Random.Range(1, 5);
                    rules11[i].mEnemy = new EnemyL7(2, dir, 15 * enemyHpBuff, 1 * enemyTimeBuff);
                    rules11[i].mIntervalTime = 0.15f;
                    rules11[i].mMaxCnt = 5;
                    rules11[i].mWaitTime = i;
                    // rules10[curIndex] is rules10[9] on every pass, because curIndex was left at
                    // 9 by the previous loop.
                    rules11[i].mPreClearRuleList.Add(rules10[curIndex]);
                    mEnemyReadyRuleList.Add(rules11[i]);
                }
                for (int i = 0; i < 6; i++)
                {
                    curIndex3 = i;
                    rules12[i] = new EnemyReadyRule();
                    dir = UnityEngine.Random.Range(1, 5);
                    rules12[i].mEnemy = new EnemyL7(2, dir, 17 * enemyHpBuff, 1.1f * enemyTimeBuff);
                    rules12[i].mIntervalTime = 0.15f;
                    rules12[i].mMaxCnt = 7;
                    // Delays run 0, 1.2, 2.4, 3.6, 4.8 and 6.0 seconds across the six third-tier
                    // groups.
                    rules12[i].mWaitTime = i * 1.2f;
                    // curIndex2 still holds 7 from the second loop, so every third-tier group
                    // lists rules11[7].
                    rules12[i].mPreClearRuleList.Add(rules11[curIndex2]);
                    mEnemyReadyRuleList.Add(rules12[i]);
                }

                EnemyReadyRule rule13 = new EnemyReadyRule();
                // rule13 and rule14 both list rules12[5], the last third-tier group. They differ
                // only in the second and third arguments (-1, 1 against 7, 4). At wave 15 each has
                // a health argument of about 64,800.
                rule13.mEnemy = new EnemyL8(2, -1, 1, 0,  850 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, false);
                rule13.mIntervalTime = 0;
                rule13.mMaxCnt = 1;
                rule13.mPreClearRuleList.Add(rules12[curIndex3]);
                mEnemyReadyRuleList.Add(rule13);

                EnemyReadyRule rule14 = new EnemyReadyRule();
                 rule14.mEnemy = new EnemyL8(2, 7, 4, 0,  850 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, false);
                rule14.mIntervalTime = 0;
                rule14.mMaxCnt = 1;
                rule14.mPreClearRuleList.Add(rules12[curIndex3]);
                mEnemyReadyRuleList.Add(rule14);

                EnemyReadyRule rule20 = new EnemyReadyRule();
                EnemyReadyRule rule21 = new EnemyReadyRule();
                 // The two EnemyM11 entries mirror each other: the second arguments are -1 and 7,
                 // and the fourth are -90 and 90. Both list rule13 and rule14 in their pre-clear
                 // lists.
                 rule20.mEnemy = new EnemyM11(2, -1, 2, -90, 1050 * enemyHpBuff, 1, 1.1f, 1, false);
                 rule21.mEnemy = new EnemyM11(2, 7, 2, 90, 1050 * enemyHpBuff, 1, 1.1f, 1, false);
                rule20.mIntervalTime = 1;
                rule20.mMaxCnt = 1;
                rule20.mPreClearRuleList.Add(rule13);
                rule20.mPreClearRuleList.Add(rule14);
                mEnemyReadyRuleList.Add(rule20);
                rule21.mIntervalTime = 1;
                rule21.mMaxCnt = 1;
                rule21.mPreClearRuleList.Add(rule13);
                rule21.mPreClearRuleList.Add(rule14);
                mEnemyReadyRuleList.Add(rule21);

                EnemyReadyRule rule22 = new EnemyReadyRule();
                 // This health value is scaled by mEnemyHpMul, not enemyHpBuff, unlike the other
                 // entries in this branch.
                 rule22.mEnemy = new EnemyG1(180 * mEnemyHpMul);
                // rule22, like rule1 and rule16 below, lists rule20 and rule21 in its pre-clear
                // list. Its 2-second delay matches rule1's.
                rule22.mMaxCnt = 1;
                rule22.mIntervalTime = 0;
                rule22.mWaitTime = 2;
                rule22.mPreClearRuleList.Add(rule20);
                rule22.mPreClearRuleList.Add(rule21);
                mEnemyReadyRuleList.Add(rule22);

                EnemyReadyRule rule1 = new EnemyReadyRule();
                 // Mini-boss health scales with the ten-wave block, not with enemyHpBuff. Wave 5 gives
                 // 65000, and wave 15 gives 65000 × 2^1.7, about 211,000.
                 rule1.mEnemy = new EnemyLittleBoss(2, 0, 0, 0, 65000 * Mathf.Pow(curLoop + 1, 1.7f), 1.5f, 1.2f, 1 / enemyTimeBuff, true);
                cnt = 1;
                // rule1 is the only rule in this branch marked with mIsBoss. rule16 lists it in
                // its stop list.
                rule1.mIsBoss = true;
                rule1.mMaxCnt = cnt;
                rule1.mPreClearRuleList.Add(rule20);
                rule1.mPreClearRuleList.Add(rule21);
                rule1.mWaitTime = 2;
                mEnemyReadyRuleList.Add(rule1);

                EnemyReadyRule rule16 = new EnemyReadyRule();
                 rule16.mEnemy = new EnemyM6(2, -1, 1, 0, 600 * enemyHpBuff, 1, 1.1f, 1, false);
                // rule16 allows up to 100 spawns with a 7-second delay. At wave 15 its interval is
                // 3 / 1.19, about 2.5 seconds, and its health argument is 600 × 76.2, about
                // 45,700.
                rule16.mMaxCnt = 100;
                rule16.mPreClearRuleToStopList.Add(rule1);
                rule16.mIntervalTime = 3 / enemyTimeBuff;
                rule16.mWaitTime = 7;
                rule16.mPreClearRuleList.Add(rule20);
                rule16.mPreClearRuleList.Add(rule21);
                mEnemyReadyRuleList.Add(rule16);
			}
            else if (LogicEndless.instance.pCurMonsterWave % 10 != 0)
            {
                // At wave 7, max is 7 and enemyTimeBuff is 1.17. This opening rule therefore
                // allows 8 + 3 = 11 spawns at an interval of 0.9 / 1.17, about 0.77 seconds, each
                // with a health argument of 55 × 22.5, about 1240.
                EnemyReadyRule rule = new EnemyReadyRule();
                if (LogicEndless.instance.pRandomEnemy_1_Code == 1)
                {
                     rule.mEnemy = new EnemyL1(2, 55 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    rule.mEnemy = new EnemyL2(2, 55 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3)
                {
                    rule.mEnemy = new EnemyL4(2, 55 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    rule.mEnemy = new EnemyL5(2, 55 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                rule.mIntervalTime = 0.9f / enemyTimeBuff;
                rule.mMaxCnt = 8 + (max / 2);
                mEnemyReadyRuleList.Add(rule);

                #region
                EnemyReadyRule rule7 = new EnemyReadyRule();
                EnemyReadyRule rule8 = new EnemyReadyRule();
                // rule7 and rule8 form a pair with a shared count. Codes 1 and 2 use EnemyPinenut
                // with first arguments 0 and 1, and cnt is 3 + max / 15 (3 at wave 7). Codes 3 and
                // 4 use EnemyM9, and cnt is 6 + max / 4 (7 at wave 7).
                if (LogicEndless.instance.pRandomEnemy_1_Code == 1 || LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    rule7.mEnemy = new EnemyPinenut(0, 20 * enemyHpBuff, 1, 1 * enemyTimeBuff);
                    rule8.mEnemy = new EnemyPinenut(1, 20 * enemyHpBuff, 1, 1 * enemyTimeBuff);
                    cnt = 3 + max / 15;
                    rule7.mIntervalTime = 0.5f;
                    rule8.mIntervalTime = 0.5f;
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3 || LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                     rule7.mEnemy = new EnemyM9(2, -1, 3, 0, 230 * enemyHpBuff, 1, 1 * enemyTimeBuff, 1 / enemyTimeBuff, false);
                    rule7.mIntervalTime = 2.8f;
                     rule8.mEnemy = new EnemyM9(2, -1, 3, 0, 230 * enemyHpBuff, 1, 1 * enemyTimeBuff, 1 / enemyTimeBuff, false);
                    rule8.mIntervalTime = 2.8f;
                    // A delay of 1.4 seconds is half the 2.8-second interval, so rule8's spawns
                    // fall midway between rule7's.
                    rule8.mWaitTime = 1.4f;
                    cnt = 6 + max / 4;
                }
                rule7.mMaxCnt = cnt;
                rule7.mPreClearRuleList.Add(rule);
                mEnemyReadyRuleList.Add(rule7);

                rule8.mMaxCnt = cnt;
                rule8.mPreClearRuleList.Add(rule);
                mEnemyReadyRuleList.Add(rule8);


                // A single G1 that lists the opening rule in its pre-clear list, as rule7 and
                // rule8 do.
                EnemyReadyRule rule1 = new EnemyReadyRule();
                 rule1.mEnemy = new EnemyG1(100 * enemyHpBuff);
                rule1.mMaxCnt = 1;
                rule1.mIntervalTime = 0;
                rule1.mPreClearRuleList.Add(rule);
                mEnemyReadyRuleList.Add(rule1);

                EnemyReadyRule rule2 = new EnemyReadyRule();
                // pRandomEnemy_2_Code picks one of nine medium-enemy classes for a single spawn.
                // Its pre-clear list holds rule7 and rule8, and its health argument is 1100 ×
                // enemyHpBuff (about 24,750 at wave 7).
                if (LogicEndless.instance.pRandomEnemy_2_Code == 1)
                {
                     rule2.mEnemy = new EnemyM1(2, 3, -1, 0, 1100 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 2)
                {
                    rule2.mEnemy = new EnemyM4(2, 3, -1, 0, 1100 * enemyHpBuff, 1.3f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 3)
                {
                    rule2.mEnemy = new EnemyM7(2, 3, -1, 0, 1100 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 4)
                {
                    rule2.mEnemy = new EnemyM8(2, 3, -1, 0, 1100 * enemyHpBuff, 1.5f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 5)
                {
                    rule2.mEnemy = new EnemyM5(2, 3, -1, 0, 1100 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 6)
                {
                    rule2.mEnemy = new EnemyM3(2, 3, -1, 0, 1100 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 7)
                {
                    int rand = UnityEngine.Random.Range(1, 3);
                    // Range(1, 3) returns 1 or 2 with equal odds, choosing between two EnemyM2
                    // variants whose second and fourth arguments are mirrored (-1 and -10 against
                    // 7 and 10).
                    if (UnityEngine.Random.Range(1, 3) == 1)
                    {
                        rule2.mEnemy = new EnemyM2(2, -1, 1, -10, 1100 * enemyHpBuff, 1.2f, 1, 1 / enemyTimeBuff, false);
                    }
                    else
                    {
                        rule2.mEnemy = new EnemyM2(2, 7, 1, 10, 1100 * enemyHpBuff, 1.2f, 1, 1 / enemyTimeBuff, false);
                    }
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 8)
                {
                    rule2.mEnemy = new EnemyM15(2, 3, -1, 0, 1100 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 9)
                {
                    rule2.mEnemy = new EnemyM16(2, 3, -1, 0, 1100 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, false);
                }

                cnt = 1;
                rule2.mMaxCnt = cnt;
                rule2.mIntervalTime = 0;
                rule2.mPreClearRuleList.Add(rule7);
                rule2.mPreClearRuleList.Add(rule8);
                mEnemyReadyRuleList.Add(rule2);

                EnemyReadyRule rule3 = new EnemyReadyRule();
                if (LogicEndless.instance.pRandomEnemy_1_Code == 1)
                {
                     rule3.mEnemy = new EnemyL1(2, 35 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    rule3.mEnemy = new EnemyL2(2, 35 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3)
                {
                    rule3.mEnemy = new EnemyL4(2, 35 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                     rule3.mEnemy = new EnemyL5(2, 35 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                // rule3 lists rule2 in its pre-clear list. At wave 7 it allows 12 + 3 = 15 spawns
                // at 0.8 / 1.17, about 0.68 seconds apart.
                rule3.mIntervalTime = 0.8f / enemyTimeBuff;
                rule3.mMaxCnt = 12 + (max / 2);
                rule3.mPreClearRuleList.Add(rule2);
                mEnemyReadyRuleList.Add(rule3);

                EnemyReadyRule rule4 = new EnemyReadyRule();
				// Range(1, 4) yields 1 to 3, one value for each variant below, so rule4 always
				// gets an enemy, a count and an interval. At wave 7, pattern 1 gives 33 spawns
				// about 1.97 seconds apart.
				int nPattern = UnityEngine.Random.Range(1,4);
				if(nPattern == 1)
				{
					rule4.mEnemy = new EnemyM6(2, -1, 3, 0, 330 * enemyHpBuff, 1.3f, 1 * enemyTimeBuff, 1, false);
					rule4.mMaxCnt = 30 + (max / 2);
					rule4.mIntervalTime = 2.3f / enemyTimeBuff;
				}
				else if(nPattern == 2)
				{
					rule4.mEnemy = new EnemyM13(2, 240 * enemyHpBuff, 1, 2);
					rule4.mMaxCnt = 35 + (max / 2);
					rule4.mIntervalTime = 2.5f / enemyTimeBuff;
				}
				else if(nPattern == 3)
				{
					rule4.mEnemy = new EnemyM14(2, 380 * enemyHpBuff, 1.2f, 1);
					rule4.mMaxCnt = 25 + (max / 2);
					rule4.mIntervalTime = 2.9f / enemyTimeBuff;
				}

                // rule4 shares rule3's pre-clear entry (rule2) and also lists rule3 in its stop
                // list.
                rule4.mPreClearRuleToStopList.Add(rule3);
                rule4.mPreClearRuleList.Add(rule2);
                mEnemyReadyRuleList.Add(rule4);

                // Every value nPattern can take (1 to 3) assigns all three of these variables, so
                // the lists that later read rule5, rule6 and rule20 get an assigned rule.
                EnemyReadyRule rule5 = null;
                EnemyReadyRule rule6 = null;
                EnemyReadyRule rule20 = null;

                nPattern = UnityEngine.Random.Range(1, 4);
                if (nPattern == 1)
                {
                    // Pattern 1 builds four rules per tier, passing i from 1 to 4 as the second
                    // argument. The variable rule5 ends up holding the i = 4 rule, so all four
                    // rule6 entries list only that one, and likewise each rule20 lists the last
                    // rule6.
                    for (int i = 1; i < 5; i++)
                    {
                        rule5 = new EnemyReadyRule();
                        rule5.mEnemy = new EnemyL6(2, i, 130 * enemyHpBuff, 1);
                        rule5.mMaxCnt = 3;
                        rule5.mIntervalTime = 1.6f / enemyTimeBuff;
                        rule5.mPreClearRuleList.Add(rule3);
                        rule5.mPreClearRuleList.Add(rule4);
                        rule5.mWaitTime = 0;
                        mEnemyReadyRuleList.Add(rule5);
                    }

                    for (int i = 1; i < 5; i++)
                    {
                        rule6 = new EnemyReadyRule();
                        rule6.mEnemy = new EnemyL6(2, i, 130 * enemyHpBuff, 1);
                        rule6.mMaxCnt = 3;
                        rule6.mIntervalTime = 1.6f / enemyTimeBuff;
                        rule6.mPreClearRuleList.Add(rule5);
                        rule6.mWaitTime = 1;
                        mEnemyReadyRuleList.Add(rule6);
                    }

                    for (int i = 1; i < 5; i++)
                    {
                        rule20 = new EnemyReadyRule();
                        rule20.mEnemy = new EnemyL6(2, i, 130 * enemyHpBuff, 1);
                        // This third tier allows four spawns per rule instead of three. Only the
                        // last rule20 built (i = 4) is what the EnemyM12 stage below lists.
                        rule20.mMaxCnt = 4;
                        rule20.mIntervalTime = 1.6f / enemyTimeBuff;
                        rule20.mPreClearRuleList.Add(rule6);
                        rule20.mWaitTime = 1;
                        mEnemyReadyRuleList.Add(rule20);
                    }
                }
                else if (nPattern == 2)
                {
                    // Pattern 2 chains three EnemyL5 rules of seven each. Their intervals are
                    // fixed at 0.6, 0.5 and 0.4 seconds rather than divided by enemyTimeBuff, and
                    // the third rule has a higher health factor (130 against 110).
                    rule5 = new EnemyReadyRule();
                     rule5.mEnemy = new EnemyL5(2, 110 * enemyHpBuff, 1 * enemyTimeBuff);
                    rule5.mMaxCnt = 7;
                    rule5.mIntervalTime = 0.6f;
                    rule5.mPreClearRuleList.Add(rule3);
                    rule5.mPreClearRuleList.Add(rule4);
                    rule5.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule5);

                    rule6 = new EnemyReadyRule();
                    rule6.mEnemy = new EnemyL5(2, 110 * enemyHpBuff, 1 * enemyTimeBuff);
                    rule6.mMaxCnt = 7;
                    rule6.mIntervalTime = 0.5f;
                    rule6.mPreClearRuleList.Add(rule5);
                    rule6.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule6);

                    rule20 = new EnemyReadyRule();
                    rule20.mEnemy = new EnemyL5(2, 130 * enemyHpBuff, 1 * enemyTimeBuff);
                    rule20.mMaxCnt = 7;
                    rule20.mIntervalTime = 0.4f;
                    rule20.mPreClearRuleList.Add(rule6);
                    rule20.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule20);
                }
                else if (nPattern == 3)
                {
                    // Pattern 3 chains three EnemyM9 rules at a fixed one-second interval. At wave
                    // 7 the counts are 4 + 1 = 5, 5 and 6 + 1 = 7, and the health factors rise
                    // from 280 to 330 to 350.
                    rule5 = new EnemyReadyRule();
                     rule5.mEnemy = new EnemyM9(2, -1, 3, 0, 280 * enemyHpBuff, 1, 1 * enemyTimeBuff, 1 / enemyTimeBuff, false);
                    rule5.mMaxCnt = 4 + (max / 4);
                    rule5.mIntervalTime = 1;
                    rule5.mPreClearRuleList.Add(rule3);
                    rule5.mPreClearRuleList.Add(rule4);
                    rule5.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule5);

                    rule6 = new EnemyReadyRule();
                    rule6.mEnemy = new EnemyM9(2, -1, 3, 0, 330 * enemyHpBuff, 1, 1 * enemyTimeBuff, 1 / enemyTimeBuff, false);
                    rule6.mMaxCnt = 4 + (max / 4);
                    rule6.mIntervalTime = 1;
                    rule6.mPreClearRuleList.Add(rule5);
                    rule6.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule6);

                    rule20 = new EnemyReadyRule();
                    rule20.mEnemy = new EnemyM9(2, -1, 3, 0, 350 * enemyHpBuff, 1, 1 * enemyTimeBuff, 1 / enemyTimeBuff, false);
                    rule20.mMaxCnt = 6 + (max / 4);
                    rule20.mIntervalTime = 1;
                    rule20.mPreClearRuleList.Add(rule6);
                    rule20.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule20);
                }

                EnemyReadyRule rule11 = new EnemyReadyRule();
                 // Three single EnemyM12 spawns all list the final rule20. They differ in their
                 // leading arguments, and rule11_2 also has a larger health factor (1900) and 0.9
                 // as its last numeric argument.
                 rule11.mEnemy = new EnemyM12(3, -1, 1, 0, 1000 * enemyHpBuff, 1, 1, 1, false);
                 rule11.mIntervalTime = 0;
                 rule11.mMaxCnt = 1;
                 rule11.mPreClearRuleList.Add(rule20);
                 mEnemyReadyRuleList.Add(rule11);

                EnemyReadyRule rule11_1 = new EnemyReadyRule();
                rule11_1.mEnemy = new EnemyM12(1,7,4,0,1000 * enemyHpBuff, 1, 1, 1, false);
                rule11_1.mIntervalTime = 0;
                rule11_1.mMaxCnt = 1;
                rule11_1.mPreClearRuleList.Add(rule20);
                mEnemyReadyRuleList.Add(rule11_1);

                EnemyReadyRule rule11_2 = new EnemyReadyRule();
                rule11_2.mEnemy = new EnemyM12(2, 3, -1, 0, 1900 * enemyHpBuff, 1, 1, 0.9f, false);
                rule11_2.mIntervalTime = 0;
                rule11_2.mMaxCnt = 1;
                rule11_2.mPreClearRuleList.Add(rule20);
                mEnemyReadyRuleList.Add(rule11_2);

                EnemyReadyRule rule9 = new EnemyReadyRule();
                EnemyReadyRule rule10 = new EnemyReadyRule();
                // rule9 and rule10 form a mirrored pair drawn from the same nine classes as rule2,
                // but with a final argument of true and a health factor of 2700 (about 60,750 at
                // wave 7). Both list all three EnemyM12 rules and wait one second.
                if (LogicEndless.instance.pRandomEnemy_2_Code == 1)
                {
                     rule9.mEnemy = new EnemyM1(2, 0, -1, -12, 2700 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                    rule10.mEnemy = new EnemyM1(2, 6, -1, 12, 2700 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 2)
                {
                    rule9.mEnemy = new EnemyM4(2, 1, -1, -8, 2700 * enemyHpBuff, 1.3f, 1, 1 / enemyTimeBuff, true);
                    rule10.mEnemy = new EnemyM4(2, 5, -1, 8, 2700 * enemyHpBuff, 1.3f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 3)
                {
                     rule9.mEnemy = new EnemyM7(2, 0, -1, -12, 2700 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                     rule10.mEnemy = new EnemyM7(2, 6, -1, 12, 2700 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 4)
                {
                     rule9.mEnemy = new EnemyM8(2, 0, -1, -12, 2700 * enemyHpBuff, 1.5f, 1, 1 / enemyTimeBuff, true);
                     rule10.mEnemy = new EnemyM8(2, 6, -1, 12, 2700 * enemyHpBuff, 1.5f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 5)
                {
                     rule9.mEnemy = new EnemyM5(2, 0, -1, -12, 2700 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                   rule10.mEnemy = new EnemyM5(2, 6, -1, 12, 2700 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 6)
                {
                     rule9.mEnemy = new EnemyM3(2, 1, -1, -8, 2700 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                     rule10.mEnemy = new EnemyM3(2, 5, -1, 8, 2700 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 7)
                {
                     // Code 7 uses a fixed 0.8 instead of 1 / enemyTimeBuff for this argument.
                     rule9.mEnemy = new EnemyM2(2, -1, 1, -10, 2700 * enemyHpBuff, 1.2f, 1, 0.8f, true);
                     rule10.mEnemy = new EnemyM2(2, 7, 1, 10, 2700 * enemyHpBuff, 1.2f, 1, 0.8f, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 8)
                {
                     rule9.mEnemy = new EnemyM15(2, 2, -1, -10, 2700 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, true);
                     rule10.mEnemy = new EnemyM15(2, 4, -1, 10, 2700 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 9)
                {
                     rule9.mEnemy = new EnemyM16(2, 2, -1, -10, 2700 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, true);
                     rule10.mEnemy = new EnemyM16(2, 4, -1, 10, 2700 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, true);
                }
                 cnt = 1;
                rule9.mMaxCnt = cnt;
                 rule9.mIntervalTime = 0;
                rule9.mPreClearRuleList.Add(rule11);
                rule9.mPreClearRuleList.Add(rule11_1);
                rule9.mPreClearRuleList.Add(rule11_2);
                rule9.mWaitTime = 1;
                mEnemyReadyRuleList.Add(rule9);

                 rule10.mMaxCnt = cnt;
                 rule10.mIntervalTime = 0;
                rule10.mPreClearRuleList.Add(rule11);
                rule10.mPreClearRuleList.Add(rule11_1);
                rule10.mPreClearRuleList.Add(rule11_2);
                rule10.mWaitTime = 1;
                mEnemyReadyRuleList.Add(rule10);
                #endregion
            }
            else
            {
                #region 设置攻击规则第一组
                // This branch repeats the regular branch's first stages with small changes: the G1
                // has 120 instead of 100, rule2 has 1200 instead of 1100, rule3 has 33 instead of
                // 35, and there is no EnemyM12 stage. At wave 10, max is 10, so this rule allows
                // 13 spawns about 0.75 seconds apart.
                EnemyReadyRule rule = new EnemyReadyRule();
                if (LogicEndless.instance.pRandomEnemy_1_Code == 1)
                {
                    rule.mEnemy = new EnemyL1(2, 55 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    rule.mEnemy = new EnemyL2(2, 55 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3)
                {
                    rule.mEnemy = new EnemyL4(2, 55 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    rule.mEnemy = new EnemyL5(2, 55 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                rule.mIntervalTime = 0.9f / enemyTimeBuff;
                rule.mMaxCnt = 8 + (max / 2);
                mEnemyReadyRuleList.Add(rule);

                EnemyReadyRule rule7 = new EnemyReadyRule();
                EnemyReadyRule rule8 = new EnemyReadyRule();
                if (LogicEndless.instance.pRandomEnemy_1_Code == 1 || LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    rule7.mEnemy = new EnemyPinenut(0, 20 * enemyHpBuff, 1, 1 * enemyTimeBuff);
                    rule8.mEnemy = new EnemyPinenut(1, 20 * enemyHpBuff, 1, 1 * enemyTimeBuff);

                    // At wave 10, the Pinenut count is 3 + 0 = 3 and the EnemyM9 count is 6 + 2 =
                    // 8.
                    cnt = 3 + max / 15;
                    rule7.mIntervalTime = 0.5f;
                    rule8.mIntervalTime = 0.5f;
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3 || LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    rule7.mEnemy = new EnemyM9(2, -1, 3, 0, 230 * enemyHpBuff, 1, 1 * enemyTimeBuff, 1 / enemyTimeBuff, false);
                    rule7.mIntervalTime = 2.8f;
                    rule8.mEnemy = new EnemyM9(2, -1, 3, 0, 230 * enemyHpBuff, 1, 1 * enemyTimeBuff, 1 / enemyTimeBuff, false);
                    rule8.mIntervalTime = 2.8f;
                    rule8.mWaitTime = 1.4f;
                    cnt = 6 + max / 4;
                }
                rule7.mMaxCnt = cnt;
                rule7.mPreClearRuleList.Add(rule);
                mEnemyReadyRuleList.Add(rule7);

                rule8.mMaxCnt = cnt;
                rule8.mPreClearRuleList.Add(rule);
                mEnemyReadyRuleList.Add(rule8);

                EnemyReadyRule rule1 = new EnemyReadyRule();
                rule1.mEnemy = new EnemyG1(120 * enemyHpBuff);
                rule1.mMaxCnt = 1;
                rule1.mIntervalTime = 0;
                rule1.mPreClearRuleList.Add(rule);
                mEnemyReadyRuleList.Add(rule1);

                EnemyReadyRule rule2 = new EnemyReadyRule();
                if (LogicEndless.instance.pRandomEnemy_2_Code == 1)
                {
                    rule2.mEnemy = new EnemyM1(2, 3, -1, 0, 1200 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 2)
                {
                    rule2.mEnemy = new EnemyM4(2, 3, -1, 0, 1200 * enemyHpBuff, 1.3f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 3)
                {
                    rule2.mEnemy = new EnemyM7(2, 3, -1, 0, 1200 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 4)
                {
                    rule2.mEnemy = new EnemyM8(2, 3, -1, 0, 1200 * enemyHpBuff, 1.5f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 5)
                {
                    rule2.mEnemy = new EnemyM5(2, 3, -1, 0, 1200 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 6)
                {
                    rule2.mEnemy = new EnemyM3(2, 3, -1, 0, 1200 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 7)
                {
                    int rand = UnityEngine.Random.Range(1, 3);
                    // As in the regular branch, either EnemyM2 variant is picked with equal odds.
                    if (UnityEngine.Random.Range(1, 3) == 1)
                    {
                        rule2.mEnemy = new EnemyM2(2, -1, 1, -10, 1200 * enemyHpBuff, 1.2f, 1, 1 / enemyTimeBuff, false);
                    }
                    else
                    {
                        rule2.mEnemy = new EnemyM2(2, 7, 1, 10, 1200 * enemyHpBuff, 1.2f, 1, 1 / enemyTimeBuff, false);
                    }
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 8)
                {
                    rule2.mEnemy = new EnemyM15(2, 3, -1, 0, 1200 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, false);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 9)
                {
                    rule2.mEnemy = new EnemyM16(2, 3, -1, 0, 1200 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, false);
                }

                cnt = 1;
                rule2.mMaxCnt = cnt;
                rule2.mIntervalTime = 0;
                rule2.mPreClearRuleList.Add(rule7);
                rule2.mPreClearRuleList.Add(rule8);
                mEnemyReadyRuleList.Add(rule2);


                EnemyReadyRule rule3 = new EnemyReadyRule();
                if (LogicEndless.instance.pRandomEnemy_1_Code == 1)
                {
                    rule3.mEnemy = new EnemyL1(2, 33 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 2)
                {
                    rule3.mEnemy = new EnemyL2(2, 33 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 3)
                {
                    rule3.mEnemy = new EnemyL4(2, 33 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                else if (LogicEndless.instance.pRandomEnemy_1_Code == 4)
                {
                    rule3.mEnemy = new EnemyL5(2, 33 * enemyHpBuff, 1 * enemyTimeBuff);
                }
                rule3.mIntervalTime = 0.8f / enemyTimeBuff;
                rule3.mMaxCnt = 12 + (max / 2);
                rule3.mPreClearRuleList.Add(rule2);
                mEnemyReadyRuleList.Add(rule3);

                EnemyReadyRule rule4 = new EnemyReadyRule();
                // Compared with the regular branch, pattern 1 uses 320, pattern 2 uses 210 and
                // pattern 3 uses 370 as health factors. The counts and intervals are unchanged.
                int nPattern = UnityEngine.Random.Range(1, 4);
                if (nPattern == 1)
                {
                    rule4.mEnemy = new EnemyM6(2, -1, 3, 0, 320 * enemyHpBuff, 1.3f, 1 * enemyTimeBuff, 1, false);
                    rule4.mMaxCnt = 30 + (max / 2);
                    rule4.mIntervalTime = 2.3f / enemyTimeBuff;
                }
                else if (nPattern == 2)
                {
                    rule4.mEnemy = new EnemyM13(2, 210 * enemyHpBuff, 1, 2);
                    rule4.mMaxCnt = 35 + (max / 2);
                    rule4.mIntervalTime = 2.5f / enemyTimeBuff;
                }
                else if (nPattern == 3)
                {
                    rule4.mEnemy = new EnemyM14(2, 370 * enemyHpBuff, 1.2f, 1);
                    rule4.mMaxCnt = 25 + (max / 2);
                    rule4.mIntervalTime = 2.9f / enemyTimeBuff;
                }

                rule4.mPreClearRuleToStopList.Add(rule3);
                rule4.mPreClearRuleList.Add(rule2);
                mEnemyReadyRuleList.Add(rule4);

                EnemyReadyRule rule5 = null;
                EnemyReadyRule rule6 = null;
                EnemyReadyRule rule20 = null;

                nPattern = UnityEngine.Random.Range(1, 4);
                if (nPattern == 1)
                {
                    // The same last-built linkage applies here: each rule6 lists the i = 4 rule5,
                    // and each rule20 lists the last rule6.
                    for (int i = 1; i < 5; i++)
                    {
                        rule5 = new EnemyReadyRule();
                        rule5.mEnemy = new EnemyL6(2, i, 120 * enemyHpBuff, 1);
                        rule5.mMaxCnt = 3;
                        rule5.mIntervalTime = 1.6f / enemyTimeBuff;
                        rule5.mPreClearRuleList.Add(rule3);
                        rule5.mPreClearRuleList.Add(rule4);
                        rule5.mWaitTime = 0;
                        mEnemyReadyRuleList.Add(rule5);
                    }

                    for (int i = 1; i < 5; i++)
                    {
                        rule6 = new EnemyReadyRule();
                        rule6.mEnemy = new EnemyL6(2, i, 120 * enemyHpBuff, 1);
                        rule6.mMaxCnt = 3;
                        rule6.mIntervalTime = 1.6f / enemyTimeBuff;
                        rule6.mPreClearRuleList.Add(rule5);
                        rule6.mWaitTime = 1;
                        mEnemyReadyRuleList.Add(rule6);
                    }

                    for (int i = 1; i < 5; i++)
                    {
                        rule20 = new EnemyReadyRule();
                        rule20.mEnemy = new EnemyL6(2, i, 130 * enemyHpBuff, 1);
                        rule20.mMaxCnt = 4;
                        rule20.mIntervalTime = 1.6f / enemyTimeBuff;
                        rule20.mPreClearRuleList.Add(rule6);
                        rule20.mWaitTime = 1;
                        mEnemyReadyRuleList.Add(rule20);
                    }
                }
                else if (nPattern == 2)
                {
                    rule5 = new EnemyReadyRule();
                    rule5.mEnemy = new EnemyL5(2, 100 * enemyHpBuff, 1 * enemyTimeBuff);
                    rule5.mMaxCnt = 7;
                    rule5.mIntervalTime = 0.6f;
                    rule5.mPreClearRuleList.Add(rule3);
                    rule5.mPreClearRuleList.Add(rule4);
                    rule5.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule5);

                    rule6 = new EnemyReadyRule();
                    rule6.mEnemy = new EnemyL5(2, 100 * enemyHpBuff, 1 * enemyTimeBuff);
                    rule6.mMaxCnt = 7;
                    rule6.mIntervalTime = 0.5f;
                    rule6.mPreClearRuleList.Add(rule5);
                    rule6.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule6);

                    rule20 = new EnemyReadyRule();
                    rule20.mEnemy = new EnemyL5(2, 120 * enemyHpBuff, 1 * enemyTimeBuff);
                    rule20.mMaxCnt = 7;
                    rule20.mIntervalTime = 0.4f;
                    rule20.mPreClearRuleList.Add(rule6);
                    rule20.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule20);
                }
                else if (nPattern == 3)
                {
                    rule5 = new EnemyReadyRule();
                    rule5.mEnemy = new EnemyM9(2, -1, 3, 0, 280 * enemyHpBuff, 1, 1 * enemyTimeBuff, 1 / enemyTimeBuff, false);
                    rule5.mMaxCnt = 4 + (max / 4);
                    rule5.mIntervalTime = 1;
                    rule5.mPreClearRuleList.Add(rule3);
                    rule5.mPreClearRuleList.Add(rule4);
                    rule5.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule5);

                    rule6 = new EnemyReadyRule();
                    rule6.mEnemy = new EnemyM9(2, -1, 3, 0, 320 * enemyHpBuff, 1, 1 * enemyTimeBuff, 1 / enemyTimeBuff, false);
                    rule6.mMaxCnt = 4 + (max / 4);
                    rule6.mIntervalTime = 1;
                    rule6.mPreClearRuleList.Add(rule5);
                    rule6.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule6);

                    rule20 = new EnemyReadyRule();
                    rule20.mEnemy = new EnemyM9(2, -1, 3, 0, 320 * enemyHpBuff, 1, 1 * enemyTimeBuff, 1 / enemyTimeBuff, false);
                    rule20.mMaxCnt = 6 + (max / 4);
                    rule20.mIntervalTime = 1;
                    rule20.mPreClearRuleList.Add(rule6);
                    rule20.mWaitTime = 0;
                    mEnemyReadyRuleList.Add(rule20);
                }

                // Here rule9 and rule10 list the final rule20 directly. Their health factor is
                // 1500, about 59,700 at wave 10 with enemyHpBuff at 39.8.
                EnemyReadyRule rule9 = new EnemyReadyRule();
                EnemyReadyRule rule10 = new EnemyReadyRule();
                if (LogicEndless.instance.pRandomEnemy_2_Code == 1)
                {
                    rule9.mEnemy = new EnemyM1(2, 0, -1, -12, 1500 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                    rule10.mEnemy = new EnemyM1(2, 6, -1, 12, 1500 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 2)
                {
                    rule9.mEnemy = new EnemyM4(2, 1, -1, -8, 1500 * enemyHpBuff, 1.3f, 1, 1 / enemyTimeBuff, true);
                    rule10.mEnemy = new EnemyM4(2, 5, -1, 8, 1500 * enemyHpBuff, 1.3f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 3)
                {
                    rule9.mEnemy = new EnemyM7(2, 0, -1, -12, 1500 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                    rule10.mEnemy = new EnemyM7(2, 6, -1, 12, 1500 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 4)
                {
                    rule9.mEnemy = new EnemyM8(2, 0, -1, -12, 1500 * enemyHpBuff, 1.5f, 1, 1 / enemyTimeBuff, true);
                    rule10.mEnemy = new EnemyM8(2, 6, -1, 12, 1500 * enemyHpBuff, 1.5f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 5)
                {
                    rule9.mEnemy = new EnemyM5(2, 0, -1, -12, 1500 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                    rule10.mEnemy = new EnemyM5(2, 6, -1, 12, 1500 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 6)
                {
                    rule9.mEnemy = new EnemyM3(2, 1, -1, -8, 1500 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                    rule10.mEnemy = new EnemyM3(2, 5, -1, 8, 1500 * enemyHpBuff, 1.4f, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 7)
                {
                    rule9.mEnemy = new EnemyM2(2, -1, 1, -10, 1500 * enemyHpBuff, 1.2f, 1, 0.8f, true);
                    rule10.mEnemy = new EnemyM2(2, 7, 1, 10, 1500 * enemyHpBuff, 1.2f, 1, 0.8f, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 8)
                {
                    rule9.mEnemy = new EnemyM15(2, 2, -1, -10, 1500 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, true);
                    rule10.mEnemy = new EnemyM15(2, 4, -1, 10, 1500 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, true);
                }
                else if (LogicEndless.instance.pRandomEnemy_2_Code == 9)
                {
                    rule9.mEnemy = new EnemyM16(2, 2, -1, -10, 1500 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, true);
                    rule10.mEnemy = new EnemyM16(2, 4, -1, 10, 1500 * enemyHpBuff, 1, 1, 1 / enemyTimeBuff, true);
                }

                cnt = 1;
                rule9.mMaxCnt = cnt;
                rule9.mIntervalTime = 0;
                rule9.mPreClearRuleList.Add(rule20);
                rule9.mWaitTime = 1;
                mEnemyReadyRuleList.Add(rule9);

                rule10.mMaxCnt = cnt;
                rule10.mIntervalTime = 0;
                rule10.mPreClearRuleList.Add(rule20);
                rule10.mWaitTime = 1;
                mEnemyReadyRuleList.Add(rule10);

                #endregion

                #region 设置攻击规则第二组

                EnemyReadyRule rule11 = new EnemyReadyRule();
                // The second group starts with one of five small-enemy classes. Range(1, 6) yields
                // 1 to 5, and Range(40, 45) sets the count to 40 to 44. The interval is 0.6
                // seconds except for pattern 2, which uses 0.9. The third argument is a fixed 1,
                // not scaled by enemyTimeBuff.
                nPattern = UnityEngine.Random.Range(1, 6);
                rule11.mIntervalTime = 0.6f;
                if (nPattern == 1)
                {
                    rule11.mEnemy = new EnemyL5(2, 90 * enemyHpBuff, 1);
                     cnt =UnityEngine.Random.Range(40, 45);
                }
                else if (nPattern == 2)
                {
                    rule11.mEnemy = new EnemyL2(2, 90 * enemyHpBuff, 1);
                    cnt = UnityEngine.Random.Range(40, 45);
                    rule11.mIntervalTime = 0.9f;
                }
                else if (nPattern == 3)
                {
                    rule11.mEnemy = new EnemyL1(2, 90 * enemyHpBuff, 1);
                    cnt = UnityEngine.Random.Range(40, 45);
                }
                else if (nPattern == 4)
                {
                    rule11.mEnemy = new EnemyL4(2, 90 * enemyHpBuff, 1);
                    cnt = UnityEngine.Random.Range(40, 45);
                }
                else if (nPattern == 5)
                {
                    rule11.mEnemy = new EnemyL9(2, 90 * enemyHpBuff, 1);
                    cnt = UnityEngine.Random.Range(40, 45);
                }
                rule11.mMaxCnt = cnt;
                rule11.mWaitTime = 0;
                rule11.mPreClearRuleList.Add(rule9);
                rule11.mPreClearRuleList.Add(rule10);
                mEnemyReadyRuleList.Add(rule11);

         
                EnemyReadyRule rule12 = new EnemyReadyRule();
                // rule12 shares rule11's pre-clear entries (rule9 and rule10) and lists rule11 in
                // its stop list. It allows up to 60 spawns at a fixed 2-second interval.
                rule12.mEnemy = new EnemyM6(2, -1, 3, 0, 170 * enemyHpBuff, 1.3f, 1 * enemyTimeBuff, 1, false);
                rule12.mMaxCnt = 60;
                rule12.mPreClearRuleToStopList.Add(rule11);
                rule12.mIntervalTime = 2;
                rule12.mPreClearRuleList.Add(rule9);
                rule12.mPreClearRuleList.Add(rule10);
                mEnemyReadyRuleList.Add(rule12);

               
                EnemyReadyRule rule13 = new EnemyReadyRule();
                // rule13 also lists rule9 and rule10, and its stop list holds both rule11 and
                // rule12. It waits 1.5 seconds and then spawns up to 40 at 2.5-second intervals.
                rule13.mEnemy = new EnemyG3(110 * enemyHpBuff);
                rule13.mMaxCnt = 40;
                rule13.mPreClearRuleToStopList.Add(rule11);
                rule13.mPreClearRuleToStopList.Add(rule12);
                rule13.mWaitTime = 1.5f;
                rule13.mIntervalTime = 2.5f;
                rule13.mPreClearRuleList.Add(rule9);
                rule13.mPreClearRuleList.Add(rule10);
                mEnemyReadyRuleList.Add(rule13);

            
                EnemyReadyRule rule14 = new EnemyReadyRule();
                // A single G1 that lists rule13 in its pre-clear list and waits 3 seconds. rule15
                // and rule16 list the same predecessor.
                rule14.mEnemy = new EnemyG1(170 * enemyHpBuff);
                rule14.mMaxCnt = 1;
                rule14.mIntervalTime = 0;
                rule14.mWaitTime = 3;
                rule14.mPreClearRuleList.Add(rule13);
                mEnemyReadyRuleList.Add(rule14);

                // pRandomEnemy_2_1_Code picks the final boss: 1 gives EnemyBoss1 and 2 gives
                // EnemyBossCactus. Health follows the block index, not enemyHpBuff: 220000 ×
                // (curLoop + 1)^1.5 gives 220,000 at wave 10, about 622,000 at wave 20 and about
                // 1,143,000 at wave 30.
                uint nBossCode = LogicEndless.instance.pRandomEnemy_2_1_Code;
                EnemyReadyRule rule15 = new EnemyReadyRule();
                if (nBossCode == 1)
                    rule15.mEnemy = new EnemyBoss1(2, 0, 0, 0, 220000 * Mathf.Pow(curLoop + 1, 1.5f), 1.3f, 1.2f, 1 / enemyTimeBuff, true);
                else if (nBossCode == 2)
                    rule15.mEnemy = new EnemyBossCactus(2, 0, 0, 0, 220000 * Mathf.Pow(curLoop + 1, 1.5f), 1.3f, 1.1f, 1 / enemyTimeBuff, true);

                cnt = 1;
                // rule15 is the only rule in this branch marked with mIsBoss. rule16, rule17 and
                // rule19 all list it in their stop lists.
                rule15.mIsBoss = true;
                rule15.mMaxCnt = cnt;
              
                rule15.mPreClearRuleList.Add(rule13);
                // rule15 lists rule13 in its pre-clear list and waits 5 seconds. rule16 lists the
                // same predecessor but waits 13 seconds.
                rule15.mWaitTime = 5;
                mEnemyReadyRuleList.Add(rule15);

                EnemyReadyRule rule16 = new EnemyReadyRule();
                rule16.mEnemy = new EnemyL4(2, 100 * enemyHpBuff, 1);
                // Up to 20 EnemyL4 at fixed 1.2-second intervals. Their health factor of 100 ×
                // enemyHpBuff is about 3980 at wave 10.
                rule16.mMaxCnt = 20;
                rule16.mPreClearRuleToStopList.Add(rule15);
                rule16.mIntervalTime = 1.2f;
                rule16.mWaitTime = 13;
                rule16.mPreClearRuleList.Add(rule13);
                mEnemyReadyRuleList.Add(rule16);

                EnemyReadyRule rule17 = new EnemyReadyRule();
                // rule17 lists rule16 in its pre-clear list, has no delay, and shares rule16's
                // count, interval and stop entry.
                rule17.mEnemy = new EnemyL1(2, 100 * enemyHpBuff, 1);
                rule17.mMaxCnt = 20;
                rule17.mPreClearRuleToStopList.Add(rule15);
                rule17.mIntervalTime = 1.2f;
                rule17.mPreClearRuleList.Add(rule16);
                mEnemyReadyRuleList.Add(rule17);

                EnemyReadyRule rule18 = new EnemyReadyRule();
                // A single G1 with health factor 160 that lists rule17 in its pre-clear list, as
                // rule19 does.
                rule18.mEnemy = new EnemyG1(160 * enemyHpBuff);
                rule18.mMaxCnt = 1;
                rule18.mIntervalTime = 0;
                rule18.mWaitTime = 0;
                rule18.mPreClearRuleList.Add(rule17);
                mEnemyReadyRuleList.Add(rule18);

                EnemyReadyRule rule19 = new EnemyReadyRule();
                // rule19 allows up to 150 spawns at 1.2-second intervals. Its third argument is a
                // fixed 1.1, and rule15 is in its stop list.
                rule19.mEnemy = new EnemyL5(2, 100 * enemyHpBuff, 1.1f);
                rule19.mMaxCnt = 150;
                rule19.mPreClearRuleToStopList.Add(rule15);
                rule19.mIntervalTime = 1.2f;
                rule19.mPreClearRuleList.Add(rule17);
                mEnemyReadyRuleList.Add(rule19);
                #endregion
            }
		}
	}
	#endregion
}
