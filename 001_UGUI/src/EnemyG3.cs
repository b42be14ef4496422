/// <summary>
/// Drives one sideways-crossing enemy that explodes when killed. DoInit takes a cached game object,
/// picks a side at random and places it off-screen there. DoUpdate drifts it toward the bottom
/// while sliding across the screen, and removes it after six seconds or once it passes below the
/// bottom. OnDead adds score, plays an effect and a sound, then deals 999999 damage to every other
/// living, hurtable enemy within range. pSkillState is set once in DoInit and fixes the direction
/// of the sideways slide for the enemy's whole life.
/// </summary>
public class EnemyG3 : EnemyBase
{
    public EnemyG3(float hp)
    {
        pId = 601;
        pHP = hp;
    }

    public override void DoInit()
    {
        base.DoInit();
        int goId = 41;
        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }
        LoadRenderers();



        // Random.Range with int arguments excludes the maximum, so r is 0..99 and each side is
        // chosen half the time; the screen row Range(1, 3) is 1 or 2.
        int r = UnityEngine.Random.Range(0, 100);
        if (r < 50)
        {
            pSkillState = 0;
            // State 0 starts at screen column -1 and slides right in DoUpdate, and state 1 starts
            // at column 7 and slides left, so the enemy always crosses toward the far side.
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(-1, UnityEngine.Random.Range(1, 3));
        }
        else
        {
            pSkillState = 1;
            pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(7, UnityEngine.Random.Range(1, 3));
        }
        pGOInfo.mTrans.forward = UnityEngine.Vector3.forward;
        // HP is scaled by the global ratio here, and pMaxHP is set afterward so it holds the
        // scaled value.
        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;
        pCollisionSize = 1.3f;
    }

    public override void OnDead()
    {
        base.OnDead();
        LogicGame.instance.AddScore(1);
        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            uint score = 0u;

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
                // Example: map 2 at wave 5 gives 2 * 128 * 1.5 = 384 points, and over time 0.2 *
                // 384 = 76.8, which the uint cast truncates to 76; map ids other than 1-3 keep rat
                // at 1.
                score = (uint)(0.2f * (rat * 128 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1)));
            }
            else
            {
                score = (uint)(rat * 128 * (LogicEndless.instance.pCurMonsterWave * 0.1f + 1));
            }
            LogicEndless.instance.AddScore(score);
        }
        GOInfo goInfo = LogicGOCache.instance.GetGOInfoIns(105, 3);

        goInfo.mTrans.position = this.pGOInfo.mTrans.position;

        ParticleSystem p = goInfo.mTrans.GetComponent<ParticleSystem>();
        p.Play();

        SoundParam soundParam = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        soundParam.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(soundParam);
        EnemyBase e = null;

        // The blast walks the shared active list and skips itself by pInsId, enemies already dead
        // and enemies that refuse damage.
        for (int i = 0; i < LogicGame.instance.mEnemyActiveList.Count; i++)
        {

            e = LogicGame.instance.mEnemyActiveList[i];
            if (e.pInsId == this.pInsId)
                continue;
            if (e.pIsDead) continue;
            if (!e.IfCanHurt()) continue;
            // Reach grows with the target's size: a target with collision size 0.8 is hit up to
            // 11.8 units away, so one 11.5 units away is hit.
            if (UnityEngine.Vector3.Distance(e.pGOInfo.mTrans.position, this.pGOInfo.mTrans.position) > 11 + e.pCollisionSize) continue;

            // The hit is passed as a throwaway BulletUnit that carries this enemy's game object
            // and a damage value large enough to kill any normal target outright.
            BulletUnit b = new BulletUnit();
            b.mGOInfo = this.pGOInfo;
            b.mCollisionSize = 11;
            b.mDamage = 999999f;
            e.OnHurt(b);
        }

        DoDestroy();
    }

    public override EnemyBase CopySelf()
    {
        return new EnemyG3(pHP);
    }

    public override void DoUpdate(float deltaTime)
    {
        base.DoUpdate(deltaTime);
        // Each second the enemy moves 2 units back and 5 units sideways, so the slide across the
        // screen outpaces the descent.
        pGOInfo.mTrans.position += UnityEngine.Vector3.back * deltaTime * 2f;
        pSkillStateTimeElapse += deltaTime;
        if (pSkillState == 0)
        {
            pGOInfo.mTrans.position += UnityEngine.Vector3.right * deltaTime * 5f;
        }
        else if (pSkillState == 1)
        {
            pGOInfo.mTrans.position += UnityEngine.Vector3.left * deltaTime * 5f;
        }

        // Hitting the six-second limit or leaving the screen only marks the enemy dead and
        // destroys it; this path does not run OnDead's score, effect or blast code.
        if (pSkillStateTimeElapse > 6 || pGOInfo.mTrans.position.z < LogicGame.instance.pBottomPos.z - 10)
        {
            pIsDead = true;
            DoDestroy();
        }
    }
}
