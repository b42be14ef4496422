/*
 * Runs one power-up item that drifts along its facing at 3 units per second. It is picked up when
 * its x-z distance to a hurtable character is under their combined collision sizes. Pickup plays a
 * sound, raises the craft fire level by one up to a cap of 4, and attaches a particle effect to
 * the character: a skill-dependent one at the cap, a 2-second one otherwise.
 */
using UnityEngine;

public class WutiG2 : WutiBase
{
    private float mSpeed = 3f;

    public WutiG2()
    {
        pId = 6;
    }

    public override void DoInit(int goId)
    {
        base.DoInit (goId);

        if (null == this.pGOInfo)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns (goId);
        }

        pCollisionSize = 0.6f;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate (deltaTime);

        pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * mSpeed;

        if (pGOInfo.mTrans.position.z > LogicGame.instance.pTopPos.z + 1f ||
            pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 1f)
        {
            pIsDead = true;

            DoDestroy ();

        }
        else if (LogicGame.instance.pCharacter.IfCanHurt ())
        {
            if (Vector3.Distance (new Vector3 (pGOInfo.mTrans.position.x, 0f, pGOInfo.mTrans.position.z), 
                new Vector3 (LogicGame.instance.pCharacter.pGOInfo.mTrans.position.x, 0f, LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z)) < (LogicGame.instance.pCharacter.pCollisionSize + pCollisionSize))
            {
                SoundParam param = new SoundParam (new SoundContent ("Character/UseNormalSkill", ESoundType.Game));
				param.pAutoDestroy = true;
				AudioSystem.instance.pSound.PlaySound (param);

                pIsDead = true;

                DoDestroy ();

                // At the cap the level stays 4. While pSkillAngryTime is running,
                // pOldCraftFireLvBeforeMax climbs instead, itself capped at 3.
                if (4u > LogicGame.instance.pCurCraftFireLv)
                {
                    LogicGame.instance.pCurCraftFireLv++;
                }
                else
                {
                    LogicGame.instance.pCurCraftFireLv = 4u;
                    if (LogicGame.instance.pCharacter.pSkillAngryTime > 0f && LogicGame.instance.pOldCraftFireLvBeforeMax < 3u)
                    {
                        LogicGame.instance.pOldCraftFireLvBeforeMax++;
                    }
                }

                // This holds both when this pickup lifts the level from 3 to 4 and when the level
                // was already 4, so every pickup at the cap shows the max tip and effect again.
                if (LogicGame.instance.pCurCraftFireLv == 4u)
                {
                    LogicGame.instance.pBattlePage.ShowPowerUpMaxTxtTip ();

                    float effTime = 10f;

                    ItemInfo itemInfo = ItemSystem.instance.pSkillCfgMgr.GetData (11004);
                    SkillArchiveInfo archiveInfo = PlayerArchiveMgr.instance.GetSkillArchive (11004);
                    if (null != archiveInfo && archiveInfo.pLvl >= 1)
                    {
                        // Effect length grows geometrically with skill level. For example,
                        // pParam_init 2, pParam_inc 0.1 and level 3 give 2 * 1.1^2 = 2.42, so the
                        // effect lasts 12.42 seconds.
                        effTime += (float)(itemInfo.pSkillCfg.pParam_init * System.Math.Pow ((1f + itemInfo.pSkillCfg.pParam_inc), archiveInfo.pLvl - 1));
                    }

                    GOInfo goinfo = LogicGOCache.instance.GetGOInfoIns (48, effTime, LogicGame.instance.pCharacter.pGOInfo.mTrans);
                    var ps = goinfo.mTrans.GetChild (0).GetComponent<ParticleSystem> ();
					ps.Play (true);
                }
                else
                {
                    LogicGame.instance.pBattlePage.ShowPowerUpTxtTip ();

                    GOInfo goinfo = LogicGOCache.instance.GetGOInfoIns (47, 2f, LogicGame.instance.pCharacter.pGOInfo.mTrans);
                    var ps = goinfo.mTrans.GetChild (0).GetComponent<ParticleSystem> ();
					ps.Play (true);
                }
            }
        }
    }
}
