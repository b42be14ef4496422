using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every enemy. A rule keeps one instance as a template and LogicGame plays copies made by
/// CopySelf, so the constructor only stores values; DoInit takes the model and places it.
/// Like drops, every enemy drifts forward with the scrolling screen at 3 units per second, so one
/// that stops moving keeps its place on the screen.
/// </summary>
public class EnemyBase
{
    #region 构造方法

    public EnemyBase()
    {
        mInsId = ++sInsIdSeed;
        mModelScale = 1f;
        mMoveSpeedMul = 1f;
        mBltTiMul = 1f;
        mRenderers = new List<Renderer>();
        mRenderersOldShader = new List<Shader>();
    }

    #endregion

    #region 常量

    /// <summary>
    /// Shader swapped in while a hurt blink lasts.
    /// </summary>
    private const string HURT_BLINK_SHADER = "BearFly/HurtBlink";

    /// <summary>
    /// Seconds a hit keeps the hurt blink on.
    /// </summary>
    public const float HURT_BLINK_TIME = 0.1f;

    /// <summary>
    /// Below this share of the max HP the enemy turns low-HP once.
    /// </summary>
    private const float LOW_HP_RATIO = 0.15f;

    /// <summary>
    /// Hit spark, its ParticleSystem on child 0.
    /// </summary>
    private const int HURT_EFFECT_GO_ID = 10;

    #endregion

    #region 私有数据

    private static int sInsIdSeed = 0;

    private static Shader sHurtBlinkShader;

    private GOInfo mGOInfo;
    private bool mIsDead;
    private float mCollisionSize;
    private int mInsId;
    private int mId;
    private int mLMB;
    private int mLv;
    private float mHP;
    private float mMaxHP;
    private float mMoveSpeedMul;
    private float mBltTiMul;
    private float mModelScale;
    private int mBeginPosX;
    private int mBeginPosY;
    private float mTurnToward;
    private bool mIfBoss;
    private int mBehavior;
    private int mSkillState;
    private float mSkillStateTimeElapse;
    private float mBltGenTi;
    private int mBltIdx;
    private int mCanGiveCoinCnt;
    private float mLiveTime;
    private float mHurtBlinkTime;
    private bool mIsLowHP;
    private List<Renderer> mRenderers;
    private List<Shader> mRenderersOldShader;

    #endregion

    #region 公有属性

    public GOInfo pGOInfo { get { return mGOInfo; } set { mGOInfo = value; } }
    public bool pIsDead { get { return mIsDead; } set { mIsDead = value; } }
    public float pCollisionSize { get { return mCollisionSize; } set { mCollisionSize = value; } }

    /// <summary>
    /// Unique per instance.
    /// </summary>
    public int pInsId { get { return mInsId; } }

    /// <summary>
    /// Enemy kind; 320 is the yuanbao bonus enemy, 602 the ore.
    /// </summary>
    public int pId { get { return mId; } set { mId = value; } }

    /// <summary>
    /// Class: 1 little, 2 middle, 3 boss, 0 not a craft (ore, bonus). Crafts leave a wreck.
    /// </summary>
    public int pLMB { get { return mLMB; } set { mLMB = value; } }

    public int pLv { get { return mLv; } set { mLv = value; } }
    public float pHP { get { return mHP; } set { mHP = value; } }
    public float pMaxHP { get { return mMaxHP; } set { mMaxHP = value; } }
    public float pMoveSpeedMul { get { return mMoveSpeedMul; } set { mMoveSpeedMul = value; } }
    public float pBltTiMul { get { return mBltTiMul; } set { mBltTiMul = value; } }
    public float pModelScale { get { return mModelScale; } set { mModelScale = value; } }

    /// <summary>
    /// Screen-grid column of the spawn point.
    /// </summary>
    public int pBeginPosX { get { return mBeginPosX; } set { mBeginPosX = value; } }

    /// <summary>
    /// Screen-grid row of the spawn point.
    /// </summary>
    public int pBeginPosY { get { return mBeginPosY; } set { mBeginPosY = value; } }

    /// <summary>
    /// Yaw at spawn, in degrees.
    /// </summary>
    public float pTurnToward { get { return mTurnToward; } set { mTurnToward = value; } }

    public bool pIfBoss { get { return mIfBoss; } set { mIfBoss = value; } }
    public int pBehavior { get { return mBehavior; } set { mBehavior = value; } }
    public int pSkillState { get { return mSkillState; } set { mSkillState = value; } }
    public float pSkillStateTimeElapse { get { return mSkillStateTimeElapse; } set { mSkillStateTimeElapse = value; } }
    public float pBltGenTi { get { return mBltGenTi; } set { mBltGenTi = value; } }
    public int pBltIdx { get { return mBltIdx; } set { mBltIdx = value; } }
    public int pCanGiveCoinCnt { get { return mCanGiveCoinCnt; } set { mCanGiveCoinCnt = value; } }

    /// <summary>
    /// Seconds since DoInit.
    /// </summary>
    public float pLiveTime { get { return mLiveTime; } set { mLiveTime = value; } }

    public float pHurtBlinkTime { get { return mHurtBlinkTime; } set { mHurtBlinkTime = value; } }
    public bool pIsLowHP { get { return mIsLowHP; } set { mIsLowHP = value; } }
    public List<Renderer> pRenderers { get { return mRenderers; } }
    public List<Shader> pRenderersOldShader { get { return mRenderersOldShader; } }

    #endregion

    #region 虚方法

    /// <summary>
    /// Resets the play state; the subclass then takes its model, places it and scales its HP.
    /// </summary>
    public virtual void DoInit()
    {
        mIsDead = false;
        mLiveTime = 0f;
        mSkillState = 0;
        mSkillStateTimeElapse = 0f;
        mBltGenTi = 0f;
        mHurtBlinkTime = 0f;
        mIsLowHP = false;
    }

    public virtual void DoUpdate(float deltaTime)
    {
        mGOInfo.mTrans.position += Vector3.forward * deltaTime * 3f;
        mLiveTime += deltaTime;

        mHurtBlinkTime = UpdateHurtBlink(mHurtBlinkTime, deltaTime, mRenderers, mRenderersOldShader);
    }

    /// <summary>
    /// Gives the model back to the cache; a second call does nothing.
    /// </summary>
    public virtual void DoDestroy()
    {
        if (mGOInfo != null)
        {
            mHurtBlinkTime = 0f;
            RestoreShaders(mRenderers, mRenderersOldShader);
            mRenderers.Clear();
            mRenderersOldShader.Clear();

            LogicGOCache.instance.DelGOIns(mGOInfo);
            mGOInfo = null;
        }
    }

    /// <summary>
    /// Runs first in every subclass OnDead, while the model is still in place. A craft leaves a
    /// tumbling wreck of its own model.
    /// </summary>
    public virtual void OnDead()
    {
        if (mLMB != 0 && mGOInfo != null)
        {
            WutiEnemyDeadBody body = new WutiEnemyDeadBody();
            body.DoInit(mGOInfo.mGOResId);
            body.pGOInfo.mTrans.position = mGOInfo.mTrans.position;
            body.pGOInfo.mTrans.localScale = mGOInfo.mTrans.localScale;
            LogicGame.instance.mWutiList.Add(body);
        }
    }

    public virtual EnemyBase CopySelf()
    {
        return null;
    }

    public virtual bool IfCanHurt()
    {
        return true;
    }

    public virtual void OnLowHP()
    {
    }

    /// <summary>
    /// Takes a hit. Craft shots (petHurt 0) may crit; every hit gains the tech damage bonus. On the
    /// killing hit pIsDead is already true when OnHurtFallCoin_byHp runs.
    /// </summary>
    public virtual void OnHurt(BulletUnit blt, int petHurt = 0)
    {
        if (mIsDead)
        {
            return;
        }

        float damage = blt.mDamage;
        if (petHurt == 0 && Random.Range(0f, 1f) < LogicGame.instance.pCharacterCriticalChange)
        {
            damage *= LogicGame.instance.pCharacterCriticalMul;
            LogicGame.instance.pBattlePage.NewBaojipTxtUI(mGOInfo.mTrans);
        }
        damage *= 1f + LogicGame.instance.pTechnoDamageMul;
        LogicGame.instance.mTotalDamageTest += damage;

        mHP -= damage;
        if (mHP <= 0f)
        {
            mIsDead = true;
        }

        OnHurtFallCoin_byHp(blt, petHurt);

        if (!mIsLowHP && mHP < LOW_HP_RATIO * mMaxHP)
        {
            mIsLowHP = true;
            OnLowHP();
        }

        mHurtBlinkTime = HURT_BLINK_TIME;

        if (mIsDead)
        {
            OnDead();
        }
        else if (blt.mBulletTypeId != 3)
        {
            // The laser (type 3) shows its own hit effect.
            GOInfo hurtEffects = LogicGOCache.instance.GetGOInfoIns(HURT_EFFECT_GO_ID, 1f);
            hurtEffects.mTrans.position = blt.mGOInfo.mTrans.position;
            if (hurtEffects.mPS == null)
            {
                hurtEffects.mPS = hurtEffects.mTrans.GetChild(0).GetComponent<ParticleSystem>();
            }
            hurtEffects.mPS.Play(true);
        }
    }

    /// <summary>
    /// Hook for enemies that pay out coins as they lose HP.
    /// </summary>
    public virtual void OnHurtFallCoin_byHp(BulletUnit blt, int petHurt = 0)
    {
    }

    #endregion

    #region 对外接口

    /// <summary>
    /// Collects the model's renderers and their shaders, so a hurt blink can be undone.
    /// </summary>
    public void LoadRenderers()
    {
        LoadRenderers(mGOInfo.mTrans, mRenderers, mRenderersOldShader);
    }

    /// <summary>
    /// Collects the renderers under root and their shaders, for enemies and the craft alike.
    /// </summary>
    public static void LoadRenderers(Transform root, List<Renderer> renderers, List<Shader> oldShaders)
    {
        renderers.Clear();
        oldShaders.Clear();

        Renderer[] found = root.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < found.Length; i++)
        {
            renderers.Add(found[i]);
            oldShaders.Add(found[i].material.shader);
        }
    }

    /// <summary>
    /// Counts a hurt blink down: the blink shader while time is left, then the models' own
    /// shaders. Returns the time left.
    /// </summary>
    public static float UpdateHurtBlink(float blinkTime, float deltaTime, List<Renderer> renderers, List<Shader> oldShaders)
    {
        if (blinkTime > 0f)
        {
            blinkTime -= deltaTime;
            if (blinkTime > 0f)
            {
                if (sHurtBlinkShader == null)
                {
                    sHurtBlinkShader = Shader.Find(HURT_BLINK_SHADER);
                }
                for (int i = 0; i < renderers.Count; i++)
                {
                    renderers[i].material.shader = sHurtBlinkShader;
                }
            }
            else
            {
                blinkTime = 0f;
                RestoreShaders(renderers, oldShaders);
            }
        }
        return blinkTime;
    }

    public static void RestoreShaders(List<Renderer> renderers, List<Shader> oldShaders)
    {
        for (int i = 0; i < renderers.Count; i++)
        {
            renderers[i].material.shader = oldShaders[i];
        }
    }

    #endregion
}
