/*
 * Drives one straight-flying enemy projectile at 18 units per second and spins a child named
 * rotaR, rotaF or rotaRandom on each update. It expires after 3.5 seconds (about 63 units) or 10
 * units below the bottom edge. It hurts the character on contact, and during the defense skill it
 * turns into a homing coin when within 5.3 units.
 */
using UnityEngine;

public class WutiM2Blt : WutiBase
{
    private float mSpeed;

    public WutiM2Blt()
    {
        pId = 3;
    }

    /// <summary>
    /// DoInit sets mSpeed to 18, so a value given here only holds if it is set after DoInit.
    /// </summary>
    public float pSpeed
    {
        set { mSpeed = value; }
    }

    public override void DoInit(int goId)
    {
        base.DoInit (goId);

        if (null == this.pGOInfo)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns (goId);
        }

        mSpeed = 18f;

        // Drawn once per bullet and applied as Euler degrees on every update, so a rotaRandom
        // child spins at a fixed per-update rate of up to 14 degrees on each axis.
        pRandomRotation = new Vector3 (Random.Range (0f, 14f), Random.Range (7f, 14f), Random.Range (0f, 14f));
        pCollisionSize = 0.2f;
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate (deltaTime);
        pGOInfo.mTrans.position += pGOInfo.mTrans.forward * deltaTime * mSpeed;

        if (null != pGOInfo.mTrans.GetChild(0))
        {
            if ("rotaR" == pGOInfo.mTrans.GetChild(0).name)
            {
                pGOInfo.mTrans.GetChild(0).Rotate(0f, 12f, 0f);
            }
            else if ("rotaF" == pGOInfo.mTrans.GetChild(0).name)
            {
                pGOInfo.mTrans.GetChild(0).Rotate(0f, 0f, 12f);
            }
            else if ("rotaRandom" == pGOInfo.mTrans.GetChild(0).name)
            {
                pGOInfo.mTrans.GetChild(0).Rotate(pRandomRotation);
            }
        }

        if (pActiveTimeElapse > 3.5f || pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10f)
        {
            pIsDead = true;

            DoDestroy ();
        }
        else if (LogicGame.instance.pCharacter.IfCanHurt ())
        {
            // Height is dropped so only ground-plane distance counts; a hit needs this under 0.2
            // plus the character's collision size.
            float xzDis = Vector3.Distance (new Vector3 (pGOInfo.mTrans.position.x, 0f, pGOInfo.mTrans.position.z), 
                new Vector3 (LogicGame.instance.pCharacter.pGOInfo.mTrans.position.x, 0f, LogicGame.instance.pCharacter.pGOInfo.mTrans.position.z));
            if (LogicGame.instance.pCharacter.IsPlayingSkillDefense ())
            {
                if (xzDis < 5.3f)
                {
                    WutiCoin cWutiCoin = new WutiCoin ();
                    cWutiCoin.DoInit (19);
                    cWutiCoin.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
                    cWutiCoin.pGOInfo.mTrans.forward = Vector3.back;
                    cWutiCoin.pFlyTime = 0f;
                    LogicGame.instance.mWutiList.Add (cWutiCoin);

                    pIsDead = true;
                }
            }
            else
            {
                if (xzDis < (LogicGame.instance.pCharacter.pCollisionSize + pCollisionSize))
                {
					LogicGame.instance.pCharacter.OnHurt (1f * LogicGame.instance.pCharacterHurtParam);
                    pIsDead = true;
                }
            }
            if (pIsDead)
            {
                DoDestroy ();
            }
        }
    }
}
