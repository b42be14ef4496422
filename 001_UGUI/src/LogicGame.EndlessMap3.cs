/*
 * Rebuilds mEnemyReadyRuleList, the set of enemy spawn rules for the current endless wave read
 * from LogicEndless.instance, and sets pCharacterHurtParam from the same wave number. The wave
 * sets a health multiplier (wave squared) and a speed multiplier that scale most enemies' health,
 * speed argument and spawn interval, while a copy capped at 40 sets most spawn counts. Waves
 * ending in 5 get one fixed layout ending in a single boss, other waves not divisible by ten get
 * small, medium and paired large enemies, and multiples of ten get a longer layout ending in one
 * of two bosses. Each rule names only rules built before it in mPreClearRuleList and
 * mPreClearRuleToStopList, and the pRandomEnemy codes plus fresh Random.Range rolls pick which
 * enemy classes appear.
 */
using UnityEngine;

public partial class LogicGame : ISysMsgDlg
{
	/// <summary>
	/// Clears the list before adding anything, so rules from an earlier wave never remain, and a
	/// wave number of zero or below leaves the list empty while pCharacterHurtParam is still set.
	/// </summary>
	public void AddEnemyReadyForEndless_3 ()
	{
		mEnemyReadyRuleList.Clear ();

		// The capped copy feeds spawn counts such as 8+curMonsterWave/2; health, speed and damage
		// below read the uncapped wave. For wave 57, counts use 40 (8+20 = 28 small enemies) while
		// enemyHpBuff is 57² = 3249.
		int curMonsterWave = LogicEndless.instance.pCurMonsterWave;
		if(curMonsterWave > 40) curMonsterWave = 40;

		//敌人时间缩放系数
		float enemyTimeBuff = 1.0f;

		//主角的伤害
		pCharacterHurtParam = 35 + LogicEndless.instance.pCurMonsterWave * 0.5f;
		//敌人Hp系数 = (wave^2)*系数
		float enemyHpBuff = Mathf.Pow(LogicEndless.instance.pCurMonsterWave,2f);

		//每10波加速
		int buffScaleCount = (LogicEndless.instance.pCurMonsterWave-1) / 10;
		// For wave 25, pCharacterHurtParam is 47.5, enemyHpBuff is 625, buffScaleCount is 24/10 =
		// 2, and enemyTimeBuff is 1.2 + 0.25 - 0.12 = 1.33. At wave 10 it is 1.3 and at wave 11 it
		// drops to 1.25: it climbs 0.01 per wave and steps back 0.06 when a new decade starts at
		// 11, 21, 31. The low point of each decade rises by 0.04, so it stays at least 1.21 for
		// positive waves and the divisions by it below never divide by zero.
		enemyTimeBuff = 1.2f + LogicEndless.instance.pCurMonsterWave * 0.01f - buffScaleCount * 0.06f;

		// Scratch spawn count shared by several rules below; each use reads whatever the last
		// assignment left, starting from 0.
		int playCount = 0;

		// Splits on the last digit: waves 5, 15, 25 take the boss layout, multiples of ten take
		// the last branch, and every other positive wave takes the middle branch.
		if(LogicEndless.instance.pCurMonsterWave > 0)
		{
			//Boss波
			if(LogicEndless.instance.pCurMonsterWave % 10 == 5)
			{
				//=======Boss波==========

				//0小怪出生
				EnemyReadyRule readyRule_0 = new EnemyReadyRule();

				// pRandomEnemy_1_Code picks the small-enemy class; only codes 1 to 4 assign mEnemy
				// here, and the middle and last branches read the same code for their small-enemy
				// rules.
				if(LogicEndless.instance.pRandomEnemy_1_Code == 1)
				{
					readyRule_0.mEnemy = new EnemyL1(3,27*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 2)
				{
					// In the boss wave the code 2 class gets 21 × enemyHpBuff while the other
					// three classes get 27 × enemyHpBuff.
					readyRule_0.mEnemy = new EnemyL2(3,21*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 3)
				{
					readyRule_0.mEnemy = new EnemyL4(3,27*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 4)
				{
					readyRule_0.mEnemy = new EnemyL5(3,27*enemyHpBuff,1*enemyTimeBuff);
				}


				// Dividing by enemyTimeBuff shortens the interval as waves rise: at wave 5
				// enemyTimeBuff is 1.25, so 0.5 becomes 0.4.
				readyRule_0.mIntervalTime = 0.5f / enemyTimeBuff;
				readyRule_0.mMaxCnt = 60;
				readyRule_0.mWaitTime = 0;
				mEnemyReadyRuleList.Add(readyRule_0);


				//1红色尖刺弹
				EnemyReadyRule readyRule_1 = new EnemyReadyRule();
				// Rules 1 and 2 name earlier rules only in mPreClearRuleToStopList and leave
				// mPreClearRuleList empty, unlike rule 3 and the insect rows, which name rules 0
				// and 1 in mPreClearRuleList. At wave 5 this interval is 1.2/1.25 = 0.96.
				readyRule_1.mEnemy = new EnemyM6(3,-1,3,0,130*enemyHpBuff,1.3f,1*enemyTimeBuff,1,false);
				readyRule_1.mMaxCnt =  60;
				readyRule_1.mPreClearRuleToStopList.Add(readyRule_0);
				readyRule_1.mIntervalTime = 1.2f / enemyTimeBuff;
				mEnemyReadyRuleList.Add(readyRule_1);

				//2绿色小花骨朵
				EnemyReadyRule readyRule_2 = new EnemyReadyRule();
				// Fifty buds at 75 × enemyHpBuff, with a wait of 2 that sets this rule apart from
				// rules 0 and 1, which keep a wait of 0 or their default.
				readyRule_2.mEnemy = new EnemyG3(75*enemyHpBuff);
				readyRule_2.mMaxCnt = 50;
				readyRule_2.mPreClearRuleToStopList.Add(readyRule_0);
				readyRule_2.mPreClearRuleToStopList.Add(readyRule_1);
				readyRule_2.mWaitTime = 2.0f;

				readyRule_2.mIntervalTime = 2.5f / enemyTimeBuff;
				mEnemyReadyRuleList.Add(readyRule_2);

				//3绿色大花骨朵
				EnemyReadyRule readyRule_3 = new EnemyReadyRule();
				// At wave 15 (enemyHpBuff 225) this single big bud gets 90 × 225 = 20250 health.
				readyRule_3.mEnemy = new EnemyG1(90*enemyHpBuff);
				readyRule_3.mMaxCnt =  1;
				readyRule_3.mIntervalTime = 0;
				readyRule_3.mPreClearRuleList.Add(readyRule_0);
				readyRule_3.mPreClearRuleList.Add(readyRule_1);
				
				mEnemyReadyRuleList.Add(readyRule_3);

				// Each array has ten slots; the first row fills all ten, the second row eight and
				// the third row six.
				EnemyReadyRule[] regRuleArr_1 = new EnemyReadyRule[10];
				EnemyReadyRule[] regRuleArr_2 = new EnemyReadyRule[10];
				EnemyReadyRule[] regRuleArr_3 = new EnemyReadyRule[10];

				int dir = 0;
				int curIndex = 0;
				int curIndex2 = 0;
				int curIndex3 = 0;

				//随机生成2行飞虫
				for(int i=0;i<10;i++)
				{
					curIndex = i;
					regRuleArr_1[i] = new EnemyReadyRule();
					// Random.Range with int arguments excludes the upper bound, so dir is 1 to 4,
					// one value per flight pattern in the constructor comment.
					dir = Random.Range(1,5);
					regRuleArr_1[i].mEnemy = new EnemyL7(3,			//追踪绿色毒虫
					                                    dir,	//1向左飞2向右飞3慢慢左转飞4慢慢右转飞
					                                    13*enemyHpBuff,
					                                    0.9f*enemyTimeBuff
					                                    );
					// mWaitTime = i staggers the ten first-row rules by 0, 1, ... 9, and each
					// spawns three insects 0.15 apart, thirty insects in all.
					regRuleArr_1[i].mIntervalTime = 0.15f;
					regRuleArr_1[i].mMaxCnt = 3;
					regRuleArr_1[i].mWaitTime = i;
					// Every first-row rule names rules 0 and 1 rather than each other, so the ten
					// rules share a start condition and differ only in their wait offsets and
					// random dir.
					regRuleArr_1[i].mPreClearRuleList.Add(readyRule_0);
					regRuleArr_1[i].mPreClearRuleList.Add(readyRule_1);
					mEnemyReadyRuleList.Add(regRuleArr_1[i]);
				}
				
				for(int i=0;i<8;i++)
				{
					curIndex2 = i;
					regRuleArr_2[i] = new EnemyReadyRule();
					dir = Random.Range(1,5);
					// Second-row insects have 15 instead of 13 × enemyHpBuff and speed factor 1
					// instead of 0.9, five per rule across eight rules, forty in all.
					regRuleArr_2[i].mEnemy = new EnemyL7(3,			//追踪绿色毒虫
					                                    dir,	//1向左飞2向右飞3慢慢左转飞4慢慢右转飞
					                                    15*enemyHpBuff,
					                                    1*enemyTimeBuff
					                                    );
					regRuleArr_2[i].mIntervalTime = 0.15f;
					regRuleArr_2[i].mMaxCnt = 5;
					regRuleArr_2[i].mWaitTime = i;
					// After the first loop curIndex is 9, so every second-row rule waits on the last
					// first-row rule only.
					regRuleArr_2[i].mPreClearRuleList.Add(regRuleArr_1[curIndex]);
					
					mEnemyReadyRuleList.Add(regRuleArr_2[i]);
				}
				
				// Six third-row rules of seven insects each, 17 × enemyHpBuff and speed factor
				// 1.1; their waits of i*1.2 run 0, 1.2, ... 6.0.
				for(int i=0;i<6;i++)
				{
					curIndex3 = i;
					regRuleArr_3[i] = new EnemyReadyRule();
					dir = Random.Range(1,5);
					regRuleArr_3[i].mEnemy = new EnemyL7(3,			//追踪绿色毒虫
					                                     dir,	//1向左飞2向右飞3慢慢左转飞4慢慢右转飞
					                                     17*enemyHpBuff,
					                                     1.1f*enemyTimeBuff
					                                     );
					regRuleArr_3[i].mIntervalTime = 0.15f;
					regRuleArr_3[i].mMaxCnt = 7;
					regRuleArr_3[i].mWaitTime = i*1.2f;
					// After the second loop curIndex2 is 7, so every third-row rule waits on the last
					// second-row rule.
					regRuleArr_3[i].mPreClearRuleList.Add(regRuleArr_2[curIndex2]);
					
					mEnemyReadyRuleList.Add(regRuleArr_3[i]);
				}


				//10小怪刀轮出生
				EnemyReadyRule readyRule_10 = new EnemyReadyRule();
				// The two blade wheels differ only in their second and third constructor arguments
				// (-1, 1 against 7, 4); both carry 850 × enemyHpBuff health and speed
				// 1/enemyTimeBuff.
				readyRule_10.mEnemy = new EnemyL8(3,-1,1,0,850 *enemyHpBuff,1,1,1.0f/ enemyTimeBuff,false);
				readyRule_10.mIntervalTime = 0.0f;
				readyRule_10.mMaxCnt = 1;
				// After the third loop curIndex3 is 5, so both blade wheels wait on the last
				// third-row rule only.
				readyRule_10.mPreClearRuleList.Add(regRuleArr_3[curIndex3]);
				mEnemyReadyRuleList.Add(readyRule_10);
				
				EnemyReadyRule readyRule_11 = new EnemyReadyRule();
				readyRule_11.mEnemy = new EnemyL8(3,7,4,0,850 *enemyHpBuff,1,1,1.0f/ enemyTimeBuff,false);
				readyRule_11.mIntervalTime = 0.0f;
				readyRule_11.mMaxCnt = 1;
				readyRule_11.mPreClearRuleList.Add(regRuleArr_3[curIndex3]);
				mEnemyReadyRuleList.Add(readyRule_11);

				//12小怪螳螂出生
				EnemyReadyRule readyRule_12 = new EnemyReadyRule();
				EnemyReadyRule readyRule_13 = new EnemyReadyRule();
				// The two mantis rules mirror each other, -1 with -90 and 7 with 90, and both list
				// both blade-wheel rules, so each depends on rules 10 and 11 together.
				readyRule_12.mEnemy = new EnemyM11(3,-1,2,-90,1150 *enemyHpBuff,1,1.2f,1,false);	//草原螳螂
				readyRule_13.mEnemy = new EnemyM11(3,7,2,90,1150 *enemyHpBuff,1,1.2f,1,false);	//草原螳螂
				readyRule_12.mIntervalTime = 1f;
				readyRule_12.mMaxCnt = 1;
				readyRule_12.mPreClearRuleList.Add(readyRule_10);
				readyRule_12.mPreClearRuleList.Add(readyRule_11);
				mEnemyReadyRuleList.Add(readyRule_12);
				
				readyRule_13.mIntervalTime = 1f;
				readyRule_13.mMaxCnt = 1;
				readyRule_13.mPreClearRuleList.Add(readyRule_10);
				readyRule_13.mPreClearRuleList.Add(readyRule_11);
				mEnemyReadyRuleList.Add(readyRule_13);

				//4黄色大花骨朵
				EnemyReadyRule readyRule_4 = new EnemyReadyRule();
				// Rule 4 is built after rules 12 and 13 although its number is lower; the numbers
				// in these names do not follow list order.
				readyRule_4.mEnemy = new EnemyG1(180*enemyHpBuff);
				readyRule_4.mMaxCnt =  1;
				readyRule_4.mIntervalTime = 0;	
				readyRule_4.mWaitTime = 2f;
				readyRule_4.mPreClearRuleList.Add(readyRule_12);
				readyRule_4.mPreClearRuleList.Add(readyRule_13);
				mEnemyReadyRuleList.Add(readyRule_4);

				//5.boss出生
				EnemyReadyRule readyRule_5 = new EnemyReadyRule();
				// Boss health ignores enemyHpBuff and grows once per decade: 300000 ×
				// (buffScaleCount+1)^1.7 is 300000 at wave 5 and about 975,000 at wave 15, where
				// 2^1.7 ≈ 3.249.
				readyRule_5.mEnemy = new EnemyLittleBoss(3,0,0,0,300000*Mathf.Pow(buffScaleCount+1,1.7f),1.5f,1.3f,1.0f/enemyTimeBuff,true);
				playCount = 1;
				// In this branch only the boss rule sets mIsBoss; the last branch sets it on its
				// own boss rule and the middle branch on none.
				readyRule_5.mIsBoss = true;
				readyRule_5.mMaxCnt = playCount;
				readyRule_5.mPreClearRuleList.Add(readyRule_12);
				readyRule_5.mPreClearRuleList.Add(readyRule_13);
				readyRule_5.mWaitTime = 2.0f;
				mEnemyReadyRuleList.Add(readyRule_5);

				//6.黄色毒液出生
				EnemyReadyRule readyRule_6 = new EnemyReadyRule();
				// Rule 6 names the boss rule in mPreClearRuleToStopList and both mantis rules in
				// mPreClearRuleList, waits 7, and at wave 5 spawns every 3/1.25 = 2.4.
				readyRule_6.mEnemy = new EnemyM6(3,-1,1,0,650*enemyHpBuff,1,1.1f,1,false);	//掉落人物
				readyRule_6.mMaxCnt = 100;
				readyRule_6.mPreClearRuleToStopList.Add(readyRule_5);
				readyRule_6.mIntervalTime = 3f / enemyTimeBuff;
				readyRule_6.mWaitTime = 7f;
				readyRule_6.mPreClearRuleList.Add(readyRule_12);
				readyRule_6.mPreClearRuleList.Add(readyRule_13);
				mEnemyReadyRuleList.Add(readyRule_6);
			}
			else if(LogicEndless.instance.pCurMonsterWave % 10 != 0)
			{
				//=======小怪==========

				//0小怪出生
				EnemyReadyRule readyRule_0 = new EnemyReadyRule();
				
				// Same class choice as the boss branch, but every class gets 55 × enemyHpBuff; at
				// wave 7 (enemyHpBuff 49) that is 2695.
				if(LogicEndless.instance.pRandomEnemy_1_Code == 1)
				{
					readyRule_0.mEnemy = new EnemyL1(3,55*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 2)
				{
					readyRule_0.mEnemy = new EnemyL2(3,55*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 3)
				{
					readyRule_0.mEnemy = new EnemyL4(3,55*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 4)
				{
					readyRule_0.mEnemy = new EnemyL5(3,55*enemyHpBuff,1*enemyTimeBuff);
				}

				readyRule_0.mIntervalTime = 0.9f / enemyTimeBuff;
				// Integer division: at wave 7 curMonsterWave/2 is 3, giving 11 small enemies; from
				// wave 40 upward the cap holds this at 28.
				readyRule_0.mMaxCnt = 8+curMonsterWave/2;
				mEnemyReadyRuleList.Add(readyRule_0);

				//42黄色松果炸弹(大花骨朵)
				EnemyReadyRule readyRule_1 = new EnemyReadyRule();
				EnemyReadyRule readyRule_2 = new EnemyReadyRule();
				// Codes 1 and 2 pair two pinenut rules (first arguments 0 and 1) with 3 +
				// curMonsterWave/15 each, 3 at wave 7 and 5 at wave 40; codes 3 and 4 use two M9
				// rules with 6 + curMonsterWave/4 each, 7 at wave 7.
				if(LogicEndless.instance.pRandomEnemy_1_Code == 1 || LogicEndless.instance.pRandomEnemy_1_Code == 2)
				{
					readyRule_1.mEnemy = new EnemyPinenut(0,20 * enemyHpBuff,1,1*enemyTimeBuff);
					readyRule_2.mEnemy = new EnemyPinenut(1,20 * enemyHpBuff,1,1*enemyTimeBuff);
					playCount = 3 + curMonsterWave / 15;

					readyRule_1.mIntervalTime = 0.5f;
					readyRule_2.mIntervalTime = 0.5f;
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 3 || LogicEndless.instance.pRandomEnemy_1_Code == 4)
				{
					readyRule_1.mEnemy = new EnemyM9(3,-1,3,0,230*enemyHpBuff,1,1*enemyTimeBuff,1.0f*1/enemyTimeBuff,false);
					readyRule_1.mIntervalTime = 2.8f ;

					readyRule_2.mEnemy = new EnemyM9(3,-1,3,0,230*enemyHpBuff,1,1*enemyTimeBuff,1.0f*1/enemyTimeBuff,false);
					readyRule_2.mIntervalTime = 2.8f;
					// Rule 2 starts 1.4 later with the same 2.8 interval, half an interval behind
					// rule 1. These M9 intervals are not divided by enemyTimeBuff.
					readyRule_2.mWaitTime = 1.4f;
					playCount = 6 + curMonsterWave / 4;
				}

				// If pRandomEnemy_1_Code is outside 1 to 4, neither branch above runs and
				// playCount keeps its starting 0.
				readyRule_1.mMaxCnt =  playCount;
				readyRule_1.mPreClearRuleList.Add(readyRule_0);
				mEnemyReadyRuleList.Add(readyRule_1);

				readyRule_2.mMaxCnt =  playCount;
				readyRule_2.mPreClearRuleList.Add(readyRule_0);;
				mEnemyReadyRuleList.Add(readyRule_2);

				//3绿色大花骨朵
				EnemyReadyRule readyRule_3 = new EnemyReadyRule();
				// Rule 3 lists only rule 0, the same prerequisite as rules 1 and 2, and has 100 ×
				// enemyHpBuff health.
				readyRule_3.mEnemy = new EnemyG1(100*enemyHpBuff);
				readyRule_3.mMaxCnt =  1;
				readyRule_3.mIntervalTime = 0;

				readyRule_3.mPreClearRuleList.Add(readyRule_0);;
				mEnemyReadyRuleList.Add(readyRule_3);

				//4黑色小蝙蝠
				EnemyReadyRule readyRule_4 = new EnemyReadyRule();

				// pRandomEnemy_2_Code picks the medium enemy's class from nine codes; all share
				// 1100 × enemyHpBuff health and speed 1/enemyTimeBuff, and differ in class and a
				// sixth argument between 1 and 1.5.
				if(LogicEndless.instance.pRandomEnemy_2_Code == 1)
				{
					readyRule_4.mEnemy = new EnemyM1(3,3,-1,0,1100*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,false);	//天空出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 2)
				{
					readyRule_4.mEnemy = new EnemyM4(3,3,-1,0,1100*enemyHpBuff,1.3f,1,1.0f/enemyTimeBuff,false);	//地下出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 3)
				{
					readyRule_4.mEnemy = new EnemyM7(3,3,-1,0,1100*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,false);	//绿地刺出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 4)
				{
					readyRule_4.mEnemy = new EnemyM8(3,3,-1,0,1100*enemyHpBuff,1.5f,1,1.0f/enemyTimeBuff,false);	//红地刺出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 5)
				{
					readyRule_4.mEnemy = new EnemyM5(3,3,-1,0,1100*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,false);	//黑蝙蝠出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 6)
				{
					readyRule_4.mEnemy = new EnemyM3(3,3,-1,0,1100*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,false);	//黑地刺出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 7)
				{
					// dirSide is rolled but not read. The side is chosen by a separate roll
					// below.
					int dirSide = Random.Range(1,3);

					// Random.Range(1,3) yields 1 or 2: 1 uses the (-1, -10) arguments and 2 the
					// mirrored (7, 10) ones.
					if(Random.Range(1,3) == 1)
					{
						readyRule_4.mEnemy = new EnemyM2(3,-1,1,-10,1100 *enemyHpBuff,1.2f,1,1.0f/ enemyTimeBuff,false);	//红地刺出生
					}
					else
					{
						readyRule_4.mEnemy = new EnemyM2(3,7,1,10,1100  *enemyHpBuff,1.2f,1,1.0f/ enemyTimeBuff,false);		//绿地刺出生
					}
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 8)
				{
					readyRule_4.mEnemy = new EnemyM15(3,3,-1,0,1100*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,false);	//红绿毒云从头顶出
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 9)
				{
					readyRule_4.mEnemy = new EnemyM16(3,3,-1,0,1100*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,false);	//绿毒红追踪毒从头顶出
				}


				// Reset to 1 so a single medium enemy is scheduled, whichever code branch ran.
				playCount = 1;
				readyRule_4.mMaxCnt = playCount;
				readyRule_4.mIntervalTime = 0;
				// Listing both rule 1 and rule 2 makes this medium enemy depend on both halves of
				// the pair.
				readyRule_4.mPreClearRuleList.Add(readyRule_1);
				readyRule_4.mPreClearRuleList.Add(readyRule_2);
				mEnemyReadyRuleList.Add(readyRule_4);

				//5小怪出生2
				EnemyReadyRule readyRule_5 = new EnemyReadyRule();
				// Rule 5 repeats the rule 0 class choice with lower health (35 against 55 ×
				// enemyHpBuff), a larger count of 12 + curMonsterWave/2 and a shorter
				// 0.8/enemyTimeBuff interval.
				if(LogicEndless.instance.pRandomEnemy_1_Code == 1)
				{
					readyRule_5.mEnemy = new EnemyL1(3,35*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 2)
				{
					readyRule_5.mEnemy = new EnemyL2(3,35*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 3)
				{
					readyRule_5.mEnemy = new EnemyL4(3,35*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 4)
				{
					readyRule_5.mEnemy = new EnemyL5(3,35*enemyHpBuff,1*enemyTimeBuff);
				}
				readyRule_5.mIntervalTime = 0.8f / enemyTimeBuff;
				readyRule_5.mMaxCnt = 12+curMonsterWave/2;
				readyRule_5.mPreClearRuleList.Add(readyRule_4);
				mEnemyReadyRuleList.Add(readyRule_5);

				//6第三个中怪
				EnemyReadyRule readyRule_6 = new EnemyReadyRule();
				// Random.Range(1,4) gives 1, 2 or 3, each with its own count and interval: at wave
				// 7 (enemyTimeBuff 1.27), type 1 gives 30 + 3 = 33 enemies every 2.3/1.27 ≈ 1.81.
				int zhongguaiType_2 = Random.Range(1,4);
				if(zhongguaiType_2 == 1)
				{
					readyRule_6.mEnemy = new EnemyM6(3,-1,3,0,320*enemyHpBuff,1.3f,1*enemyTimeBuff,1,false);	//掉落人物
					readyRule_6.mMaxCnt =  30+curMonsterWave/2;
					readyRule_6.mIntervalTime = 2.3f / enemyTimeBuff;
				}
				else if(zhongguaiType_2 == 2)
				{
					readyRule_6.mEnemy = new EnemyM13(3,210 *enemyHpBuff,1,2);			//草浆
					readyRule_6.mMaxCnt =  35+curMonsterWave/2;
					readyRule_6.mIntervalTime = 2.5f / enemyTimeBuff;
				}
				else if(zhongguaiType_2 == 3)
				{
					readyRule_6.mEnemy = new EnemyM14(3,370*enemyHpBuff,1.2f,1);			//妖精
					readyRule_6.mMaxCnt =  25+curMonsterWave/2;
					readyRule_6.mIntervalTime = 2.9f / enemyTimeBuff;
				}
				// Rule 6 lists rule 4 as its prerequisite, like rule 5, and also names rule 5 in
				// mPreClearRuleToStopList.
				readyRule_6.mPreClearRuleToStopList.Add(readyRule_5);
				readyRule_6.mPreClearRuleList.Add(readyRule_4);
				mEnemyReadyRuleList.Add(readyRule_6);

				//8-先反方向射
				EnemyReadyRule readyRule_8 = null;
				EnemyReadyRule readyRule_9 = null;
				EnemyReadyRule readyRule_10 = null;

				// Type 1 builds three stages of four EnemyL6 rules (second argument i = 1 to 4),
				// type 2 a three-rule EnemyL5 chain, and type 3 a three-rule M9 chain whose counts
				// grow with the wave.
				int zhongguaiType = Random.Range(1,4);
				if(zhongguaiType == 1)
				{
					for(int i=1;i<5;i++ )
					{
						readyRule_8 = new EnemyReadyRule();
						// Every first-stage rule lists rules 5 and 6, so the four rules share
						// prerequisites and differ only in i.
						readyRule_8.mEnemy = new EnemyL6(3,i,130*enemyHpBuff,1);
						readyRule_8.mMaxCnt = 3;
						readyRule_8.mIntervalTime = 1.6f / enemyTimeBuff;
						readyRule_8.mPreClearRuleList.Add(readyRule_5);
						readyRule_8.mPreClearRuleList.Add(readyRule_6);
						readyRule_8.mWaitTime = 0;
						mEnemyReadyRuleList.Add(readyRule_8);
					}
					
					for(int i=1;i<5;i++ )
					{
						readyRule_9 = new EnemyReadyRule();
						readyRule_9.mEnemy = new EnemyL6(3,i,130*enemyHpBuff,1);
						readyRule_9.mMaxCnt = 3;
						readyRule_9.mIntervalTime = 1.6f / enemyTimeBuff;
						// readyRule_8 now refers to the last rule made by the previous loop (i =
						// 4), so all four rules here wait on that single rule.
						readyRule_9.mPreClearRuleList.Add(readyRule_8);
						readyRule_9.mWaitTime = 1;
						mEnemyReadyRuleList.Add(readyRule_9);
					}

					for(int i=1;i<5;i++ )
					{
						readyRule_10 = new EnemyReadyRule();
						readyRule_10.mEnemy = new EnemyL6(3,i,130*enemyHpBuff,1);
						// The third stage spawns four per rule instead of three, so 16 L6 enemies
						// against 12 in each earlier stage.
						readyRule_10.mMaxCnt = 4;
						readyRule_10.mIntervalTime = 1.6f / enemyTimeBuff;
						// readyRule_10 waits on the last readyRule_9 from the loop above, for the
						// same reason.
						readyRule_10.mPreClearRuleList.Add(readyRule_9);
						readyRule_10.mWaitTime = 1;
						mEnemyReadyRuleList.Add(readyRule_10);
					}
				}
				else if(zhongguaiType == 2)
				{
					readyRule_8 = new EnemyReadyRule();
					readyRule_8.mEnemy = new EnemyL5(3,110*enemyHpBuff,1*enemyTimeBuff);
					readyRule_8.mMaxCnt = 7;
					// Type 2 intervals shrink 0.6, 0.5, 0.4 along the chain and are not divided by
					// enemyTimeBuff, so only the speed factor follows the wave here.
					readyRule_8.mIntervalTime = 0.6f;
					readyRule_8.mPreClearRuleList.Add(readyRule_5);
					readyRule_8.mPreClearRuleList.Add(readyRule_6);
					readyRule_8.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_8);

					readyRule_9 = new EnemyReadyRule();
					readyRule_9.mEnemy = new EnemyL5(3,110*enemyHpBuff,1*enemyTimeBuff);
					readyRule_9.mMaxCnt = 7;
					readyRule_9.mIntervalTime = 0.5f;
					readyRule_9.mPreClearRuleList.Add(readyRule_8);
					readyRule_9.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_9);

					readyRule_10 = new EnemyReadyRule();
					readyRule_10.mEnemy = new EnemyL5(3,130*enemyHpBuff,1*enemyTimeBuff);
					readyRule_10.mMaxCnt = 7;
					readyRule_10.mIntervalTime = 0.4f;
					readyRule_10.mPreClearRuleList.Add(readyRule_9);
					readyRule_10.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_10);
				}
				else if(zhongguaiType == 3)
				{
					readyRule_8 = new EnemyReadyRule();
					readyRule_8.mEnemy = new EnemyM9(3,-1,3,0,280*enemyHpBuff,1,1*enemyTimeBuff,1.0f*1/enemyTimeBuff,false);
					// At wave 7 the M9 chain spawns 5, 5 and 7 (4 + 7/4 = 5, 6 + 1 = 7); at the
					// capped wave 40 it spawns 14, 14 and 16.
					readyRule_8.mMaxCnt = 4+curMonsterWave/4;
					readyRule_8.mIntervalTime = 1f ;
					readyRule_8.mPreClearRuleList.Add(readyRule_5);
					readyRule_8.mPreClearRuleList.Add(readyRule_6);
					readyRule_8.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_8);

					readyRule_9 = new EnemyReadyRule();
					readyRule_9.mEnemy = new EnemyM9(3,-1,3,0,330*enemyHpBuff,1,1*enemyTimeBuff,1.0f*1/enemyTimeBuff,false);
					readyRule_9.mMaxCnt = 4+curMonsterWave/4;
					readyRule_9.mIntervalTime = 1f;
					readyRule_9.mPreClearRuleList.Add(readyRule_8);
					readyRule_9.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_9);

					readyRule_10 = new EnemyReadyRule();
					readyRule_10.mEnemy = new EnemyM9(3,-1,3,0,350*enemyHpBuff,1,1*enemyTimeBuff,1.0f*1/enemyTimeBuff,false);
					readyRule_10.mMaxCnt = 6+curMonsterWave/4;
					readyRule_10.mIntervalTime = 1f;
					readyRule_10.mPreClearRuleList.Add(readyRule_9);
					readyRule_10.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_10);
				}

				//11虫子佬
				EnemyReadyRule readyRule_11 = new EnemyReadyRule();
				// The three M12 rules differ in their first three constructor arguments; the third
				// has 1900 × enemyHpBuff health against 1000 for the other two, and a last numeric
				// argument of 0.8.
				readyRule_11.mEnemy = new EnemyM12(1,-1,1,0,1000*enemyHpBuff,1,1,1,false);
				readyRule_11.mMaxCnt = 1;
				readyRule_11.mIntervalTime = 0;
				// Both the type-2 and type-3 branches also assign readyRule_10, so the bug bosses
				// always wait on the final rule of whichever chain was rolled.
				readyRule_11.mPreClearRuleList.Add(readyRule_10);
				mEnemyReadyRuleList.Add(readyRule_11);
				
				EnemyReadyRule readyRule_12 = new EnemyReadyRule();
				readyRule_12.mEnemy = new EnemyM12(2,7,4,0,1000*enemyHpBuff,1,1,1f,false);
				readyRule_12.mMaxCnt = 1;
				readyRule_12.mIntervalTime = 0;
				readyRule_12.mPreClearRuleList.Add(readyRule_10);
				mEnemyReadyRuleList.Add(readyRule_12);

				EnemyReadyRule readyRule_13 = new EnemyReadyRule();
				readyRule_13.mEnemy = new EnemyM12(3,3,-1,0,1900*enemyHpBuff,1,1,0.8f,false);
				readyRule_13.mMaxCnt = 1;
				readyRule_13.mIntervalTime = 0;
				readyRule_13.mPreClearRuleList.Add(readyRule_10);
				mEnemyReadyRuleList.Add(readyRule_13);

				//412条子黑蝙蝠
				EnemyReadyRule readyRule_14 = new EnemyReadyRule();
				EnemyReadyRule readyRule_15 = new EnemyReadyRule();

				// The large pair reuses the pRandomEnemy_2_Code class chosen for rule 4, with 2700
				// × enemyHpBuff health and true as the last argument; each pair mirrors its second
				// argument around 3 and its fourth around 0, for example 0 with -12 and 6 with 12.
				if(LogicEndless.instance.pRandomEnemy_2_Code == 1)
				{
					readyRule_14.mEnemy = new EnemyM1(3,0,-1,-12,2700*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//天空出生
					readyRule_15.mEnemy = new EnemyM1(3,6,-1,12,2700*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//天空出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 2)
				{
					readyRule_14.mEnemy = new EnemyM4(3,1,-1,-8,2700*enemyHpBuff,1.3f,1,1.0f/enemyTimeBuff,true);	//地下出生
					readyRule_15.mEnemy = new EnemyM4(3,5,-1,8,2700*enemyHpBuff,1.3f,1,1.0f/enemyTimeBuff,true);	//地下出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 3)
				{
					readyRule_14.mEnemy = new EnemyM7(3,0,-1,-12,2700*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//绿地刺从左边出
					readyRule_15.mEnemy = new EnemyM7(3,6,-1,12,2700*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//绿地刺从右边出
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 4)
				{
					readyRule_14.mEnemy = new EnemyM8(3,0,-1,-12,2700*enemyHpBuff,1.5f,1,1.0f/enemyTimeBuff,true);	//红地刺从左边出
					readyRule_15.mEnemy = new EnemyM8(3,6,-1,12,2700*enemyHpBuff,1.5f,1,1.0f/enemyTimeBuff,true);	//红地刺从右边出
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 5)
				{
					readyRule_14.mEnemy = new EnemyM5(3,0,-1,-12,2700*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//黑蝙蝠出生
					readyRule_15.mEnemy = new EnemyM5(3,6,-1,12,2700*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//黑蝙蝠出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 6)
				{
					readyRule_14.mEnemy = new EnemyM3(3,1,-1,-8,2700*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//黑地刺出生
					readyRule_15.mEnemy = new EnemyM3(3,5,-1,8,2700*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//黑地刺出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 7)
				{
					// Code 7 here passes a fixed 0.8 instead of 1/enemyTimeBuff and builds both
					// sides rather than rolling one.
					readyRule_14.mEnemy = new EnemyM2(3,-1,1,-10,2700*enemyHpBuff,1.2f,1,0.8f,true);	//红地刺出生
					readyRule_15.mEnemy = new EnemyM2(3,7,1,10,2700*enemyHpBuff,1.2f,1,0.8f,true);		//绿地刺出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 8)
				{
					readyRule_14.mEnemy = new EnemyM15(3,2,-1,-10,2700*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,true);	//红绿毒云从头顶出
					readyRule_15.mEnemy = new EnemyM15(3,4,-1,10,2700*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,true);	//红绿毒云从头顶出
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 9)
				{
					readyRule_14.mEnemy = new EnemyM16(3,2,-1,-10,2700*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,true);	//绿毒红追踪毒从头顶出
					readyRule_15.mEnemy = new EnemyM16(3,4,-1,10,2700*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,true);	//绿毒红追踪毒从头顶出
				}


				// Both rules of the pair list all three M12 rules and wait 1, so the pair depends
				// on the whole trio.
				playCount = 1;
				readyRule_14.mMaxCnt = playCount;
				readyRule_14.mIntervalTime = 0;
				readyRule_14.mPreClearRuleList.Add(readyRule_11);
				readyRule_14.mPreClearRuleList.Add(readyRule_12);
				readyRule_14.mPreClearRuleList.Add(readyRule_13);
				readyRule_14.mWaitTime = 1;
				mEnemyReadyRuleList.Add(readyRule_14);
				
				readyRule_15.mMaxCnt = playCount;
				readyRule_15.mIntervalTime = 0;
				readyRule_15.mPreClearRuleList.Add(readyRule_11);
				readyRule_15.mPreClearRuleList.Add(readyRule_12);
				readyRule_15.mPreClearRuleList.Add(readyRule_13);
				readyRule_15.mWaitTime = 1;
				mEnemyReadyRuleList.Add(readyRule_15);
			}
			else
			{
				//20小怪出生3
				EnemyReadyRule readyRule_0 = new EnemyReadyRule();
				
				if(LogicEndless.instance.pRandomEnemy_1_Code == 1)
				{
					readyRule_0.mEnemy = new EnemyL1(3,55*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 2)
				{
					readyRule_0.mEnemy = new EnemyL2(3,55*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 3)
				{
					readyRule_0.mEnemy = new EnemyL4(3,55*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 4)
				{
					readyRule_0.mEnemy = new EnemyL5(3,55*enemyHpBuff,1*enemyTimeBuff);
				}

				readyRule_0.mIntervalTime = 0.9f / enemyTimeBuff;
				// At wave 10 this is 8 + 5 = 13 small enemies; at the capped wave 40 it is 28.
				readyRule_0.mMaxCnt = 8+curMonsterWave/2;
				mEnemyReadyRuleList.Add(readyRule_0);
				
				//21黄色松果炸弹(大花骨朵)
				EnemyReadyRule readyRule_1 = new EnemyReadyRule();
				EnemyReadyRule readyRule_2 = new EnemyReadyRule();
				if(LogicEndless.instance.pRandomEnemy_1_Code == 1 || LogicEndless.instance.pRandomEnemy_1_Code == 2)
				{
					readyRule_1.mEnemy = new EnemyPinenut(0,20*enemyHpBuff,1,1*enemyTimeBuff);
					readyRule_2.mEnemy = new EnemyPinenut(1,20*enemyHpBuff,1,1*enemyTimeBuff);
					// Same pinenut/M9 split as the middle branch: 3 + curMonsterWave/15 gives 3 at
					// wave 10 and 4 at wave 30.
					playCount = 3 + curMonsterWave / 15;

					readyRule_1.mIntervalTime = 0.5f;
					readyRule_2.mIntervalTime = 0.5f;
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 3 || LogicEndless.instance.pRandomEnemy_1_Code == 4)
				{
					readyRule_1.mEnemy = new EnemyM9(3,-1,3,0,230*enemyHpBuff,1,1*enemyTimeBuff,1.0f*1/enemyTimeBuff,false);
					readyRule_1.mIntervalTime = 2.8f ;
					
					readyRule_2.mEnemy = new EnemyM9(3,-1,3,0,230*enemyHpBuff,1,1*enemyTimeBuff,1.0f*1/enemyTimeBuff,false);
					readyRule_2.mIntervalTime = 2.8f;
					readyRule_2.mWaitTime = 1.4f;
					playCount = 6 + curMonsterWave / 4;
				}
				readyRule_1.mMaxCnt =  playCount;
				readyRule_1.mPreClearRuleList.Add(readyRule_0);
				mEnemyReadyRuleList.Add(readyRule_1);
				
				readyRule_2.mMaxCnt =  playCount;
				readyRule_2.mPreClearRuleList.Add(readyRule_0);;
				mEnemyReadyRuleList.Add(readyRule_2);
				
				//22绿色大花骨朵
				EnemyReadyRule readyRule_3 = new EnemyReadyRule();
				// At wave 10, where enemyHpBuff is 100, this big bud gets 12000 health, against
				// the 100 × enemyHpBuff factor in the middle branch.
				readyRule_3.mEnemy = new EnemyG1(120*enemyHpBuff);
				readyRule_3.mMaxCnt =  1;
				readyRule_3.mIntervalTime = 0;
				
				readyRule_3.mPreClearRuleList.Add(readyRule_0);;
				mEnemyReadyRuleList.Add(readyRule_3);
				
				//23黑色小蝙蝠
				EnemyReadyRule readyRule_4 = new EnemyReadyRule();

				// Same nine-way class table as the middle branch, but with 1200 × enemyHpBuff
				// health.
				if(LogicEndless.instance.pRandomEnemy_2_Code == 1)
				{
					readyRule_4.mEnemy = new EnemyM1(3,3,-1,0,1200*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,false);	//天空出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 2)
				{
					readyRule_4.mEnemy = new EnemyM4(3,3,-1,0,1200*enemyHpBuff,1.3f,1,1.0f/enemyTimeBuff,false);	//地下出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 3)
				{
					readyRule_4.mEnemy = new EnemyM7(3,3,-1,0,1200*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,false);	//绿地刺出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 4)
				{
					readyRule_4.mEnemy = new EnemyM8(3,3,-1,0,1200*enemyHpBuff,1.5f,1,1.0f/enemyTimeBuff,false);	//红地刺出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 5)
				{
					readyRule_4.mEnemy = new EnemyM5(3,3,-1,0,1200*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,false);	//黑蝙蝠出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 6)
				{
					readyRule_4.mEnemy = new EnemyM3(3,3,-1,0,1200*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,false);	//黑地刺出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 7)
				{
					int dirSide = Random.Range(1,3);

					// As in the middle branch, this roll of 1 or 2 alone chooses between the (-1,
					// -10) and (7, 10) M2 setups.
					if(Random.Range(1,3) == 1)
					{
						readyRule_4.mEnemy = new EnemyM2(3,-1,1,-10,1200 *enemyHpBuff,1.2f,1,1.0f/ enemyTimeBuff,false);	//红地刺出生
					}
					else
					{
						readyRule_4.mEnemy = new EnemyM2(3,7,1,10,1200  *enemyHpBuff,1.2f,1,1.0f/ enemyTimeBuff,false);		//绿地刺出生
					}
				 }
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 8)
				{
					readyRule_4.mEnemy = new EnemyM15(3,3,-1,0,1200*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,false);	//红绿毒云从头顶出
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 9)
				{
					readyRule_4.mEnemy = new EnemyM16(3,3,-1,0,1200*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,false);	//绿毒红追踪毒从头顶出
				}

				// Reset to 1 so exactly one medium enemy is scheduled.
				playCount = 1;
				readyRule_4.mMaxCnt = playCount;
				readyRule_4.mIntervalTime = 0;
				readyRule_4.mPreClearRuleList.Add(readyRule_1);
				readyRule_4.mPreClearRuleList.Add(readyRule_2);
				mEnemyReadyRuleList.Add(readyRule_4);
				
				//50小怪出生2
				EnemyReadyRule readyRule_5 = new EnemyReadyRule();
				if(LogicEndless.instance.pRandomEnemy_1_Code == 1)
				{
					readyRule_5.mEnemy = new EnemyL1(3,33*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 2)
				{
					readyRule_5.mEnemy = new EnemyL2(3,33*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 3)
				{
					readyRule_5.mEnemy = new EnemyL4(3,33*enemyHpBuff,1*enemyTimeBuff);
				}
				else if(LogicEndless.instance.pRandomEnemy_1_Code == 4)
				{
					readyRule_5.mEnemy = new EnemyL5(3,33*enemyHpBuff,1*enemyTimeBuff);
				}
				// Rule 5 here uses 33 × enemyHpBuff, 3300 at wave 10, against 35 in the middle
				// branch.
				readyRule_5.mIntervalTime = 0.8f / enemyTimeBuff;
				readyRule_5.mMaxCnt = 12+curMonsterWave/2;
				readyRule_5.mPreClearRuleList.Add(readyRule_4);
				mEnemyReadyRuleList.Add(readyRule_5);
				
				//51第三个中怪
				EnemyReadyRule readyRule_6 = new EnemyReadyRule();
				// Same three-way medium choice as the middle branch; at wave 10 (enemyTimeBuff
				// 1.3) type 3 spawns 25 + 5 = 30 every 2.9/1.3 ≈ 2.23.
				int zhongguaiType_2 = Random.Range(1,4);
				if(zhongguaiType_2 == 1)
				{
					readyRule_6.mEnemy = new EnemyM6(3,-1,3,0,320*enemyHpBuff,1.3f,1*enemyTimeBuff,1,false);	//掉落人物
					readyRule_6.mMaxCnt =  30+curMonsterWave/2;
					readyRule_6.mIntervalTime = 2.3f / enemyTimeBuff;
				}
				else if(zhongguaiType_2 == 2)
				{
					readyRule_6.mEnemy = new EnemyM13(3,210 *enemyHpBuff,1,2);			//草浆
					readyRule_6.mMaxCnt =  35+curMonsterWave/2;
					readyRule_6.mIntervalTime = 2.5f / enemyTimeBuff;
				}
				else if(zhongguaiType_2 == 3)
				{
					readyRule_6.mEnemy = new EnemyM14(3,370*enemyHpBuff,1.2f,1);			//妖精
					readyRule_6.mMaxCnt =  25+curMonsterWave/2;
					readyRule_6.mIntervalTime = 2.9f / enemyTimeBuff;
				}
				readyRule_6.mPreClearRuleToStopList.Add(readyRule_5);
				readyRule_6.mPreClearRuleList.Add(readyRule_4);
				mEnemyReadyRuleList.Add(readyRule_6);
				
				//52-先反方向射
				EnemyReadyRule readyRule_8 = null;
				EnemyReadyRule readyRule_9 = null;
				EnemyReadyRule readyRule_10 = null;

				int zhongguaiType = Random.Range(1,4);
				if(zhongguaiType == 1)
				{
					for(int i=1;i<5;i++ )
					{
						readyRule_8 = new EnemyReadyRule();
						readyRule_8.mEnemy = new EnemyL6(3,i,120*enemyHpBuff,1);
						readyRule_8.mMaxCnt = 3;
						readyRule_8.mIntervalTime = 1.6f / enemyTimeBuff;
						readyRule_8.mPreClearRuleList.Add(readyRule_5);
						readyRule_8.mPreClearRuleList.Add(readyRule_6);
						readyRule_8.mWaitTime = 0;
						mEnemyReadyRuleList.Add(readyRule_8);
					}
					
					for(int i=1;i<5;i++ )
					{
						readyRule_9 = new EnemyReadyRule();
						readyRule_9.mEnemy = new EnemyL6(3,i,120*enemyHpBuff,1);
						readyRule_9.mMaxCnt = 3;
						readyRule_9.mIntervalTime = 1.6f / enemyTimeBuff;
						readyRule_9.mPreClearRuleList.Add(readyRule_8);
						readyRule_9.mWaitTime = 1;
						mEnemyReadyRuleList.Add(readyRule_9);
					}
					
					for(int i=1;i<5;i++ )
					{
						readyRule_10 = new EnemyReadyRule();
						readyRule_10.mEnemy = new EnemyL6(3,i,130*enemyHpBuff,1);
						readyRule_10.mMaxCnt = 4;
						readyRule_10.mIntervalTime = 1.6f / enemyTimeBuff;
						readyRule_10.mPreClearRuleList.Add(readyRule_9);
						readyRule_10.mWaitTime = 1;
						mEnemyReadyRuleList.Add(readyRule_10);
					}
				}
				else if(zhongguaiType == 2)
				{
					readyRule_8 = new EnemyReadyRule();
					readyRule_8.mEnemy = new EnemyL5(3,100*enemyHpBuff,1*enemyTimeBuff);
					readyRule_8.mMaxCnt = 7;
					readyRule_8.mIntervalTime = 0.6f;
					readyRule_8.mPreClearRuleList.Add(readyRule_5);
					readyRule_8.mPreClearRuleList.Add(readyRule_6);
					readyRule_8.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_8);
					
					readyRule_9 = new EnemyReadyRule();
					readyRule_9.mEnemy = new EnemyL5(3,100*enemyHpBuff,1*enemyTimeBuff);
					readyRule_9.mMaxCnt = 7;
					readyRule_9.mIntervalTime = 0.5f;
					readyRule_9.mPreClearRuleList.Add(readyRule_8);
					readyRule_9.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_9);
					
					readyRule_10 = new EnemyReadyRule();
					readyRule_10.mEnemy = new EnemyL5(3,120*enemyHpBuff,1*enemyTimeBuff);
					readyRule_10.mMaxCnt = 7;
					readyRule_10.mIntervalTime = 0.4f;
					readyRule_10.mPreClearRuleList.Add(readyRule_9);
					readyRule_10.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_10);
				}
				else if(zhongguaiType == 3)
				{
					readyRule_8 = new EnemyReadyRule();
					readyRule_8.mEnemy = new EnemyM9(3,-1,3,0,280*enemyHpBuff,1,1*enemyTimeBuff,1.0f*1/enemyTimeBuff,false);
					readyRule_8.mMaxCnt = 4+curMonsterWave/4;
					readyRule_8.mIntervalTime = 1f ;
					readyRule_8.mPreClearRuleList.Add(readyRule_5);
					readyRule_8.mPreClearRuleList.Add(readyRule_6);
					readyRule_8.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_8);
					
					readyRule_9 = new EnemyReadyRule();
					readyRule_9.mEnemy = new EnemyM9(3,-1,3,0,320*enemyHpBuff,1,1*enemyTimeBuff,1.0f*1/enemyTimeBuff,false);
					readyRule_9.mMaxCnt = 4+curMonsterWave/4;
					readyRule_9.mIntervalTime = 1f;
					readyRule_9.mPreClearRuleList.Add(readyRule_8);
					readyRule_9.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_9);
					
					readyRule_10 = new EnemyReadyRule();
					readyRule_10.mEnemy = new EnemyM9(3,-1,3,0,320*enemyHpBuff,1,1*enemyTimeBuff,1.0f*1/enemyTimeBuff,false);
					readyRule_10.mMaxCnt = 6+curMonsterWave/4;
					readyRule_10.mIntervalTime = 1f;
					readyRule_10.mPreClearRuleList.Add(readyRule_9);
					readyRule_10.mWaitTime = 0;
					mEnemyReadyRuleList.Add(readyRule_10);
				}


				//60-2两个条子飞虫
				EnemyReadyRule readyRule_16 = new EnemyReadyRule();
				EnemyReadyRule readyRule_17 = new EnemyReadyRule();
				
				// The large pair here uses 1500 × enemyHpBuff, lower than the 2700 in the middle
				// branch, and depends on the chain directly, as this branch has no M12 trio.
				if(LogicEndless.instance.pRandomEnemy_2_Code == 1)
				{
					readyRule_16.mEnemy = new EnemyM1(3,0,-1,-12,1500*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//天空出生
					readyRule_17.mEnemy = new EnemyM1(3,6,-1,12,1500*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//天空出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 2)
				{
					readyRule_16.mEnemy = new EnemyM4(3,1,-1,-8,1500*enemyHpBuff,1.3f,1,1.0f/enemyTimeBuff,true);	//地下出生
					readyRule_17.mEnemy = new EnemyM4(3,5,-1,8,1500*enemyHpBuff,1.3f,1,1.0f/enemyTimeBuff,true);	//地下出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 3)
				{
					readyRule_16.mEnemy = new EnemyM7(3,0,-1,-12,1500*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//绿地刺从左边出
					readyRule_17.mEnemy = new EnemyM7(3,6,-1,12,1500*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//绿地刺从右边出
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 4)
				{
					readyRule_16.mEnemy = new EnemyM8(3,0,-1,-12,1500*enemyHpBuff,1.5f,1,1.0f/enemyTimeBuff,true);	//红地刺从左边出
					readyRule_17.mEnemy = new EnemyM8(3,6,-1,12,1500*enemyHpBuff,1.5f,1,1.0f/enemyTimeBuff,true);	//红地刺从右边出
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 5)
				{
					readyRule_16.mEnemy = new EnemyM5(3,0,-1,-12,1500*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//黑蝙蝠出生
					readyRule_17.mEnemy = new EnemyM5(3,6,-1,12,1500*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//黑蝙蝠出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 6)
				{
					readyRule_16.mEnemy = new EnemyM3(3,1,-1,-8,1500*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//黑地刺出生
					readyRule_17.mEnemy = new EnemyM3(3,5,-1,8,1500*enemyHpBuff,1.4f,1,1.0f/enemyTimeBuff,true);	//黑地刺出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 7)
				{
					readyRule_16.mEnemy = new EnemyM2(3,-1,1,-10,1500*enemyHpBuff,1.2f,1,0.8f,true);	//红地刺出生
					readyRule_17.mEnemy = new EnemyM2(3,7,1,10,1500*enemyHpBuff,1.2f,1,0.8f,true);		//绿地刺出生
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 8)
				{
					readyRule_16.mEnemy = new EnemyM15(3,2,-1,-10,1500*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,true);	//红绿毒云从头顶出
					readyRule_17.mEnemy = new EnemyM15(3,4,-1,10,1500*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,true);	//红绿毒云从头顶出
				}
				else if(LogicEndless.instance.pRandomEnemy_2_Code == 9)
				{
					readyRule_16.mEnemy = new EnemyM16(3,2,-1,-10,1500*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,true);	//绿毒红追踪毒从头顶出
					readyRule_17.mEnemy = new EnemyM16(3,4,-1,10,1500*enemyHpBuff,1f,1,1.0f/enemyTimeBuff,true);	//绿毒红追踪毒从头顶出
				}

				playCount = 1;
				readyRule_16.mMaxCnt = playCount;
				readyRule_16.mIntervalTime = 0;
				readyRule_16.mPreClearRuleList.Add(readyRule_10);
				readyRule_16.mWaitTime = 1;
				mEnemyReadyRuleList.Add(readyRule_16);
				
				readyRule_17.mMaxCnt = playCount;
				readyRule_17.mIntervalTime = 0;
				readyRule_17.mPreClearRuleList.Add(readyRule_10);
				readyRule_17.mWaitTime = 1;
				mEnemyReadyRuleList.Add(readyRule_17);

				//60-3-20条子
				EnemyReadyRule readyRule_18 = new EnemyReadyRule();
				// Random.Range(1,6) gives 1 to 5 for the class, and Random.Range(40,45) gives 40
				// to 44 enemies whatever the wave.
				int zhongguaiType_3 = Random.Range(1,6);
				
				// The interval defaults to 0.6 and only type 2 overrides it to 0.9; these enemies
				// use a fixed speed factor of 1 rather than enemyTimeBuff.
				readyRule_18.mIntervalTime = 0.6f;
				
				if(zhongguaiType_3 == 1)
				{
					readyRule_18.mEnemy = new EnemyL5(3,90*enemyHpBuff,1);
					playCount = Random.Range(40,45);
				}
				else if(zhongguaiType_3 == 2)
				{
					readyRule_18.mEnemy = new EnemyL2(3,90*enemyHpBuff,1);
					playCount = Random.Range(40,45);
					readyRule_18.mIntervalTime = 0.9f;
				}
				else if(zhongguaiType_3 == 3)
				{
					readyRule_18.mEnemy = new EnemyL1(3,90*enemyHpBuff,1);
					playCount = Random.Range(40,45);
				}
				else if(zhongguaiType_3 == 4)
				{
					readyRule_18.mEnemy = new EnemyL4(3,90*enemyHpBuff,1);
					playCount = Random.Range(40,45);
				}
				else if(zhongguaiType_3 == 5)
				{
					readyRule_18.mEnemy = new EnemyL9(3,90*enemyHpBuff,1);
					playCount = Random.Range(40,45);
				}
				
				readyRule_18.mMaxCnt = playCount;
				readyRule_18.mWaitTime = 0;
				// Rules 18, 19 and 20 all list rules 16 and 17 as prerequisites; 19 names 18 in
				// its stop list and 20 names both 18 and 19.
				readyRule_18.mPreClearRuleList.Add(readyRule_16);
				readyRule_18.mPreClearRuleList.Add(readyRule_17);
				
				mEnemyReadyRuleList.Add(readyRule_18);

				//60-4黄色毒液出生
				EnemyReadyRule readyRule_19 = new EnemyReadyRule();
				readyRule_19.mEnemy = new EnemyM6(3,-1,3,0,170*enemyHpBuff,1.3f,1*enemyTimeBuff,1,false);	//掉落人物
				readyRule_19.mMaxCnt = 60;
				readyRule_19.mPreClearRuleToStopList.Add(readyRule_18);
				readyRule_19.mIntervalTime = 2f;
				readyRule_19.mPreClearRuleList.Add(readyRule_16);
				readyRule_19.mPreClearRuleList.Add(readyRule_17);
				mEnemyReadyRuleList.Add(readyRule_19);
				
				//60-5绿色中花
				EnemyReadyRule readyRule_20 = new EnemyReadyRule();
				readyRule_20.mEnemy = new EnemyG3(110*enemyHpBuff);
				readyRule_20.mMaxCnt = 40;
				readyRule_20.mPreClearRuleToStopList.Add(readyRule_18);
				readyRule_20.mPreClearRuleToStopList.Add(readyRule_19);
				readyRule_20.mWaitTime = 1.5f;
				readyRule_20.mIntervalTime = 2.5f;
				readyRule_20.mPreClearRuleList.Add(readyRule_16);
				readyRule_20.mPreClearRuleList.Add(readyRule_17);
				mEnemyReadyRuleList.Add(readyRule_20);

				//60-6绿色大花骨朵
				EnemyReadyRule readyRule_21 = new EnemyReadyRule();
				// Rule 21 lists rule 20 only, and no later rule lists rule 21: the boss and rule
				// 23 also list rule 20.
				readyRule_21.mEnemy = new EnemyG1(170*enemyHpBuff);
				readyRule_21.mMaxCnt =  1;
				readyRule_21.mIntervalTime = 0;	
				readyRule_21.mWaitTime = 3f;
				readyRule_21.mPreClearRuleList.Add(readyRule_20);
				mEnemyReadyRuleList.Add(readyRule_21);


				//70.出boss
				uint bossCode = LogicEndless.instance.pRandomEnemy_2_1_Code;
				EnemyReadyRule readyRule_22 = new EnemyReadyRule();
				if(bossCode == 1)
				{
					// Boss health grows once per decade: 1330000 × (buffScaleCount+1)^1.5 is
					// 1,330,000 at wave 10, about 3,761,800 at wave 20 (2^1.5 ≈ 2.828) and
					// 10,640,000 at wave 40 (4^1.5 = 8).
					readyRule_22.mEnemy = new EnemyBoss1(3,0,0,0,1330000*Mathf.Pow(buffScaleCount+1,1.5f),1.3f,1.2f,1.0f/enemyTimeBuff,true);
				}
				else if(bossCode == 2)
				{
					readyRule_22.mEnemy = new EnemyBossCactus(3,0,0,0,1330000*Mathf.Pow(buffScaleCount+1,1.5f),1.3f,1.1f,1.0f/enemyTimeBuff,true);
				}

				playCount = 1;
				// The only rule in this branch with mIsBoss set; it lists rule 20 and waits 5.
				readyRule_22.mIsBoss = true;
				readyRule_22.mMaxCnt = playCount;
				readyRule_22.mPreClearRuleList.Add(readyRule_20);
				readyRule_22.mWaitTime = 5.0f;
				mEnemyReadyRuleList.Add(readyRule_22);
				
				//71.绿地刺
				EnemyReadyRule readyRule_23 = new EnemyReadyRule();
				readyRule_23.mEnemy = new EnemyL4(3,110*enemyHpBuff,1);
				readyRule_23.mMaxCnt = 20;
				// Rules 23, 24 and 26 all name boss rule 22 in mPreClearRuleToStopList; rule 23
				// lists rule 20 like the boss but waits 13.
				readyRule_23.mPreClearRuleToStopList.Add(readyRule_22);
				readyRule_23.mIntervalTime = 1.2f;
				readyRule_23.mWaitTime = 13f;
				readyRule_23.mPreClearRuleList.Add(readyRule_20);
				mEnemyReadyRuleList.Add(readyRule_23);
				
				//72.黑地刺
				EnemyReadyRule readyRule_24 = new EnemyReadyRule();
				// Rule 24 lists only rule 23, and rules 25 and 26 both list rule 24, forming the
				// chain 20, 23, 24, then 25 and 26 together.
				readyRule_24.mEnemy = new EnemyL1(3,110*enemyHpBuff,1);
				readyRule_24.mMaxCnt = 20;
				readyRule_24.mPreClearRuleToStopList.Add(readyRule_22);
				readyRule_24.mIntervalTime = 1.2f;
				readyRule_24.mPreClearRuleList.Add(readyRule_23);
				mEnemyReadyRuleList.Add(readyRule_24);
				
				//73.绿色大花骨朵
				EnemyReadyRule readyRule_25 = new EnemyReadyRule();
				readyRule_25.mEnemy = new EnemyG1(170*enemyHpBuff);
				readyRule_25.mMaxCnt =  1;
				readyRule_25.mIntervalTime = 0;	
				readyRule_25.mWaitTime = 0f;
				readyRule_25.mPreClearRuleList.Add(readyRule_24);
				mEnemyReadyRuleList.Add(readyRule_25);
				
				//74.樱桃出生
				EnemyReadyRule readyRule_26 = new EnemyReadyRule();
				readyRule_26.mEnemy = new EnemyL5(3,110*enemyHpBuff,1.1f);
				// Up to 150 enemies, the largest count in this method, at a fixed 1.2 interval and
				// a speed factor of 1.1 that does not follow enemyTimeBuff.
				readyRule_26.mMaxCnt = 150;
				readyRule_26.mPreClearRuleToStopList.Add(readyRule_22);
				readyRule_26.mIntervalTime = 1.2f;
				readyRule_26.mPreClearRuleList.Add(readyRule_24);
				mEnemyReadyRuleList.Add(readyRule_26);
			}
		}
	}
}
