/*
 * Runs a timed bonus target with effectively unlimited HP that pays out coins for damage dealt.
 * OnHurt accumulates damage and spawns a coin at the hit point for every 60 damage, at most one
 * coin per 0.1 s of real time. The target first descends along -z for 3 s, then alternates a 2.2 s
 * wait with a glide to a random screen cell. After 15 s of life OnDead runs, which plays an
 * effect, a sound and a camera shake but grants no score or drops.
 */
using UnityEngine;

public class EnemyYuanbao : EnemyBase
{
    #region 构造方法

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="hp">HP.</param>
    public EnemyYuanbao(int behavior, float hp)
    {
        // The hp argument is ignored, and HP starts at float.MaxValue.
        pId = 320;
        pBehavior = behavior;
        pHP = float.MaxValue;

        mDamageAdd = 0f;
        // mDamageGetCoin is the damage needed per coin, and mMaxLiveTime is the lifetime in
        // seconds before OnDead.
        mDamageGetCoin = 60f;
        mMaxLiveTime = 15f;
        mGenCoinLastTi = 0f;
    }

    #endregion

    #region 私有数据

    /// <summary>
    /// 下一点移动
    /// </summary>
    Vector3 mNextMovePos;           

    /// <summary>
    /// 伤害累积
    /// </summary>
    float mDamageAdd;

    /// <summary>
    /// 多少才获得金币
    /// </summary>
    float mDamageGetCoin;

    /// <summary>
    /// 最大存活时间
    /// </summary>
    float mMaxLiveTime;

    /// <summary>
    /// 上次生成金币时间
    /// </summary>
    float mGenCoinLastTi;

    #endregion

    #region 上下方法

    #endregion

    #region 对外接口

    public override void DoInit()
    {
        // 基类初始化
        base.DoInit();

        int goId = 86;

        if (pGOInfo == null)
        {
            pGOInfo = LogicGOCache.instance.GetGOInfoIns(goId);
        }

        LoadRenderers();

        // The target always spawns at screen column 3, row -1.
        pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(3, -1);

        pHP *= MainObj.instance.pEnemyHPRatio;
        pMaxHP = pHP;

        // The collision size is fixed and does not follow any model scale.
        pCollisionSize = 3.18f;
    }

    /// <summary>
    /// 低血量调用
    /// </summary>
    public override void OnLowHP()
    {
        base.OnLowHP();

        
    }

    /// <summary>
    /// 受击调用
    /// </summary>
    /// <param name='blt'>
    /// 伤害你的子弹.
    /// </param>
    public override void OnHurt(BulletUnit blt, int petHurt=0)
    {
        // 如果已经死亡，不再受到伤害
        if (pIsDead)
        {
            // This guard stops damage and coins after death, including hits that arrive in the
            // same frame.
            return;
        }

        pHP -= blt.mDamage;

        mDamageAdd += blt.mDamage;

        // The comparison is strict, so exactly 60 accumulated damage waits for more. Worked
        // example: a 150 damage hit from 0 leaves 90 and spawns a coin; the next pass leaves 30
        // but falls inside the same 0.1 s, so no coin is made. The 30 carries over to the next
        // hit.
        while (mDamageAdd > (mDamageGetCoin))
        {
            // 0.1s内只生成一个金币
            float curTi = Time.realtimeSinceStartup;
            // The threshold is consumed before the throttle check, so throttled thresholds are
            // discarded and the loop always ends.
            mDamageAdd -= mDamageGetCoin;
            if ((curTi - mGenCoinLastTi) < 0.1f)
            {
                continue;
            }

            // 生成得到一个金币
            WutiCoin coin = new WutiCoin(true);
            coin.DoInit(19);
            // Bullet type 3 places the coin at its mJizhongGOInfo object; every other type uses
            // the bullet's own object.
            if (blt.mBulletTypeId != 3)
            {
                 coin.pGOInfo.mTrans.position = blt.mGOInfo.mTrans.position;
            }
            else
            {
                 coin.pGOInfo.mTrans.position = blt.mJizhongGOInfo.mTrans.position;
            }

            coin.pGOInfo.mTrans.position += Vector3.forward * 2;
            coin.pGOInfo.mTrans.forward = Vector3.back;
            LogicGame.instance.mWutiList.Add(coin);
            // Recording the spawn time here is what drives the 0.1 s throttle above.
            mGenCoinLastTi = curTi;
        }
        
        // 进入低血量状态判断
        if (!pIsLowHP && pHP < 0.15f * pMaxHP)
        {
            pIsLowHP = true;
            OnLowHP();
        }

        // 受伤闪烁时间
        pHurtBlinkTime = HURT_BLINK_TIME;

        if (pHP <= 0)
        {
            pIsDead = true;
            OnDead();
        }
        else
        {
            // Type 3 bullets get no hurt effect here, matching their separate position source
            // above.
            if (blt.mBulletTypeId != 3)
            {
                // 简单受击特效
                GOInfo hurtEffects = LogicGOCache.instance.GetGOInfoIns(10, 1f);
                hurtEffects.mTrans.position = blt.mGOInfo.mTrans.position;
                if (hurtEffects.mPS == null)
                {
                    // The particle system is looked up on the first child once and cached on the
                    // pooled GOInfo for later hits.
                    hurtEffects.mPS = hurtEffects.mTrans.GetChild(0).GetComponent<ParticleSystem>();
                }
                hurtEffects.mPS.Play(true);
            }
        }
    }

    /// <summary>
    /// 死亡调用
    /// </summary>
    public override void OnDead()
    {
        // No score or drop logic runs on this target's death, unlike the other enemies.
        base.OnDead();

        // 死亡特效
        GOInfo dieEffects = LogicGOCache.instance.GetGOInfoIns(50, 3f);
        dieEffects.mTrans.position = pGOInfo.mTrans.position;
        var dieEffectsPS = dieEffects.mTrans.GetComponent<ParticleSystem>();
        dieEffectsPS.Play(true);

        // 死亡声音
        SoundParam sp = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        sp.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(sp);

        // 镜头震动
        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);
        // 移除
        DoDestroy();
    }

    /// <summary>
    /// 拷贝自己
    /// </summary>
    /// <returns>拷贝的实例</returns>
    public override EnemyBase CopySelf()
    {
        return new EnemyYuanbao(pBehavior, pHP);
    }

    /// <summary>
    /// 逻辑更新
    /// </summary>
    /// <param name='deltaTime'>
    /// 间隔时间.
    /// </param>
    public override void DoUpdate(float deltaTime)
    {

        base.DoUpdate(deltaTime);

        // 向玩家方向移动
        mNextMovePos += Vector3.forward * deltaTime * 3;

        if (pSkillState == 0)
        {
            pSkillStateTimeElapse += deltaTime;

            // State 0 moves the target 8 units/s along -z for 3 s, about 24 units.
            pGOInfo.mTrans.position += Vector3.back * deltaTime * 8f;

            if (pSkillStateTimeElapse > 3f)
            {
                pSkillState = 1;
                pSkillStateTimeElapse = 0;
            }
        }
        else if (pSkillState == 1)
        {
            pSkillStateTimeElapse += deltaTime;

            if (pSkillStateTimeElapse > 2.2f)
            {
                pSkillState = 2;
                pSkillStateTimeElapse = 0;

                // Integer Random.Range excludes its upper bound, so the target is column 1 to 5
                // and row 1 to 3.
                mNextMovePos = LogicGame.instance.GetPostionByScreenXY(Random.Range(1, (7-1)), Random.Range(1, (4-1+1)));
            }
        }
        else if (pSkillState == 2)
        {
            pSkillStateTimeElapse += deltaTime;

            float dis = Vector3.Distance(pGOInfo.mTrans.position, mNextMovePos);

            // The target glides at 4.5 units/s until it is within 0.3 units, then returns to the
            // 2.2 s wait in state 1.
            if (dis > 0.3f)
            {
                pGOInfo.mTrans.position += (mNextMovePos - pGOInfo.mTrans.position).normalized * deltaTime * 4.5f;
            }
            else
            {
                pSkillState = 1;
                pSkillStateTimeElapse = 0;
            }
        }

        // 超过存活时间
        if (pLiveTime > mMaxLiveTime)
        {
            // Lifetime expiry goes through OnDead, so the effect, sound and camera shake still
            // play.
            pIsDead = true;
            OnDead();
        }
    }

    #endregion
}
