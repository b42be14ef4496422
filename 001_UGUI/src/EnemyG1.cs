using UnityEngine;

/// <summary>
/// Ore that drifts diagonally across the screen from a side edge. Breaking it drops a power-up
/// (WutiG2) that raises the craft's fire level. It is not counted among the mission's enemies.
/// </summary>
public class EnemyG1 : EnemyBase
{
    private const int GO_ID = 42;

    /// <summary>
    /// The power-up pickup (WutiG2).
    /// </summary>
    private const int POWER_UP_GO_ID = 46;

    public EnemyG1(float hp)
    {
        pId = 602;
        pHP = hp;
    }

    public override void DoInit()
    {
        base.DoInit();
        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(GO_ID);
        }
        LoadRenderers();

        // State 0 enters from the left edge and drifts right, state 1 from the right edge, left.
        if (Random.Range(0, 100) < 50)
        {
            pSkillState = 0;
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1, Random.Range(1, 3));
        }
        else
        {
            pSkillState = 1;
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7, Random.Range(1, 3));
        }
        pGOInfo.mTrans.forward = Vector3.forward;
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 1.3f;
    }

    public override void OnDead()
    {
        base.OnDead();
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            float rat = 1;
            if (LogicEndless.instance.pSelectedMapId == 2)
            {
                rat = 2;
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                rat = 3;
            }

            uint score = (uint)(rat * 128 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
            if (LogicEndless.instance.pIfOverTime)
            {
                score = (uint)(0.2f * (rat * 128 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            LogicEndless.instance.AddScore(score);
        }

        GOInfo goInfo = LogicGOCache.instance.GetGOInfoIns(105, 3);
        goInfo.mTrans.position = pGOInfo.mTrans.position;
        goInfo.mTrans.GetComponent<ParticleSystem>().Play();

        SoundParam soundParam = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        soundParam.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(soundParam);
        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);

        // The power-up moves down the screen: back at its own speed against the forward drift.
        WutiG2 powerUp = new WutiG2();
        powerUp.DoInit(POWER_UP_GO_ID);
        powerUp.pGOInfo.mTrans.position = pGOInfo.mTrans.position;
        powerUp.pGOInfo.mTrans.forward = Vector3.back;
        LogicGame.instance.mWutiList.Add(powerUp);

        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        return new EnemyG1(pHP);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        pGOInfo.mTrans.position += Vector3.back * deltaTime * 2f;
        pSkillStateTimeElapse += deltaTime;
        if (pSkillState == 0)
        {
            pGOInfo.mTrans.position += Vector3.right * deltaTime * 5f;
        }
        else if (pSkillState == 1)
        {
            pGOInfo.mTrans.position += Vector3.left * deltaTime * 5f;
        }

        // Gone after 6 s or 10 units past the bottom edge, without a kill.
        if (pSkillStateTimeElapse > 6 || pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
