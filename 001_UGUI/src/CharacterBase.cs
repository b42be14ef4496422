using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's craft. LogicGame flies it through take-off; in combat (DoUpdate) it follows the
/// pointer target set by the battle page, takes hits, and plays the shield and special-attack
/// skills.
/// </summary>
public class CharacterBase
{
    #region 构造方法

    /// <summary>
    /// The craft is placed as soon as it is made: LogicGame reads its position right after.
    /// </summary>
    public CharacterBase()
    {
        DoInit();
    }

    #endregion

    #region 常量

    private const int CRAFT_GO_ID = 20;

    /// <summary>
    /// Shield effect, on the craft while the shield lasts.
    /// </summary>
    private const int SHIELD_GO_ID = 39;

    /// <summary>
    /// Energy effect, on the craft while the special attack lasts.
    /// </summary>
    private const int JUNENG_GO_ID = 43;

    /// <summary>
    /// Falling fireball of the special attack (WutiBisha).
    /// </summary>
    private const int BISHA_GO_ID = 38;

    /// <summary>
    /// Piercing shot of the special attack (WutiXNBlt).
    /// </summary>
    private const int XN_BLT_GO_ID = 109;

    /// <summary>
    /// Big blast, played where the craft dies.
    /// </summary>
    private const int DEAD_EFFECT_GO_ID = 50;

    private const float BASE_MAX_HP = 100f;

    /// <summary>
    /// Height of the take-off start; the dive ends at 38.
    /// </summary>
    private const float TAKE_OFF_HEIGHT = 53f;

    private const float SKILL_DEFENSE_TIME = 5f;

    private const float SKILL_ANGRY_TIME = 3f;

    /// <summary>
    /// Seconds between two volleys of the special attack.
    /// </summary>
    private const float SKILL_ANGRY_WAVE_TIME = 0.5f;

    /// <summary>
    /// Fireballs start this high above the play plane.
    /// </summary>
    private const float BISHA_HEIGHT = 30f;

    /// <summary>
    /// Invincible seconds after a revive.
    /// </summary>
    private const float RELIVE_INVINCIBLE_TIME = 3f;

    /// <summary>
    /// Touching enemy bodies hurts the craft at most once per this many seconds.
    /// </summary>
    private const float BODY_HURT_INTERVAL = 0.5f;

    /// <summary>
    /// The craft closes this share of the gap to the pointer per second, at least MIN_MOVE_SPEED.
    /// </summary>
    private const float FOLLOW_RATE = 12f;

    private const float MIN_MOVE_SPEED = 6f;

    /// <summary>
    /// Degrees of roll per unit of sideways speed, up to MAX_ROLL.
    /// </summary>
    private const float ROLL_PER_SPEED = 1.2f;

    private const float MAX_ROLL = 25f;

    #endregion

    #region 私有数据

    private GOInfo mGOInfo;
    private bool mIsDead;
    private float mHP;
    private float mMaxHP;
    private float mCollisionSize;
    private Vector3 mCraftPos;
    private float mHurtBlinkTime;
    private float mSkillAngryTime;
    private float mSkillDefenseTime;
    private int mSkillState;
    private List<Renderer> mRenderers = new List<Renderer>();
    private List<Shader> mRenderersOldShader = new List<Shader>();

    private float mInvincibleTime;
    private float mAngryWaveTi;
    private float mBodyHurtTi;
    private GOInfo mDefenseGOInfo;
    private GOInfo mJuNengGOInfo;

    #endregion

    #region 公有属性

    public GOInfo pGOInfo { get { return mGOInfo; } set { mGOInfo = value; } }
    public bool pIsDead { get { return mIsDead; } set { mIsDead = value; } }
    public float pHP { get { return mHP; } set { mHP = value; } }
    public float pMaxHP { get { return mMaxHP; } set { mMaxHP = value; } }
    public float pCollisionSize { get { return mCollisionSize; } set { mCollisionSize = value; } }

    /// <summary>
    /// Where the craft is; DoUpdate and the take-off move this and copy it to the model.
    /// </summary>
    public Vector3 pCraftPos { get { return mCraftPos; } set { mCraftPos = value; } }

    public float pHurtBlinkTime { get { return mHurtBlinkTime; } set { mHurtBlinkTime = value; } }

    /// <summary>
    /// Time left of the special attack.
    /// </summary>
    public float pSkillAngryTime { get { return mSkillAngryTime; } set { mSkillAngryTime = value; } }

    /// <summary>
    /// Time left of the shield; setting it to 0 ends the shield and its effect at once.
    /// </summary>
    public float pSkillDefenseTime
    {
        get { return mSkillDefenseTime; }
        set
        {
            mSkillDefenseTime = value;
            if (mSkillDefenseTime <= 0f)
            {
                StopDefenseEffect();
            }
        }
    }

    public int pSkillState { get { return mSkillState; } set { mSkillState = value; } }
    public List<Renderer> pRenderers { get { return mRenderers; } }
    public List<Shader> pRenderersOldShader { get { return mRenderersOldShader; } }

    #endregion

    #region 生命周期

    /// <summary>
    /// Takes the model and places it above the screen's bottom centre, so the take-off dive along
    /// the camera's forward lands it there.
    /// </summary>
    public void DoInit()
    {
        mIsDead = false;
        mMaxHP = BASE_MAX_HP * (1f + LogicGame.instance.pTechnoHpMul);
        mHP = mMaxHP;
        mCollisionSize = 0.5f;
        mHurtBlinkTime = 0f;
        mSkillAngryTime = 0f;
        mSkillDefenseTime = 0f;
        mSkillState = 0;
        mInvincibleTime = 0f;
        mAngryWaveTi = 0f;
        mBodyHurtTi = 0f;

        mGOInfo = LogicGOCache.instance.GetGOInfoIns(CRAFT_GO_ID);

        // The camera looks straight down, so the start lies above the landing point.
        Vector3 landPos = LogicGame.instance.GetPostionByScreenXY(3, 7);
        mCraftPos = new Vector3(landPos.x, TAKE_OFF_HEIGHT, landPos.z);
        mGOInfo.mTrans.position = mCraftPos;
        mGOInfo.mTrans.rotation = Quaternion.identity;

        EnemyBase.LoadRenderers(mGOInfo.mTrans, mRenderers, mRenderersOldShader);

        LogicGame.instance.pBattlePage.RefreshHPUI(mMaxHP, mHP);
    }

    /// <summary>
    /// Combat frame: scroll with the screen, follow the pointer while dragging, run the skills.
    /// </summary>
    public void DoUpdate(float deltaTime)
    {
        mCraftPos += Vector3.forward * deltaTime * 3f;

        if (!mIsDead)
        {
            UpdateMove(deltaTime);
            UpdateSkill(deltaTime);
        }

        mGOInfo.mTrans.position = mCraftPos;

        if (!mIsDead)
        {
            UpdateBodyHurt(deltaTime);
        }

        if (mInvincibleTime > 0f)
        {
            mInvincibleTime -= deltaTime;
        }

        mHurtBlinkTime = EnemyBase.UpdateHurtBlink(mHurtBlinkTime, deltaTime, mRenderers, mRenderersOldShader);
    }

    /// <summary>
    /// Gives every object back; a second call does nothing.
    /// </summary>
    public void DoDestroy()
    {
        StopJuNeng();
        StopDefenseEffect();

        if (mGOInfo != null)
        {
            mHurtBlinkTime = 0f;
            EnemyBase.RestoreShaders(mRenderers, mRenderersOldShader);
            mRenderers.Clear();
            mRenderersOldShader.Clear();

            LogicGOCache.instance.DelGOIns(mGOInfo);
            mGOInfo = null;
        }
    }

    #endregion

    #region 对外接口

    public bool IfCanFire()
    {
        return !mIsDead && !LogicGame.instance.IfPlayStartAnimaState();
    }

    /// <summary>
    /// Whether enemy shots and pickups touch the craft at all; the shield and the revive grace
    /// are checked in OnHurt.
    /// </summary>
    public bool IfCanHurt()
    {
        return !mIsDead && !LogicGame.instance.IfPlayStartAnimaState();
    }

    public bool IsPlayingSkillDefense()
    {
        return mSkillDefenseTime > 0f;
    }

    /// <summary>
    /// A hit: ignored while invincible, dodged at the pCharacterMissMul chance.
    /// </summary>
    public void OnHurt(float hurt)
    {
        if (mIsDead || IsInvincible())
        {
            return;
        }

        if (Random.Range(0f, 1f) < LogicGame.instance.pCharacterMissMul)
        {
            return;
        }

        mHP -= hurt;
        mHurtBlinkTime = EnemyBase.HURT_BLINK_TIME;

        LogicGame.instance.pBattlePage.NewPlayerDropHPTxtUI(mGOInfo.mTrans, "-" + hurt.ToString("F0"), 40);
        LogicGame.instance.pBattlePage.RefreshHPUI(mMaxHP, mHP);

        if (mHP <= 0f && !LogicGame.instance.mCharacterDeathless)
        {
            OnDead();
        }
    }

    /// <summary>
    /// Back to full HP where the craft fell, briefly invincible.
    /// </summary>
    public bool Relive()
    {
        if (!mIsDead)
        {
            return false;
        }

        mIsDead = false;
        mHP = mMaxHP;
        mInvincibleTime = RELIVE_INVINCIBLE_TIME;
        mGOInfo.mGO.SetActive(true);
        mGOInfo.mTrans.position = mCraftPos;
        LogicGame.instance.pPointerPos = mCraftPos;

        LogicGame.instance.pBattlePage.RefreshHPUI(mMaxHP, mHP);
        return true;
    }

    /// <summary>
    /// The shield: invincible while it lasts; enemy shots within its reach turn into coins.
    /// </summary>
    public void PlaySkillDefense()
    {
        mSkillDefenseTime = SKILL_DEFENSE_TIME;

        if (mDefenseGOInfo == null)
        {
            mDefenseGOInfo = LogicGOCache.instance.GetGOInfoIns(SHIELD_GO_ID, -1f, mGOInfo.mTrans);
        }
    }

    /// <summary>
    /// The full-screen special attack: while it lasts the craft gathers energy and every volley
    /// drops fireballs over the screen and sends a row of piercing shots up every column.
    /// </summary>
    public void PlaySkillAngry()
    {
        mSkillAngryTime = SKILL_ANGRY_TIME;
        mAngryWaveTi = 0f;

        if (mJuNengGOInfo == null)
        {
            mJuNengGOInfo = LogicGOCache.instance.GetGOInfoIns(JUNENG_GO_ID, -1f, mGOInfo.mTrans);
        }
    }

    /// <summary>
    /// Ends the energy effect of the special attack.
    /// </summary>
    public void StopJuNeng()
    {
        if (mJuNengGOInfo != null)
        {
            LogicGOCache.instance.DelGOIns(mJuNengGOInfo);
            mJuNengGOInfo = null;
        }
    }

    #endregion

    #region 私有方法

    private bool IsInvincible()
    {
        return mSkillDefenseTime > 0f || mInvincibleTime > 0f;
    }

    private void UpdateMove(float deltaTime)
    {
        float sideSpeed = 0f;
        if (LogicGame.instance.pIsDrag)
        {
            Vector3 pointer = LogicGame.instance.pPointerPos;
            Vector3 gap = new Vector3(pointer.x - mCraftPos.x, 0f, pointer.z - mCraftPos.z);
            float dis = gap.magnitude;
            if (dis > 0f)
            {
                float step = Mathf.Max(dis * FOLLOW_RATE, MIN_MOVE_SPEED) * deltaTime;
                if (step > dis)
                {
                    step = dis;
                }
                mCraftPos += gap.normalized * step;
                if (deltaTime > 0f)
                {
                    sideSpeed = gap.normalized.x * step / deltaTime;
                }
            }
        }

        // The craft banks into sideways moves; forward stays +z, which the guns fire along.
        float roll = Mathf.Clamp(-sideSpeed * ROLL_PER_SPEED, -MAX_ROLL, MAX_ROLL);
        mGOInfo.mTrans.rotation = Quaternion.Euler(0f, 0f, roll);
    }

    private void UpdateSkill(float deltaTime)
    {
        if (mSkillDefenseTime > 0f)
        {
            mSkillDefenseTime -= deltaTime;
        }
        if (mSkillDefenseTime <= 0f)
        {
            mSkillDefenseTime = 0f;
            StopDefenseEffect();
        }

        if (mSkillAngryTime > 0f)
        {
            mSkillAngryTime -= deltaTime;
            mAngryWaveTi -= deltaTime;
            if (mAngryWaveTi <= 0f)
            {
                mAngryWaveTi = SKILL_ANGRY_WAVE_TIME;
                FireAngryWave();
            }

            if (mSkillAngryTime <= 0f)
            {
                mSkillAngryTime = 0f;
                StopJuNeng();
            }
        }
    }

    /// <summary>
    /// An enemy body within reach on the XZ plane hurts the craft like one shot. The yuanbao
    /// bonus enemy (320) is only there to be shot for coins.
    /// </summary>
    private void UpdateBodyHurt(float deltaTime)
    {
        if (mBodyHurtTi > 0f)
        {
            mBodyHurtTi -= deltaTime;
            return;
        }

        List<EnemyBase> enemies = LogicGame.instance.mEnemyActiveList;
        for (int i = enemies.Count - 1; i >= 0; i--)
        {
            EnemyBase e = enemies[i];
            if (e.pIsDead || !e.IfCanHurt() || e.pId == 320)
            {
                continue;
            }
            Vector3 gap = e.pGOInfo.mTrans.position - mCraftPos;
            gap.y = 0f;
            if (gap.magnitude < e.pCollisionSize + mCollisionSize)
            {
                mBodyHurtTi = BODY_HURT_INTERVAL;
                OnHurt(1f * LogicGame.instance.pCharacterHurtParam);
                return;
            }
        }
    }

    private void FireAngryWave()
    {
        for (int x = 0; x < 7; x++)
        {
            WutiXNBlt blt = new WutiXNBlt();
            blt.DoInit(XN_BLT_GO_ID);
            blt.pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(x, 8);
            blt.pGOInfo.mTrans.forward = Vector3.forward;
            LogicGame.instance.mWutiList.Add(blt);

            WutiBisha bisha = new WutiBisha();
            bisha.DoInit(BISHA_GO_ID);
            bisha.pGOInfo.mTrans.position = LogicGame.instance.GetPostionByScreenXY(x, Random.Range(0, 8)) + Vector3.up * BISHA_HEIGHT;
            LogicGame.instance.mWutiList.Add(bisha);
        }
    }

    private void OnDead()
    {
        mIsDead = true;
        mHP = 0f;
        mSkillAngryTime = 0f;
        mSkillDefenseTime = 0f;
        mInvincibleTime = 0f;
        StopJuNeng();
        StopDefenseEffect();

        GOInfo deadEffect = LogicGOCache.instance.GetGOInfoIns(DEAD_EFFECT_GO_ID, 3f);
        deadEffect.mTrans.position = mGOInfo.mTrans.position;
        deadEffect.mTrans.GetComponent<ParticleSystem>().Play(true);

        SoundParam sp = new SoundParam(new SoundContent("Monster/die", ESoundType.Game));
        sp.pAutoDestroy = true;
        AudioSystem.instance.pSound.PlaySound(sp);

        CameraMgr.instance.ShakeCamera(0.28f, 0.2f);

        mHurtBlinkTime = 0f;
        EnemyBase.RestoreShaders(mRenderers, mRenderersOldShader);
        mGOInfo.mGO.SetActive(false);

        LogicGame.instance.ShowReLive();
    }

    private void StopDefenseEffect()
    {
        if (mDefenseGOInfo != null)
        {
            LogicGOCache.instance.DelGOIns(mDefenseGOInfo);
            mDefenseGOInfo = null;
        }
    }

    #endregion
}
