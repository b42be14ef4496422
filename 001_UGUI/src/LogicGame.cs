/*
 * Holds the shared battle state of one LogicGame object, reached through a lazily created,
 * lock-guarded singleton, and exposes most of it through plain get/set properties. The pickup
 * methods add to the run's score and loot counters and push each change straight to the battle
 * page. mBattlePage and mCharacter must therefore be set before those methods are called. The
 * system-dialog callback turns button presses on revive and item-purchase prompts into relive
 * requests, diamond purchases, mission resume or game end. A helper maps a cell of a 7-by-9 screen
 * grid onto a world point through the main camera.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class LogicGame : ISysMsgDlg
{
    /// <summary>
    /// Volatile so that the unlocked null check in instance sees a fully built object written by
    /// another thread.
    /// </summary>
    private static volatile LogicGame mInstance = null;
    private static readonly object mSyncRoot = new System.Object();
    /// <summary>
    /// Dispatches on msgID first and btnID second, and returns false on the early-exit paths below
    /// and true everywhere else, including unknown message ids.
    /// </summary>
    bool ISysMsgDlg.OnSysMsgDlg(UGUI.UIPageCore page, int msgID, int btnID, object userData)
    {
        if (1 == msgID)
        {
            if (4 == btnID)
            {
                // Buttons 4 and 8 take the same relive path; when the request does not succeed,
                // the method returns false before m_IsReLiveUI is cleared, so the revive prompt
                // state stays set.
                if (EPayResultCode.PC_SUCCESS != RequestReLive())
                {
                    return false;
                }
            }
            else if (8 == btnID)
            {
                if (EPayResultCode.PC_SUCCESS != RequestReLive())
                {
                    return false;
                }
            }
            else if (9 == btnID)
            {
                // Opening the revive gift page also returns early and leaves m_IsReLiveUI
                // untouched.
                LogicGiftSystem.instance.ShowGiftPage(EGiftID.Revive, EGiftID.None);
                return false;
            }
            else if (5 == btnID)
            {
                // Button 5 gives up the revive, and the flag is cleared before FinishGame(false)
                // runs.
                m_IsReLiveUI = false;
                FinishGame(false);
            }

            // Reached after a successful relive, after the give-up path or for any other button
            // id; each of these leaves the revive prompt state off.
            m_IsReLiveUI = false;
        }
        else if (2 == msgID)
        {
            if (5 == btnID)
            {
                // Cancelling resumes the mission by passing false to PauseMission and tells the
                // player that nothing was bought.
                LogicGame.instance.PauseMission(false, 2f, true);
                UI.UIPageSystem.instance.pFloatTips.Show_GT("Buy.Item.CancelBuy.NoName");
            }
            else
            {
                // Buys 3 units paid in diamonds. A diamond shortage returns false at once. Any
                // result other than PC_SUCCESS or PC_NO_DIAMOND falls through to return true with
                // no tip and no resume.
                EPayResultCode ret = LogicBuySystem.instance.BuyItem(PlayerArchiveMgr.HUDUN_ITEM_ID, EItemType.Hudun, 3, EPayType.Diamond);
                if (ret == EPayResultCode.PC_NO_DIAMOND)
                {
                    return false;
                }
                if (EPayResultCode.PC_SUCCESS == ret)
                {
                    UI.UIPageSystem.instance.pFloatTips.Show_GT("Buy.Item.Succeed.NoName");

                    // pBattlePage can be null here, so only the UI refresh is guarded; the resume
                    // below still runs either way.
                    if (null != pBattlePage)
                    {
                        pBattlePage.RefreshSkillCntUI();
                        pBattlePage.RefrashShowGift();
                    }

                    LogicGame.instance.PauseMission(false, 2f, true);
                }
            }
        }
        else if (3 == msgID)
        {
            if (5 == btnID)
            {
                LogicGame.instance.PauseMission(false, 2f, true);
                UI.UIPageSystem.instance.pFloatTips.Show_GT("Buy.Item.CancelBuy.NoName");
            }
            else
            {
                // Same flow as the msgID 2 branch, only with the other item id and item type.
                EPayResultCode ret = LogicBuySystem.instance.BuyItem(PlayerArchiveMgr.DAZHAO_ITEM_ID, EItemType.Dazhao, 3, EPayType.Diamond);
                if (ret == EPayResultCode.PC_NO_DIAMOND)
                {
                    return false;
                }
                if (EPayResultCode.PC_SUCCESS == ret)
                {
                    UI.UIPageSystem.instance.pFloatTips.Show_GT("Buy.Item.Succeed.NoName");

                    if (null != pBattlePage)
                    {
                        pBattlePage.RefreshSkillCntUI();
                        pBattlePage.RefrashShowGift();
                    }

                    LogicGame.instance.PauseMission(false, 2f, true);
                }
            }
        }

        return true;
    }

	// public fields
	public bool mCharacterDeathless = false;
    // private fields
    #region NewBattle

    #region VariableData
    private EBattleMode mBattleMode;
    string mBgMusic;

    GOInfo mClouds;

    // 试用的枪械
    bool mIfProbationGun = false;
    /// <summary>
    /// Default trial gun id; it can be replaced through pProbationGunId.
    /// </summary>
    uint mProbationGunId = 30007;
    bool mIfRequestGunProbation = false;
    uint mTrueGunId;
    public bool mIfRequestInvincible = false;
    bool mIfShowRating = false;

    public uint mGet3StarCnt = 0;

    bool promptSkillTween = false;
    public uint mCurMissionWaveChestCnt = 0;
    public bool ifUnlockNext = false;
    public bool ifWin = false;

    bool mIfToShowStartFight = true;

    public List<int> mOnStartBulleTypeIdList = new List<int>();

    public bool ifDelayShowFinishMission = false;

    public bool ifPlayGoogleAdOnFinish = false;

	public float mTotalDamageTest = 0;

	#region Draw_Property

	float mBaseDamage;
	float mBaseSpeed;
	float mBaseBetweenTi;

	// 主角数值修改
	float mCharacterCriticalChange;
	float mCharacterCriticalMul;
	float mCharacterMissMul;
	float mCharacterCoinMul;
	float mTechnoHpMul;
	float mTechnoDamageMul;
	float mTechnoDropMul;
	float mCharacterHurtParam;
	float mEnemyHpMul;

	#endregion Draw_Property

	#region CraftData

	uint mCurCraftFireLv;
	bool mIfFirstPass = false;
	// 暂存旧的武器等级,用于5级突破提示
	uint mOldCraftFireLvBeforeMax = 0;
	float mCraftFireMaxLvlTime = 0;
	#endregion

	#region Revive
	private bool  m_IsReLiveUI = false;
	private uint m_ReLiveCnt = 0;
	#endregion

	private ItemInfo mCurMissionInfo;
    private UIPBattleMenu mBattlePage;
    private bool mStopUpdate;
    /// <summary>
    /// Stage counter that starts at 0 in the constructor; values below 3 count as start-animation
    /// stages in IfPlayStartAnimaState.
    /// </summary>
    private int mUpdateState;
    public float mUpdateStateTimeElapse;

    bool haveShowFirstGameTeach = false;
    bool haveShowFirstGift = false;

    // logic data
    private float mFlightSpeedUpClouds;
	private CharacterBase mCharacter;
	public List<BulletBase> mBulletList = new List<BulletBase>();
    public List<EnemyBase> mEnemyActiveList = new List<EnemyBase>();
    private List<EnemyBase> mEnemyReadyList = new List<EnemyBase>();

    private List<EnemyReadyRule> mEnemyReadyRuleList = new List<EnemyReadyRule>();

    public List<WutiBase> mWutiList = new List<WutiBase>();
	public List<PetBase> mPetList = new List<PetBase>();


	// controller data
    // pos
	private Vector3 mTopPos;
	private Vector3 mBottomPos;

	private Vector3 mPointerPos;

	private bool mIsDrag;
    private float mLastBeginDragTime = 0;

	private List<GOInfo> mPlaneList = new List<GOInfo>();
    private int mCurIdx;
	private float mDisToPointer;


    private Vector3 mMoveTowars;
    private Vector3 mTowars;
    private float mRotateSpeed;

    private float mEndlessTimeElapse;

    private float mGameTimeElapse;

    private float mAllEnemyCnt;
    private float mKilledEnemyCnt;
    private uint mScore;

    public byte mStarCnt;

    public uint mBaseCoinCnt;
    public uint mBaseCrystalCnt;
    public uint mBaseFragmentCnt;

    private uint mCoin;
    private uint mChest;
    private uint mCrystal;
    private uint mFragment;

    private float mShowFinishPageDelayTime;

    // public fields
    public int pNewPlayerGameFlag;
    // private fields
    private bool mWasPlayStartClickSound = false;
    private bool mWasCheckAndShowYuanbao = false;
    // properties
    public EBattleMode pBattleMode { get { return mBattleMode; } set { mBattleMode = value; } }
    public string pBgMusic { get { return mBgMusic; } set { mBgMusic = value; } }
    public bool pIfProbationGun { get { return mIfProbationGun; } set { mIfProbationGun = value; } }
    public uint pProbationGunId { get { return mProbationGunId; } set { mProbationGunId = value; } }
    public uint pTrueGunId { get { return mTrueGunId; } set { mTrueGunId = value; } }

    public float pBaseDamage { get { return mBaseDamage; } set { mBaseDamage = value; } }
    public float pBaseSpeed { get { return mBaseSpeed; } set { mBaseSpeed = value; } }
    public float pBaseBetweenTi { get { return mBaseBetweenTi; } set { mBaseBetweenTi = value; } }

    public float pCharacterCriticalChange { get { return mCharacterCriticalChange; } set { mCharacterCriticalChange = value; } }
    public float pCharacterCriticalMul { get { return mCharacterCriticalMul; } set { mCharacterCriticalMul = value; } }
    public float pCharacterMissMul { get { return mCharacterMissMul; } set { mCharacterMissMul = value; } }
    public float pCharacterCoinMul { get { return mCharacterCoinMul; } set { mCharacterCoinMul = value; } }
    public float pTechnoHpMul { get { return mTechnoHpMul; } set { mTechnoHpMul = value; } }
    public float pTechnoDamageMul { get { return mTechnoDamageMul; } set { mTechnoDamageMul = value; } }
    public float pTechnoDropMul { get { return mTechnoDropMul; } set { mTechnoDropMul = value; } }
    public float pCharacterHurtParam { get { return mCharacterHurtParam; } set { mCharacterHurtParam = value; } }
    public float pEnemyHpMul { get { return mEnemyHpMul; } set { mEnemyHpMul = value; } }

    /// <summary>
    /// The setter always calls OnCraftFireLvlChange with the previous and new levels, even when
    /// they are equal, so assigning the same level still runs the change handler.
    /// </summary>
    public uint pCurCraftFireLv { 
        get { 
            return mCurCraftFireLv; 
        } 
        set {
            uint oldValue = mCurCraftFireLv;

            mCurCraftFireLv = value;

            OnCraftFireLvlChange(oldValue, mCurCraftFireLv);
        } 
    }

    public bool pIfFirstPass { get { return mIfFirstPass; } set { mIfFirstPass = value; } }

    public uint pOldCraftFireLvBeforeMax { get { return mOldCraftFireLvBeforeMax; } set { mOldCraftFireLvBeforeMax = value; } }


    public bool pIsReLiveUI {
        get { return m_IsReLiveUI; } 
        set { m_IsReLiveUI = value; }
    }

    public uint pReLiveCnt
    {
        get { return m_ReLiveCnt; }
        set { m_ReLiveCnt = value; }
    }

    public ItemInfo pCurMissionInfo { get { return mCurMissionInfo; } set { mCurMissionInfo = value; } }
    public UIPBattleMenu pBattlePage { get { return mBattlePage; } }
    public bool pStopUpdate { get { return mStopUpdate; } set { mStopUpdate = value; } }
    public int pUpdateState { get { return mUpdateState; } set { mUpdateState = value; } }

    public bool IfPlayStartAnimaState()
    {
        // True for stages 0, 1 and 2; because the field is an int, negative values also count.
        return mUpdateState < 3;
    }

	public CharacterBase pCharacter { get { return mCharacter; } set { mCharacter = value; } }

	public Vector3 pTopPos { get { return mTopPos; } set { mTopPos = value; } }
    public Vector3 pBottomPos { get { return mBottomPos; } set { mBottomPos = value; } }

    public Vector3 pPointerPos { get { return mPointerPos; } set { mPointerPos = value; } }

    public bool pIsDrag { get { return mIsDrag; } set { mIsDrag = value; } }

    public float pLastBeginDragTime { get { return mLastBeginDragTime; } set { mLastBeginDragTime = value; } }

    public float pDisToPointer { get { return mDisToPointer; } set { mDisToPointer = value; } }
    public Vector3 pMoveTowars { get { return mMoveTowars; } set { mMoveTowars = value; } }
    public Vector3 pTowars { get { return mTowars; } set { mTowars = value; } }
    public float pRotateSpeed { get { return mRotateSpeed; } set { mRotateSpeed = value; } }
    public float pEndlessTimeElapse { get { return mEndlessTimeElapse; } set { mEndlessTimeElapse = value; } }

    public float pGameTimeElapse { get { return mGameTimeElapse; } set { mGameTimeElapse = value; } }
    public float pAllEnemyCnt { get { return mAllEnemyCnt; } set { mAllEnemyCnt = value; } }
    public float pKilledEnemyCnt { get { return mKilledEnemyCnt; } set { mKilledEnemyCnt = value; } }
    /// <summary>
    /// Fraction of enemies killed, e.g. 3 killed of 12 gives 0.25; with no enemies counted it
    /// reports 1 rather than dividing by zero.
    /// </summary>
    public float pKilledEnemyCntRatio { get { return mAllEnemyCnt > 0? (mKilledEnemyCnt / mAllEnemyCnt) : 1; } }

    public uint pScore { get { return mScore; } set { mScore = value; } }

    public uint pCoin { get { return mCoin; } set { mCoin = value; } }
    public uint pChest { get { return mChest; } set { mChest = value; } }
    public uint pCrystal { get { return mCrystal; } set { mCrystal = value; } }
    public uint pFragment { get { return mFragment; } set { mFragment = value; } }


    // methods
    public void AddScore(uint add)
    {
        // Each call counts as one kill, whatever the size of add, so the kill ratio depends on
        // AddScore being called once per enemy.
        mKilledEnemyCnt++;

        mScore += add;

        // Passes both the new total and the increment so the page can show the running score and
        // the gain.
        mBattlePage.RefreshScoreUI(mScore, add);
    }

    public void AddCoin(uint add, Vector3 bornPos)
    {
        // Coins are the only loot whose running total is pushed to the page, together with
        // bornPos; the floating text is anchored on the character's transform, not on bornPos.
        mCoin += add;

        mBattlePage.RefreshCoinUI(mCoin, add, bornPos);
        mBattlePage.NewPickUpItemTxtUI(PlayerArchiveMgr.COIN_ITEM_ID, mCharacter.pGOInfo.mTrans, "×" + add.ToString(), 80);
    }

    /// <summary>
    /// Only the counter and the floating pickup text change; unlike AddCoin, bornPos is ignored and
    /// no total is refreshed.
    /// </summary>
    public void AddChest(uint add, Vector3 bornPos)
    {
        //宝箱不做奖励
        mChest += add;

        mBattlePage.NewPickUpItemTxtUI(PlayerArchiveMgr.CHEST_ITEM_ID, mCharacter.pGOInfo.mTrans, "×" + add.ToString(), 80);
    }

    /// <summary>
    /// Same pattern as AddChest: the counter and the pickup text change, and bornPos is ignored.
    /// </summary>
    public void AddCrystal(uint add, Vector3 bornPos)
    {
        mCrystal += add;

        mBattlePage.NewPickUpItemTxtUI(PlayerArchiveMgr.CRYSTAL_ITEM_ID, mCharacter.pGOInfo.mTrans, "×" + add.ToString(), 80);
    }

    public void AddFragment(uint add, Vector3 bornPos)
    {
        mFragment += add;

        mBattlePage.NewPickUpItemTxtUI(PlayerArchiveMgr.GUN_FRAGMENT_ITEM_ID, mCharacter.pGOInfo.mTrans, "×" + add.ToString(), 80);
    }

    public Vector3 GetPostionByScreenXY(int x, int y)
    {
        // Splits the screen into 7 columns and 9 rows and takes the centre of cell (x, y), with y
        // counted from the top. For example, on a 1080x1920 screen sw=154 and sh=213, so x=3, y=0
        // gives pX=539 and pY=1810.
        int sw = Screen.width / 7;
        int sh = Screen.height / 9;
        int pX = sw * x + sw / 2;
        int pY = sh * (8 - y) + sh / 2;

        Ray ray = RectTransformUtility.ScreenPointToRay(CameraMgr.instance.pMainCamera, new Vector2(pX, pY));

        Vector3 tPoint = ray.origin;
        // tPoint lies one unit along the ray, so origin.y - tPoint.y is how far the ray drops in y
        // per unit of length.
        tPoint = tPoint + ray.direction.normalized;

        // 找到zloc等于背景的平面一个点就可以求出相似比例
        float tDistance = 37.10f / (ray.origin.y - tPoint.y);

        // Scaling by tDistance moves exactly 37.10 units down in y, which puts the result on the
        // plane 37.10 below the camera origin. A horizontal ray makes the divisor zero and the
        // distance infinite.
        return ray.origin + ray.direction * tDistance;
    }

    #endregion VariableData

    #region Constructing

    public LogicGame()
	{
        // Updates start stopped, so the game loop stays idle until something clears pStopUpdate;
        // bullet type 1 is always the first entry of the start list.
        mStopUpdate = true;
        mOnStartBulleTypeIdList.Add(1);

        mUpdateState = 0;
        mUpdateStateTimeElapse = 0;

        mLastBeginDragTime = 0;

        mShowFinishPageDelayTime = 0;
	}

    /// <summary>
    /// Double-checked locking: the outer check avoids taking the lock once the object exists, and
    /// the inner check stops two threads that both saw null from each creating one.
    /// </summary>
    public static LogicGame instance
    {
        get
        {
            if (mInstance == null)
            {

                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new LogicGame();
                    }
                }
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Reports whether the singleton has been created without creating it, unlike instance.
    /// </summary>
    public static bool isInstanceExist
    {
        get
        {
            return mInstance != null;
        }
    }

    #endregion Constructing

    #endregion NewBattle
}
