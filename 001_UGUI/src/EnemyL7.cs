/*
 * Implements an enemy that appears at one of six screen slots picked by its behavior number, moves
 * toward negative z while zigzagging sideways, and is removed once it passes 10 units beyond
 * pBottomPos. DoInit takes a cached model and sets position, facing, scale and scaled HP. DoUpdate
 * drives motion through the shared pSkillState and pSkillStateTimeElapse fields. OnDead adds
 * score, plays the death effect and sound, rolls drops into LogicGame's mWutiList, then destroys
 * the enemy.
 */
using UnityEngine;

public class EnemyL7 : EnemyBase {

	public EnemyL7(int lv, int behavior, float hp, float moveSpeedMul = 1)
	{
		pLMB = 1;
		pId = 7;
		pLv = lv;
		pBehavior = behavior;
		pHP = hp;
		pMoveSpeedMul = moveSpeedMul;
	}
	
	public override void DoInit()
	{
		base.DoInit();
		int ran = UnityEngine.Random.Range(1, 100);
		int modelId = 15;
		// An already assigned pGOInfo is kept; the cache is only asked for a model when none
		// exists.
		if (pGOInfo==null) pGOInfo = LogicGOCache.instance.GetGOInfoIns(modelId);
		LoadRenderers();
		// Behaviors 0 to 4 map to screen columns 1 to 5; any other value, negatives included,
		// falls through to column 6.
		if (pBehavior == 0)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(1,-1);
		}
		else if (pBehavior == 1)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(2,-1);
		}
		else if (pBehavior == 2)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(3,-1);
		}
		else if (pBehavior == 3)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(4,-1);
		}
		else if (pBehavior == 4)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(5,-1);
		}
		else
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(6,-1);
		}
		pGOInfo.mTrans.forward = Vector3.forward;
		pBltGenTi = Random.Range(2.6f, 3.1f);
		// pMaxHP records the scaled value, so hp 10 with a ratio of 1.5 gives 15 for both.
		pHP *= MainObj.instance.pEnemyHPRatio;
		pMaxHP = pHP;
		pCollisionSize = 1.5f;
		pGOInfo.mTrans.localScale = Vector3.one;
	}
	
	public override void OnDead()
	{
		base.OnDead();
		LogicGame.instance.AddScore(1);
		if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
		{
			uint add = 0;
			float levelRatio = 1;
			if (LogicEndless.instance.pSelectedMapId == 1)
				levelRatio = 1;
			else if (LogicEndless.instance.pSelectedMapId == 2)
				levelRatio = 2;
			else if (LogicEndless.instance.pSelectedMapId == 3)
				levelRatio = 3;
			// Reward is levelRatio × 128 × (1 + wave × 0.1), a fifth of that in overtime,
			// truncated to uint: map 2 at wave 5 gives 384, or 76 in overtime. Map ids other than
			// 1, 2 or 3 keep the ratio at 1.
			if (LogicEndless.instance.pIfOverTime)
				add = (uint)(0.2f * (levelRatio * 128f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
			else
				add = (uint)(levelRatio * 128f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
			
			LogicEndless.instance.AddScore(add);
		}
		
		GOInfo goInfo = LogicGOCache.instance.GetGOInfoIns(5, 3.0f);
		goInfo.mTrans.position = pGOInfo.mTrans.position;
		ParticleSystem particle = goInfo.mTrans.GetComponent<ParticleSystem>();
		particle.Play (true);
		
		SoundParam soundParam = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
		soundParam.pAutoDestroy = true;
		AudioSystem.instance.pSound.PlaySound(soundParam);
		
		// pTechnoDropMul adds a percentage bonus to the 0.7 base: 0 gives 0.7, 20 gives 0.84, and
		// about 43 or more makes the drop certain.
		bool ifDrop = UnityEngine.Random.Range(0.0f, 1.0f) <= 0.7f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul );
		if (ifDrop)
		{
			// Integer Range excludes its upper bound, so randomV is 1 to 100: 1–80 yields a coin,
			// 81–87 a fragment and 91–100 a crystal.
			int randomV = UnityEngine.Random.Range(1, 101);
			if (randomV <= 80)
			{
				WutiCoin wt = new WutiCoin(false);
				wt.DoInit(19);
				wt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
				wt.pGOInfo.mTrans.forward = Vector3.back;
				LogicGame.instance.mWutiList.Add(wt);
			}
			else if (randomV > 80 && randomV <= 87)
			{
				WutiFragment wt = new WutiFragment();
				wt.DoInit(93);
				wt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
				wt.pGOInfo.mTrans.forward = Vector3.back;
				LogicGame.instance.mWutiList.Add(wt);
			}
			else if (randomV > 87 && randomV <= 90 && LogicSwitch.instance.pShowLuckyChest)
			{
			}
			else if (randomV > 90 && randomV <= 100)
			{
				WutiCrystal wt = new WutiCrystal();
				wt.DoInit(92);
				wt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
				wt.pGOInfo.mTrans.forward = Vector3.back;
				LogicGame.instance.mWutiList.Add(wt);
			}
		}
		
		if (LogicSwitch.instance.pShowLuckyChest)
		{
			float randomRatio = 0;
			// Once a chest has been counted in mCurMissionWaveChestCnt, the base chest chance
			// falls from 0.1 to 0.003.
			if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
				randomRatio = 0.003f;
			else
				randomRatio = 0.1f;
			bool ifDropChest = UnityEngine.Random.Range(0.0f, 1.0f) <= randomRatio *  (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
			if (ifDropChest)
			{
				WutiChest wt = new WutiChest();
				wt.DoInit(91);
				wt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
				wt.pGOInfo.mTrans.forward = Vector3.back;
				LogicGame.instance.mWutiList.Add(wt);
				LogicGame.instance.mCurMissionWaveChestCnt ++;
			}
		}
		
		// Destroy runs last because each spawn above copies this enemy's position.
		DoDestroy();
	}
	
	public override EnemyBase CopySelf()
	{
		return new EnemyL7(pLv, pBehavior, pHP, pMoveSpeedMul);
	}
	
	public override void DoUpdate(float deltaTime)
	{
		base.DoUpdate(deltaTime);
		pGOInfo.mTrans.position += Vector3.back * deltaTime * 22f * pMoveSpeedMul;
		
		// Each zigzag state lasts just over 0.2 s while shifting sideways at 4 units per second,
		// about 0.8 units per sweep, and sets the yaw to -20 or +20 degrees as it hands over.
		if (pSkillState == 0)
		{
			pSkillStateTimeElapse += deltaTime;
			pGOInfo.mTrans.position += Vector3.left * deltaTime * 4.0f * pMoveSpeedMul;
			if (pSkillStateTimeElapse > 0.2f)
			{
				pSkillStateTimeElapse = 0;
				pSkillState = 1;
				pGOInfo.mTrans.rotation = Quaternion.Euler(pGOInfo.mTrans.eulerAngles.x, -20f, pGOInfo.mTrans.eulerAngles.z);
			}
		}
		
		else if (pSkillState == 1)
		{
			pSkillStateTimeElapse += deltaTime;
			pGOInfo.mTrans.position += Vector3.right * deltaTime * 4.0f * pMoveSpeedMul;
			if (pSkillStateTimeElapse > 0.2f)
			{
				pSkillStateTimeElapse = 0;
				pSkillState = 0;
				pGOInfo.mTrans.rotation = Quaternion.Euler(pGOInfo.mTrans.eulerAngles.x, 20f, pGOInfo.mTrans.eulerAngles.z);
			}
		}
		
		// OnDead is not called on this removal path.
		if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10f )
		{
			pIsDead = true;
			DoDestroy();
		}
	}
	
}
