/*
 * Implements a larger enemy with level-dependent model and bullets that enters from screen
 * position (-1,1) or (7,4), travels sideways to the x = 0 line, then circles while facing away
 * from the player and firing back toward it. DoInit picks the side from pBeginPosX and sets the
 * sign of mHSpeed. DoUpdate runs a two-state machine on the shared pSkillState,
 * pSkillStateTimeElapse and pBltGenTi fields. OnDead adds score, plays effect, sound and camera
 * shake, rolls drops into LogicGame's mWutiList, then destroys the enemy.
 */
using UnityEngine;

public class EnemyL8 : EnemyBase {

	private float mVSpeed;
	/// <summary>
	/// Signed horizontal speed: DoInit makes it -10 for a pBeginPosX of -1 or less and 10
	/// otherwise, and both movement states multiply by it.
	/// </summary>
	private float mHSpeed;
	private Vector3 mMoveForward;
	
	public EnemyL8(int lv, int beginPosX, int beginPosY, float turnToward, float hp, float modelScale = 1.0f, float moveSpeedMul = 1, float bltTiMul = 1, bool ifBoss = false)
	{
		pLMB = 2;
		pId = 318;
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
		int modelId;
		if (pLv == 1)
			modelId = 106;
		else if (pLv == 2)
			modelId = 107;
		else
			modelId = 108;
		if (pGOInfo==null) pGOInfo = LogicGOCache.instance.GetGOInfoIns(modelId);
		LoadRenderers();
		// Any pBeginPosX of -1 or less starts at screen (-1,1); every other value starts at (7,4).
		if (pBeginPosX <= -1)
		{
			mVSpeed = 10;
			mHSpeed = -10;
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1,1);
		}
		else
		{
			mVSpeed = 10;
			mHSpeed = 10;
			pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7,4);
		}
		pGOInfo.mTrans.forward = Vector3.forward;
		pHP *= MainObj.instance.pEnemyHPRatio;
		pMaxHP = pHP;
		pCollisionSize = 1.6f * pModelScale;
		pGOInfo.mTrans.localScale = Vector3.one * pModelScale;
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
			// Uses the same formula as the smaller enemies with base 257: map 3 at wave 10 gives 3
			// × 257 × 2 = 1542, or 308 in overtime after truncation.
			if (LogicEndless.instance.pIfOverTime)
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
		
		// The 0.7 base chance is raised by pTechnoDropMul percent; the 1–100 roll then gives a
		// coin for 1–80, a fragment for 81–87 and a crystal for 91–100.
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
		CameraMgr.instance.ShakeCamera(0.28f, 0.2f);
		DoDestroy();
	}
	
	public override EnemyBase CopySelf()
	{
		return new EnemyL8(pLv, pBeginPosX, pBeginPosY, pTurnToward, pHP, pModelScale, pMoveSpeedMul, pBltTiMul, pIfBoss);
	}
	
	public override void DoUpdate(float deltaTime)
	{
		base.DoUpdate(deltaTime);
		pSkillStateTimeElapse += deltaTime;
		// The bullet timer counts down in every state, so if it runs out during the entry run, the
		// first shot fires on the first circling frame.
		pBltGenTi -= deltaTime;
		if (pSkillState == 0)
		{
			if (pBeginPosX <= -1)
			{
				// Vector3.left times a negative mHSpeed moves toward +x, so this enemy travels
				// right at 10 units per second until x reaches 0.
				pGOInfo.mTrans.position += Vector3.left * deltaTime * mHSpeed;
				
				if (pGOInfo.mTrans.position.x >= 0)
				{
					pSkillStateTimeElapse = 0;
					pSkillState = 1;
					mMoveForward = Vector3.left;
				}
			}
			else
			{
				pGOInfo.mTrans.position += Vector3.left * deltaTime * mHSpeed;
				
				if (pGOInfo.mTrans.position.x <= 0)
				{
					pSkillStateTimeElapse = 0;
					pSkillState = 1;
					mMoveForward = Vector3.left;
				}
			}
		}
		
		else if (pSkillState == 1)
		{
			// Turning the heading 80 degrees per second at speed 10 traces a circle of radius
			// about 7.2 units, one lap every 4.5 s; the sign of mHSpeed only flips the direction
			// in which the loop starts.
			pGOInfo.mTrans.position += mMoveForward * deltaTime * mHSpeed;
			mMoveForward = Quaternion.AngleAxis (deltaTime * 80f, Vector3.up) * mMoveForward;
			
			// Facing updates only while the player is alive; otherwise the last facing is kept.
			if(!LogicGame.instance.pCharacter.pIsDead)
				pGOInfo.mTrans.forward = (pGOInfo.mTrans.position - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
			if (pBltGenTi < 0)
			{
				WutiM2Blt wutiBlt = new WutiM2Blt();
				// Levels 1, 2 and 3 choose the bullet model and a speed of 17, 20 or 23 units per
				// second.
				if (pLv == 1)
				{
					wutiBlt.DoInit(100);
					wutiBlt.pSpeed = 17f;
				}
				else if (pLv == 2)
				{
					wutiBlt.DoInit(101);
					wutiBlt.pSpeed = 20f;
				}
				else if (pLv == 3)
				{
					wutiBlt.DoInit(103);
					wutiBlt.pSpeed = 23f;
				}
				wutiBlt.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
				// Forward points away from the player, so the bullet is sent the opposite way,
				// toward where the player stood this frame.
				wutiBlt.pGOInfo.mTrans.forward = -1 * pGOInfo.mTrans.forward;
				LogicGame.instance.mWutiList.Add(wutiBlt);
				// The timer is reset rather than reduced, so any overshoot is dropped; with
				// pBltTiMul 1 the next shot comes 2.0 to 2.4 s later.
				pBltGenTi = 2.2f * pBltTiMul + Random.Range(-0.2f, 0.2f);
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
