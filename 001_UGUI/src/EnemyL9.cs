/*
 * Implements a small enemy that enters from one of six random screen positions, moves straight for
 * 0.4 s, then locks a direction toward the player and charges along it. DoInit rolls the entry
 * slot into beginPosType and picks the model by level. DoUpdate uses that slot during the entry
 * state and then follows mRunToForward. It is removed after passing 10 units beyond pBottomPos or
 * once pLiveTime reaches 7. OnDead adds score, plays effect and sound, and rolls drops into
 * LogicGame's mWutiList before destroying itself.
 */
using UnityEngine;

public class EnemyL9 : EnemyBase {

	/// <summary>
	/// Entry slot from 0 to 5, chosen in DoInit; it decides both the start position and the entry
	/// direction.
	/// </summary>
	private int beginPosType;
	private float mVSpeed;
	private float mHSpeed;
	/// <summary>
	/// Unit vector from the player to this enemy, fixed when the charge starts; movement subtracts
	/// it.
	/// </summary>
	private Vector3 mRunToForward;
	private Vector3 mResPosition;
	
	public EnemyL9(int lv, float hp, float moveSpeedMul = 1)
	{
		pLMB = 1;
		pId = 10;
		pLv = lv;
		pHP = hp;
		pMoveSpeedMul = moveSpeedMul;
	}
	
	public override void DoInit()
	{
		base.DoInit();
		int modelId;
		if (pLv == 1)
			modelId = 113;
		else if (pLv == 2)
			modelId = 114;
		else
			modelId = 115;
		if (pGOInfo==null) pGOInfo = LogicGOCache.instance.GetGOInfoIns(modelId);
		LoadRenderers();
		// Integer Range excludes 6, so each of the six slots is equally likely: 0 and 1 sit on row
		// -1, 2 and 4 at column -1, and 3 and 5 at column 7.
		beginPosType = UnityEngine.Random.Range(0, 6);
		if (beginPosType == 0)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(2,-1);
		}
		else if (beginPosType == 1)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(4,-1);
		}
		else if (beginPosType == 2)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1,1);
		}
		else if (beginPosType == 3)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7,1);
		}
		else if (beginPosType == 4)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1,3);
		}
		else if (beginPosType == 5)
		{
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7,3);
		}
		// mHSpeed is negative, so the signs in DoUpdate send column -1 entrants toward +x and
		// column 7 entrants toward -x.
		mVSpeed = 10;
		mHSpeed = -10;
		
		pGOInfo.mTrans.forward = Vector3.forward;
		pHP *= MainObj.instance.pEnemyHPRatio;
		pMaxHP = pHP;
		pCollisionSize = 0.8f;
		pGOInfo.mTrans.localScale = Vector3.one * 0.7f;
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
			// Reward is levelRatio × 257 × (1 + wave × 0.1), a fifth of that in overtime,
			// truncated: map 1 at wave 0 gives 257, or 51 in overtime.
			if ( LogicEndless.instance.pIfOverTime)
				add = (uint)(0.2f * (levelRatio * 257f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
			else
				add = (uint)(levelRatio * 257f * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
			
			LogicEndless.instance.AddScore(add);
		}
		
		GOInfo goInfo = LogicGOCache.instance.GetGOInfoIns(50, 3.0f);
		goInfo.mTrans.position = pGOInfo.mTrans.position;
		ParticleSystem particle = goInfo.mTrans.GetComponent<ParticleSystem>();
		particle.Play (true);
		
		SoundParam soundParam = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
		soundParam.pAutoDestroy = true;
		AudioSystem.instance.pSound.PlaySound(soundParam);
		
		// pTechnoDropMul raises the 0.7 drop chance by that percentage; the 1–100 roll then gives
		// a coin for 1–80, a fragment for 81–87 and a crystal for 91–100.
		bool ifDrop = UnityEngine.Random.Range(0.0f, 1.0f) <= 0.7f * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
		if (ifDrop)
		{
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
			if (LogicGame.instance.mCurMissionWaveChestCnt >= 1)
				randomRatio = 0.003f;
			else
				randomRatio = 0.1f;
			
			bool ifDropChest = UnityEngine.Random.Range(0.0f, 1.0f) <= randomRatio * (1 + 0.01 * LogicGame.instance.pTechnoDropMul);
				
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
		DoDestroy();
	}
	
	public override EnemyBase CopySelf()
	{
		return new EnemyL9(pLv, pHP, pMoveSpeedMul);
	}
	
	public override void DoUpdate(float deltaTime)
	{
		base.DoUpdate(deltaTime);
		pSkillStateTimeElapse += deltaTime;
		pBltGenTi -= deltaTime;
		if (pSkillState == 0)
		{
			// Slots 0 and 1 move toward -z at 10 units per second, covering about 4 units before
			// the charge starts.
			if (beginPosType == 0 || beginPosType==1)
			{
				pGOInfo.mTrans.position += Vector3.back * deltaTime * mVSpeed;
				
				if (pSkillStateTimeElapse >= 0.4f)
				{
					pSkillStateTimeElapse = 0;
					pSkillState = 1;
					// Adding ±0.2 to forward.x before assignment tilts the model: slots 0, 2 and 4
					// tilt toward -x, and slots 1, 3 and 5 toward +x.
					if ( beginPosType == 0)
						pGOInfo.mTrans.forward = new Vector3(pGOInfo.mTrans.forward.x - 0.2f, pGOInfo.mTrans.forward.y, pGOInfo.mTrans.forward.z);
					else
						pGOInfo.mTrans.forward = new Vector3(pGOInfo.mTrans.forward.x + 0.2f, pGOInfo.mTrans.forward.y, pGOInfo.mTrans.forward.z);
					// The target is sampled once, so the charge does not follow the player after
					// this point.
					mRunToForward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
				}
			}
			else if (beginPosType==2 || beginPosType == 4)
			{
				pGOInfo.mTrans.position += Vector3.left * deltaTime * mHSpeed;
				
				if (pSkillStateTimeElapse >= 0.4f)
				{
					pSkillStateTimeElapse = 0;
					pSkillState = 1;
					pGOInfo.mTrans.forward = new Vector3(pGOInfo.mTrans.forward.x - 0.2f, pGOInfo.mTrans.forward.y, pGOInfo.mTrans.forward.z);
					mRunToForward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
				}
			}
			else if (beginPosType==3 || beginPosType == 5)
			{
				pGOInfo.mTrans.position += Vector3.right * deltaTime * mHSpeed;
				
				if (pSkillStateTimeElapse >= 0.4f)
				{
					pSkillStateTimeElapse = 0;
					pSkillState = 1;
					pGOInfo.mTrans.forward = new Vector3(pGOInfo.mTrans.forward.x + 0.2f, pGOInfo.mTrans.forward.y, pGOInfo.mTrans.forward.z);
					mRunToForward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
				}
			}
		}
		
		else if (pSkillState == 1)
		{
			// Charge speed is 14 units per second times pMoveSpeedMul, along the full 3D direction
			// to the sampled player position.
			pGOInfo.mTrans.position -= mRunToForward * deltaTime * 14f * pMoveSpeedMul;
		}
		
		// The pLiveTime limit of 7 removes an enemy whose charge never crosses the bottom line;
		// OnDead is not called on either removal path.
		if (pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10f || pLiveTime >= 7.0f)
		{
			pIsDead = true;
			DoDestroy();
		}
	}
}
