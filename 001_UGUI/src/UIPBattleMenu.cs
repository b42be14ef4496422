/*
 * Drives the in-battle HUD page: it shows score, coins, HP, endless-mode wave progress, skill
 * buttons with cooldown masks, short image and text tips, and three pools of floating
 * world-anchored texts. OnCreateChild must run first, because it resolves every child control and
 * wires the pointer callbacks that the other methods rely on. Game logic calls the public Refresh,
 * Show and New methods. OnTick then counts cooldowns down and advances the floating texts each
 * frame, but only while the active battle mode is updating. Touches on the drag area are projected
 * from screen space into a world point and written into LogicGame's pointer and movement fields.
 * All button clicks go through a single dispatcher that compares the clicked GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;
using UGUI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIPBattleMenu : UIPageCore
{
    /// <summary>
    /// Screen size captured at each pointer-down on the drag area; UIDrag clamps dragged positions
    /// to these values, so they are only meaningful after UIPointerDown has run.
    /// </summary>
    private float mScreenWidth;
    private float mScreenHeight;

    /// <summary>
    /// True from an accepted pointer-down on the drag area (character alive) until the next
    /// pointer-up or StopShoot call.
    /// </summary>
    public bool pIsPointerDown
    {
        get
        {
            return mIsPointerDown;
        }
    }

    /// <summary>
    /// UIPointerClick matches clicks against this field's GameObject, while the click listener is
    /// hooked only in OnCreateChild, so a button assigned here gets no click callback from this
    /// class.
    /// </summary>
    public UIButton pBtnSkillDefense
    {
        get
        {
            return mBtnSkillDefense;
        }
        set
        {
            mBtnSkillDefense = value;
        }
    }

    public UIButton pBtnSkillAngry
    {
        get
        {
            return mBtnSkillAngry;
        }
        set
        {
            mBtnSkillAngry = value;
        }
    }

    /// <summary>
    /// Static, so it applies to every instance; true puts the movement target right under the
    /// touch, false keeps the touch's initial offset from the target so dragging moves it
    /// relatively.
    /// </summary>
    public static bool sDirectControl = true;
    /// <summary>
    /// Screen-space offset from the touch to the target's screen position, stored on pointer-down
    /// in relative mode and added to every later drag position.
    /// </summary>
    private Vector2 mRelativeVec2 = Vector2.zero;

    private UIButton mBtnPause;
    private UIButton mBtnBack;
    private UIButton mBtnReplay;
    private UIButton mBtnRelive;

    // left top//
    private UIText mTxtKillScore;
    /// <summary>
    /// Reusable "+n" score texts cloned from mTxtAddScore; a text rejoins this pool 0.7 s after it
    /// was shown, and a clone is made when the pool is empty.
    /// </summary>
    private List<UIText> mAddScoreTxtCacheList = new List<UIText>();
    private UIText mTxtAddScore;
    private UIText mTxtCoin;
    /// <summary>
    /// Reusable flying coin images; CallbackMoveCoin puts an image back when its move tween
    /// finishes.
    /// </summary>
    private List<UIImage> mCoinImgCacheList = new List<UIImage>();
    private UIImage mImgCoinMove;
    /// <summary>
    /// Coin totals queued in pickup order, one per coin still flying; each landing coin pops the
    /// oldest total into the counter, so the displayed number catches up as coins arrive.
    /// </summary>
    private List<uint> mCoinNumCacheList = new List<uint>();

    // right top//
    private UIText mTxtHP;
    private UISlider mSliderHP;

    // rightBottom //
    private UIImage mImgDrag;
    private UIButton mBtnSkillDefense;
    private UIButton mBtnGift;

    private UIImage mGiftIcon;
    private UIText mGiftName;
    /// <summary>
    /// Gift id picked by RefrashShowGift; 0 keeps the gift button hidden and makes gift clicks do
    /// nothing.
    /// </summary>
    private uint suitableGift=0;

    private UIText mTxtEndlessScore;
    private UIText mTxtWaveCnt;
    private UIImage mImgMonsterWave;
    /// <summary>
    /// Width of the progress rectangle, read once in OnCreateChild; the wave marker's x ranges from
    /// 0 to this value.
    /// </summary>
    private float mMaxWaveWidth;
    private int mTotalWave;

    private UIControl mCtrWaveProgress;
    private UIControl mCtrScore;

    /// <summary>
    /// Mask images and CD texts stay hidden until a skill is used; OnTick shrinks the masks and
    /// hides them when the matching mask time runs out.
    /// </summary>
    private UIImage mImgSkillDefenseBtnMask;
    private UIText mTxtSkillDefenseCD;
    private UIText mTxtSkillDefenseCnt;
    private UIButton mBtnSkillAngry;
    private UIImage mImgSkillAngryBtnMask;
    private UIText mTxtSkillAngryCD;
    private UIText mTxtSkillAngryCnt;

    /// <summary>
    /// Shared centre tip whose sprite is swapped per message (boss anger, fight start, revive).
    /// </summary>
    private UIImage mTxtTip;

    //pickUp txt //
    private Object mPickUpItemObj;
    /// <summary>
    /// Pickup tips move between two lists: the cache holds hidden entries ready for reuse, and the
    /// active list holds entries that are animated each tick.
    /// </summary>
    private List<bl_Text> mPickUpItemTipsCache = new List<bl_Text>();
    private List<bl_Text> mPickUpItemTipsList = new List<bl_Text>();
    /// <summary>
    /// Scale growth per second for all floating texts; from the starting 0.1 to 1 takes about 0.9 /
    /// 3.5 ≈ 0.26 s.
    /// </summary>
    private float FadeSpeed = 3.5f;
    /// <summary>
    /// Pixels-per-second factor applied to the accumulated X and Y offsets of floating texts.
    /// </summary>
    private float FloatingSpeed = 260;
    /// <summary>
    /// Added to Yquickness per second; a start of -1.9..-1.5 rises by about 0.9 during the growth
    /// phase, so it stays negative (around -1.0..-0.6).
    /// </summary>
    private float YquicknessScaleFactor = 3.5f;


    //player hp txt //
    private Object mPlayerDropHPObj;
    private List<bl_Text> mPlayerDropHPTipsCache = new List<bl_Text>();
    private List<bl_Text> mPlayerDropHPTipsList = new List<bl_Text>();

    //crit txt //
    private Object mBaojiObj;
    private List<bl_Text> mBaojiCache = new List<bl_Text>();
    private List<bl_Text> mBaojiActive = new List<bl_Text>();

    private UIImage mImgPowerMaxTip;
    private UIImage mImgPowerUpTip;
    private UIImage mImgHudunTip;
    private UIImage mImgDazhaoTip;
    private UIImage mImgYuanbaoTip;

    /// <summary>
    /// Lets HideButton play the centre tip's Hide tween only when a tip is currently shown.
    /// </summary>
    private bool mIsTxtTipVisible;
    /// <summary>
    /// Set when ShowButton reveals the relive button, so HideButton hides that button only when it
    /// was shown.
    /// </summary>
    private bool mIsBtnReliveVisible;
    private bool mIsPointerDown;

    /// <summary>
    /// Each handle is non-null while its image tip is up and its 1.5 s hide timer is pending; the
    /// Show*TxtTip methods use these to hide competing tips at once.
    /// </summary>
    private Coroutine mCorPowerUp;
    private Coroutine mCorPowerMax;
    private Coroutine mCorHudun;
    private Coroutine mCorDazhao;
    private Coroutine mCorYuanbao;

    /// <summary>
    /// Count of coin pickups that follow each other within 1 s; it raises the pickup sound's pitch.
    /// </summary>
    private uint mCoinComboCnt;
    private float mCoinComboLastTime;

    /// <summary>
    /// Remaining cooldown in seconds; a value above 0 blocks the skill click and drives the
    /// shrinking mask in OnTick.
    /// </summary>
    public float mSkillDefenseMaskTime;
    public float mSkillAngryMaskTime;

    /// <summary>
    /// Suffix counters that make clone names unique, so GetChildCtrl can look up the newly created
    /// child by its name.
    /// </summary>
    private int mPickUpUIIdSeed;
    private int mPlayerDropHpIdSeed;
    private int mBaojiIdSeed;

    /// <summary>
    /// Resolves child controls by hierarchy path, loads the tip prefabs and attaches pointer
    /// callbacks; every field used elsewhere is assigned here.
    /// </summary>
    protected override void OnCreateChild()
    {
        base.OnCreateChild();

        // Prefabs are loaded once here and instantiated only when the matching pool has no free
        // entry.
        mPickUpItemObj = Resources.Load("DwzUI/Page/UIPMonstersTips/PickUpTip");
        mPlayerDropHPObj = Resources.Load("DwzUI/Page/UIPMonstersTips/PlayerDropHPTip");
        mBaojiObj = Resources.Load("DwzUI/Page/UIPMonstersTips/MDropHpTxt");

        mTxtTip = GetChildCtrl<UIImage>("TxtTip");
        mImgPowerMaxTip = GetChildCtrl<UIImage>("ImgPowerMaxTip");
        mImgPowerUpTip = GetChildCtrl<UIImage>("ImgPowerUpTip");
        mImgHudunTip = GetChildCtrl<UIImage>("ImgHudunTip");
        mImgDazhaoTip = GetChildCtrl<UIImage>("ImgDazhaoTip");
        mImgYuanbaoTip = GetChildCtrl<UIImage>("ImgYuanbaoTip");

        mTxtKillScore = GetChildCtrl<UIText>("ImgKill/Txt");
        mTxtAddScore = GetChildCtrl<UIText>("ImgKill/TxtAdd");
        mTxtCoin = GetChildCtrl<UIText>("ImgCoin/Txt");

        mSliderHP = GetChildCtrl<UISlider>("HP/Slider");
        mTxtHP = GetChildCtrl<UIText>("HP/Text");

        mImgCoinMove = GetChildCtrl<UIImage>("ImgCoinMove");

        mBtnPause = GetChildCtrl<UIButton>("BtnPause");
        // All buttons share UIPointerClick, which tells them apart by comparing the clicked
        // GameObject.
        mBtnPause.pEventListener.onPointerClick = this.UIPointerClick;
        mBtnBack = GetChildCtrl<UIButton>("BtnBack");
        mBtnBack.pEventListener.onPointerClick = this.UIPointerClick;
        mBtnReplay = GetChildCtrl<UIButton>("BtnReplay");
        mBtnReplay.pEventListener.onPointerClick = this.UIPointerClick;
        mBtnRelive = GetChildCtrl<UIButton>("BtnRelive");
        mBtnRelive.pEventListener.onPointerClick = this.UIPointerClick;

        mImgDrag = GetChildCtrl<UIImage>("ImgDrag");
        // The drag area steers the character: pointer-down starts steering, drag updates the
        // target, and pointer-up ends it.
        mImgDrag.pEventListener.onDrag = this.UIDrag;
        mImgDrag.pEventListener.onPointerDown = this.UIPointerDown;
        mImgDrag.pEventListener.onPointerUp = this.UIPointerUp;

        mBtnSkillDefense = GetChildCtrl<UIButton>("Skill1Blank");
        mBtnSkillDefense.pEventListener.onPointerClick = this.UIPointerClick;
        mImgSkillDefenseBtnMask = GetChildCtrl<UIImage>("Skill1Blank/Skill1Mask");
        mImgSkillDefenseBtnMask.Hide();
        mTxtSkillDefenseCD = GetChildCtrl<UIText>("Skill1Blank/TxtCD");
        mTxtSkillDefenseCD.Hide();
        mTxtSkillDefenseCnt = GetChildCtrl<UIText>("Skill1Blank/TxtCnt");

        mBtnSkillAngry = GetChildCtrl<UIButton>("Skill2Blank");
        mBtnSkillAngry.pEventListener.onPointerClick = this.UIPointerClick;
        mImgSkillAngryBtnMask = GetChildCtrl<UIImage>("Skill2Blank/Skill2Mask");
        mImgSkillAngryBtnMask.Hide();
        mTxtSkillAngryCD = GetChildCtrl<UIText>("Skill2Blank/TxtCD");
        mTxtSkillAngryCD.Hide();
        mTxtSkillAngryCnt = GetChildCtrl<UIText>("Skill2Blank/TxtCnt");

        mBtnGift = GetChildCtrl<UIButton>("BtnGift");
        mBtnGift.pEventListener.onPointerClick = this.UIPointerClick;
        mBtnGift.Hide();

        mGiftIcon = GetChildCtrl<UIImage>("BtnGift/Image");
        mGiftName = GetChildCtrl<UIText>("BtnGift/Text");

        mImgMonsterWave = GetChildCtrl<UIImage>("MEndlessFlag/ProgressRect/Image");
        // The marker's parent rectangle sets the travel range used by RefreshMonsterWaveFlag.
        mMaxWaveWidth = (mImgMonsterWave.pParent as RectTransform).rect.size.x;

        mTotalWave = 0;

        mTxtEndlessScore = GetChildCtrl<UIText>("ImgEndlessScore/TxtScore");
        mTxtWaveCnt = GetChildCtrl<UIText>("ImgEndlessScore/ImgWave/TxtWave");

        mCtrWaveProgress = GetChildCtrl<UIControl>("MEndlessFlag");
        mCtrScore = GetChildCtrl<UIControl>("ImgEndlessScore");

        mIsTxtTipVisible = false;
        mIsBtnReliveVisible = false;
        mIsPointerDown = false;
    }

    /// <summary>
    /// Per-frame update: advances skill cooldowns and the three floating-text pools.
    /// </summary>
    protected override void OnTick(float deltaTime)
    {
        base.OnTick(deltaTime);

        // Returns early while the current mode's logic is stopped, so cooldowns and floating texts
        // freeze during pauses.
        if ((LogicGame.instance.pBattleMode == EBattleMode.MissionMode && LogicGame.instance.pStopUpdate)
            || (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode && LogicEndless.instance.pStopUpdate))
        {
            return;
        }

        if (mSkillDefenseMaskTime > 0)
        {
            // Removing dt * fill / remaining keeps fill equal to remaining / start; e.g. fill 1,
            // remaining 9, dt 0.5 gives 1 - 0.5/9 ≈ 0.944, which equals 8.5 / 9.
            mImgSkillDefenseBtnMask.pFillAmount -= deltaTime * mImgSkillDefenseBtnMask.pFillAmount / mSkillDefenseMaskTime;
            mSkillDefenseMaskTime -= deltaTime;
            // Shown as whole seconds; e.g. a remaining 8.2 displays "8".
            mTxtSkillDefenseCD.pText = mSkillDefenseMaskTime.ToString("F0");
            // The time can end slightly below 0, which still counts as ready, because the click
            // handler tests for values ≤ 0.
            if (mSkillDefenseMaskTime <= 0)
            {
                mImgSkillDefenseBtnMask.Hide();
                mTxtSkillDefenseCD.Hide();
            }
        }

        if (mSkillAngryMaskTime > 0)
        {
            // Same proportional shrink as the defense mask, so the mask fill tracks the remaining
            // fraction of the cooldown.
            mImgSkillAngryBtnMask.pFillAmount -= deltaTime * mImgSkillAngryBtnMask.pFillAmount / mSkillAngryMaskTime;
            mSkillAngryMaskTime -= deltaTime;

            mTxtSkillAngryCD.pText = mSkillAngryMaskTime.ToString("F0");
            if (mSkillAngryMaskTime <= 0)
            {
                mImgSkillAngryBtnMask.Hide();
                mTxtSkillAngryCD.Hide();
            }
        }

        // Each pool update both animates its active entries and returns finished ones to its
        // cache.
        UpdatePickUpTipsTxtUI(deltaTime);
        UpdatePlayerDropHPTipsTxtUI(deltaTime);
        UpdateBaojiTxtUI(deltaTime);
    }

    /// <summary>
    /// Resets the visible counters to zero-state text and syncs the skill charge labels from the
    /// saved archive.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        mTxtAddScore.Hide();
        mTxtKillScore.pText = "x 0";
        mTxtCoin.pText = "x 0";

        // Placeholder text until the first RefreshHPUI call.
        mTxtHP.pText = "100/100";

        uint dunCnt = PlayerArchiveMgr.instance.GetHudun();
        uint attackCnt = PlayerArchiveMgr.instance.GetDazhao();
        mTxtSkillDefenseCnt.pText = dunCnt.ToString();
        mTxtSkillAngryCnt.pText = attackCnt.ToString();

        //技能提示动画
        if (dunCnt <= 0)
        {
            // A button with no charges gets its "prompt" tween played; a button with charges has
            // the tween stopped.
            CtrlSkillDefenseBtnAnim(true);
        }
        else
        {
            CtrlSkillDefenseBtnAnim(false);
        }
        if (attackCnt <= 0)
        {
            CtrlSkillAngryBtnAnim(true);
        }
        else
        {
            CtrlSkillAngryBtnAnim(false);
        }
        mBtnGift.Hide();
        // Hidden first, so the button reappears only if RefrashShowGift finds a usable gift.
        RefrashShowGift();
    }
    /// <summary>
    /// Asks LogicSwitch which gift kind may be shown, maps it to a concrete gift id and shows the
    /// button with that item's icon and name; any zero id or missing item info leaves the button
    /// hidden.
    /// </summary>
    public void RefrashShowGift()
    {
        suitableGift = 0;
        if (LogicSwitch.instance.IfShowGameGift() != EGiftID.None)
        {
            // The enum value is round-tripped through its name into TransToGiftID, and the
            // resulting id is stored even when it is 0.
            uint binggo = (uint)LogicGiftSystem.instance.GetSuitableGift(LogicSwitch.instance.TransToGiftID(LogicSwitch.instance.IfShowGameGift().ToString()));
            if (binggo == 0)
            {
                mBtnGift.Hide();
            }
            suitableGift = binggo;
            ItemInfo itemInfo = ItemSystem.instance.GetItemInfo(binggo);
            // The icon and name are set and the button is shown only when the item info and its
            // icon path exist.
            if (itemInfo != null && itemInfo.pIconPath != null)
            {
                mGiftIcon.pSprite = UIResLoader.LoadSprite(itemInfo.pIconPath).GetObject();
                mGiftName.pText = itemInfo.pRealName;
                mBtnGift.Show();
            }

            // A zero id still hides the button, whichever branch ran above.
            if (suitableGift==0)
            {
                mBtnGift.Hide();
            }
        }
        else
        {
            mBtnGift.Hide();
        }
    }
    /// <summary>
    /// Repaints score and coins without animation, clears cooldowns, rewinds every tip tween and
    /// toggles the endless-mode widgets for the current battle mode.
    /// </summary>
    public void ResetUI()
    {
        RefreshScoreUI(LogicGame.instance.pScore, 0);
        // With add 0, RefreshCoinUI clears the queued coin totals and writes the total directly.
        RefreshCoinUI(LogicGame.instance.pCoin, 0, Vector3.zero);

        // A tiny positive value instead of 0 lets the next unpaused OnTick take the expiry branch
        // (e.g. 0.01 - 0.016 < 0), which hides the mask and CD text.
        mSkillAngryMaskTime = 0.01f;
        mSkillDefenseMaskTime = 0.01f;

        PlayTween hudunTween = PlayTween.GetPlayTween(mImgHudunTip.pRectTransform, "Show");
        hudunTween.ResetToBeginning();
        PlayTween dazhaoTween = PlayTween.GetPlayTween(mImgDazhaoTip.pRectTransform, "Show");
        dazhaoTween.ResetToBeginning();
        PlayTween powerUpTween = PlayTween.GetPlayTween(mImgPowerUpTip.pRectTransform, "Show");
        powerUpTween.ResetToBeginning();
        PlayTween powerMaxTween = PlayTween.GetPlayTween(mImgPowerMaxTip.pRectTransform, "Show");
        powerMaxTween.ResetToBeginning();
        PlayTween yuanbaoTween = PlayTween.GetPlayTween(mImgYuanbaoTip.pRectTransform, "Show");
        yuanbaoTween.ResetToBeginning();
        PlayTween txtTween = PlayTween.GetPlayTween(mTxtTip.pRectTransform, "Show");
        // ResetToBeginning rewinds each tip so the next Show tween starts from its initial state.
        txtTween.ResetToBeginning();

        if (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode)
        {
            mCtrScore.Show();
            mCtrWaveProgress.Show();
            RefreshUIScore();
            RefreshUIWave();
            // Places the wave marker at the start of the bar (0 of 1).
            RefreshMonsterWaveFlag(0, 1);
        }
        else
        {
            mCtrScore.Hide();
            mCtrWaveProgress.Hide();
        }
    }

    /// <summary>
    /// Rereads both charge counts from the archive and updates labels and prompt tweens; called
    /// after a charge is spent.
    /// </summary>
    public void RefreshSkillCntUI()
    {
        uint dunCnt = PlayerArchiveMgr.instance.GetHudun();
        uint attackCnt = PlayerArchiveMgr.instance.GetDazhao();
        mTxtSkillDefenseCnt.pText = dunCnt.ToString();
        mTxtSkillAngryCnt.pText = attackCnt.ToString();
        //技能提示动画
        if (dunCnt <= 0)
        {
            CtrlSkillDefenseBtnAnim(true);
        }
        else
        {
            CtrlSkillDefenseBtnAnim(false);
        }
        if (attackCnt <= 0)
        {
            CtrlSkillAngryBtnAnim(true);
        }
        else
        {
            CtrlSkillAngryBtnAnim(false);
        }
    }

    /// <summary>
    /// Moves the marker in proportion to now / total; e.g. now 3, total 10, width 400 places it at
    /// x = 120.
    /// </summary>
    public void RefreshMonsterWaveFlag(float now, float total)
    {
        // A non-positive total would divide by zero, so the marker is left where it is.
        if (total <= 0)
        {
            return;
        }

        // Values past the end are clamped so the marker stops at the full width.
        if (now > total)
        {
            now = total;
        }

        float per = now / total;
        mImgMonsterWave.pRectTransform.anchoredPosition = new Vector2(per * mMaxWaveWidth, 0);
    }

    public void RefreshUIScore()
    {
        mTxtEndlessScore.pTextUInt = LogicEndless.instance.pCurScore;
    }

    public void RefreshUIWave()
    {
        mTxtWaveCnt.pTextInt = LogicEndless.instance.pCurMonsterWave;
    }

    /// <summary>
    /// Writes the new total, pulses it, and when add is positive floats a "+add" label from the
    /// pool.
    /// </summary>
    public void RefreshScoreUI(uint score, uint add)
    {
        mTxtKillScore.pText = "x " + score;
        PlayTween numAnim = PlayTween.GetPlayTween(mTxtKillScore.pRectTransform, "NumAnim");
        numAnim.Play(true);

        if (add > 0)
        {
            UIText addTxt = null;
            if (mAddScoreTxtCacheList.Count > 0)
            {
                addTxt = mAddScoreTxtCacheList[0];
                mAddScoreTxtCacheList.RemoveAt(0);
            }
            else
            {
                GameObject go = GameObject.Instantiate(mTxtAddScore.pGameObject);
                // Unity appends "(Clone)" to the instantiated name; the shared seed suffix makes
                // the name unique so the GetChildCtrl lookup under "ImgKill/" finds this exact
                // clone.
                go.name = go.name + (++mNameIdSeed);
                go.transform.SetParent(mTxtAddScore.pParent);
                addTxt = GetChildCtrl<UIText>("ImgKill/" + go.name);
            }
            // Scale and position are copied from the template each time, because a pooled text may
            // still carry its last tween's end state.
            addTxt.pRectTransform.localScale = mTxtAddScore.pRectTransform.localScale;
            addTxt.pRectTransform.localPosition = mTxtAddScore.pRectTransform.localPosition;
            addTxt.Show();
            addTxt.pText = "+" + add;

            PlayTween addTween = PlayTween.GetPlayTween(addTxt.pRectTransform, "NumAddAnim");
            addTween.Play(true);

            // Handing the text back after 0.7 s keeps it out of the pool while its tween plays; it
            // is not hidden here.
            StartCoroutine(CacheUIText(addTxt));
        }
    }

    /// <summary>
    /// Shared name counter for score-text and coin-image clones.
    /// </summary>
    private int mNameIdSeed;

    /// <summary>
    /// Returns the text to the pool after its display time.
    /// </summary>
    private IEnumerator CacheUIText(UIText uiText)
    {
        yield return new WaitForSeconds(0.7f);
        mAddScoreTxtCacheList.Add(uiText);
    }

    /// <summary>
    /// With a positive add, queues the new total and sends a coin image from the world point to the
    /// counter while playing a pickup sound whose pitch rises with the combo; with add 0, clears
    /// the queue and sets the counter at once.
    /// </summary>
    public void RefreshCoinUI(uint coin, uint add, Vector3 bornPos)
    {
        if (add > 0)
        {
            // The total is queued now and shown only when a coin lands, in CallbackMoveCoin.
            mCoinNumCacheList.Add(coin);
            UIImage coinImg = null;
            if (mCoinImgCacheList.Count > 0)
            {
                coinImg = mCoinImgCacheList[0];
                coinImg.Show();
                mCoinImgCacheList.RemoveAt(0);
            }
            else
            {
                GameObject go = GameObject.Instantiate(mImgCoinMove.pGameObject);
                go.name = go.name + (++mNameIdSeed);
                go.transform.SetParent(transform);
                coinImg = GetChildCtrl<UIImage>(go.name);
            }
            coinImg.pRectTransform.localScale = mTxtCoin.pRectTransform.localScale;
            // World point → screen with the main camera, then screen → this page's local space
            // with the UI camera, so the coin starts over the pickup spot.
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.pMainCamera, bornPos);
            Vector2 locationPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, screenPos, UISystem.Get2DCameraPageRoot().pCamera, out locationPos);
            coinImg.pRectTransform.localPosition = locationPos;

            UITweenPosition posTween = UITweenerBase.GetTween<UITweenPosition>(coinImg.pRectTransform, "MoveCoin");
            // The start point is read after the position is set, so the tween begins at the spawn
            // point and ends at the template image's position.
            posTween.from = coinImg.pRectTransform.anchoredPosition;
            posTween.to = mImgCoinMove.pRectTransform.anchoredPosition;

            PlayTween addTween = coinImg.GetComponent<PlayTween>();
            // CallbackMoveCoin removes all listeners when it runs, so reused images do not pile up
            // duplicate callbacks.
            addTween.onFinish.AddListener(CallbackMoveCoin);
            addTween.Play();

            SoundParam sp = new SoundParam(new SoundContent("Character/get_coin", ESoundType.Game));
            sp.pAutoDestroy = true;

            float curTime = Time.realtimeSinceStartup;
            // Real time since startup ignores time scale; a gap over 1 s resets the combo.
            if (curTime - mCoinComboLastTime > 1)
            {
                mCoinComboCnt = 0;
            }
            else
            {
                ++mCoinComboCnt;
            }
            mCoinComboLastTime = curTime;

            // Pitch = 1 + 0.05 per combo step, capped at 2.5 (reached at 30); e.g. the fourth
            // quick coin has count 3 and pitch 1.15.
            float pitch = Mathf.Min(1.0f + 0.05f * mCoinComboCnt, 2.5f);
            sp.pPitch = pitch;
            AudioSystem.instance.pSound.PlaySound(sp);
        }
        else
        {
            // Coins still flying after this land with an empty queue and leave the text unchanged.
            mCoinNumCacheList.Clear();
            mTxtCoin.pText = "x " + coin;
        }
    }

    /// <summary>
    /// Negative HP is clamped to 0 for both bar and text; e.g. 37.6 of 100 displays "38/100".
    /// </summary>
    public void RefreshHPUI(float maxHP, float nowHP)
    {
        mSliderHP.pMinValue = 0;

        if (nowHP < 0)
        {
            nowHP = 0;
        }

        mSliderHP.pMaxValue = maxHP;
        mSliderHP.pValue = nowHP;

        mTxtHP.pText = nowHP.ToString("F0") + "/" + maxHP.ToString("F0");
    }

    /// <summary>
    /// Runs when a coin's move tween ends: returns the image to the pool, shows the oldest queued
    /// total and pulses the counter.
    /// </summary>
    public void CallbackMoveCoin(PlayTween playTween)
    {
        playTween.onFinish.RemoveAllListeners();

        UIImage img = playTween.gameObject.GetComponent<UIImage>();
        mCoinImgCacheList.Add(img);
        img.Hide();

        if (mCoinNumCacheList.Count > 0)
        {
            // The oldest total is shown no matter which coin landed, so the counter advances in
            // pickup order.
            mTxtCoin.pText = "x " + mCoinNumCacheList[0];
            mCoinNumCacheList.RemoveAt(0);
        }

        PlayTween numTween = PlayTween.GetPlayTween(mTxtCoin.pRectTransform, "NumAnim");
        numTween.Play();
    }

    public void ShowWideShotTxtTip()
    {
    }

    /// <summary>
    /// The image tips exclude each other: this one plays Show, restarts its own 1.5 s hide timer,
    /// and plays Hide on the power-max, shield and dazhao tips if their timers are pending; the
    /// yuanbao tip is left alone.
    /// </summary>
    public void ShowPowerUpTxtTip()
    {
        PlayTween powerUpTween = PlayTween.GetPlayTween(mImgPowerUpTip.pRectTransform, "Show");
        powerUpTween.Play();

        // Its own timer is stopped without hiding, so a repeated call keeps the tip up and
        // restarts the full 1.5 s.
        if (mCorPowerUp != null)
        {
            StopCoroutine(mCorPowerUp);
            mCorPowerUp = null;
        }

        if (mCorPowerMax != null)
        {
            StopCoroutine(mCorPowerMax);
            mCorPowerMax = null;
            PlayTween powerMaxTween = PlayTween.GetPlayTween(mImgPowerMaxTip.pRectTransform, "Hide");
            powerMaxTween.Play();
        }

        if (mCorHudun != null)
        {
            StopCoroutine(mCorHudun);
            mCorHudun = null;
            PlayTween hudunTween = PlayTween.GetPlayTween(mImgHudunTip.pRectTransform, "Hide");
            hudunTween.Play();
        }

        if (mCorDazhao != null)
        {
            StopCoroutine(mCorDazhao);
            mCorDazhao = null;
            PlayTween dazhaoTween = PlayTween.GetPlayTween(mImgDazhaoTip.pRectTransform, "Hide");
            dazhaoTween.Play();
        }

        mCorPowerUp = StartCoroutine(HideImgTipDelay(mImgPowerUpTip));
    }

    /// <summary>
    /// Same pattern for the power-max tip: it hides pending power-up, shield and dazhao tips, and
    /// leaves the yuanbao tip.
    /// </summary>
    public void ShowPowerUpMaxTxtTip()
    {
        PlayTween powerMaxTween = PlayTween.GetPlayTween(mImgPowerMaxTip.pRectTransform, "Show");
        powerMaxTween.Play();

        if (mCorPowerMax != null)
        {
            StopCoroutine(mCorPowerMax);
            mCorPowerMax = null;
        }

        if (mCorPowerUp != null)
        {
            StopCoroutine(mCorPowerUp);
            mCorPowerUp = null;
            PlayTween powerUpTween = PlayTween.GetPlayTween(mImgPowerUpTip.pRectTransform, "Hide");
            powerUpTween.Play();
        }

        if (mCorHudun != null)
        {
            StopCoroutine(mCorHudun);
            mCorHudun = null;
            PlayTween hudunTween = PlayTween.GetPlayTween(mImgHudunTip.pRectTransform, "Hide");
            hudunTween.Play();
        }

        if (mCorDazhao != null)
        {
            StopCoroutine(mCorDazhao);
            mCorDazhao = null;
            PlayTween dazhaoTween = PlayTween.GetPlayTween(mImgDazhaoTip.pRectTransform, "Hide");
            dazhaoTween.Play();
        }

        mCorPowerMax = StartCoroutine(HideImgTipDelay(mImgPowerMaxTip));
    }

    /// <summary>
    /// The yuanbao tip hides all four other pending image tips before starting its own timer.
    /// </summary>
    public void ShowYuanbaoTxtTip()
    {
        PlayTween yuanbaoTween = PlayTween.GetPlayTween(mImgYuanbaoTip.pRectTransform, "Show");
        yuanbaoTween.Play();

        if (mCorYuanbao != null)
        {
            StopCoroutine(mCorYuanbao);
            mCorYuanbao = null;
        }

        if (mCorPowerMax != null)
        {
            StopCoroutine(mCorPowerMax);
            mCorPowerMax = null;
            PlayTween powerMaxTween = PlayTween.GetPlayTween(mImgPowerMaxTip.pRectTransform, "Hide");
            powerMaxTween.Play();
        }

        if (mCorPowerUp != null)
        {
            StopCoroutine(mCorPowerUp);
            mCorPowerUp = null;
            PlayTween powerUpTween = PlayTween.GetPlayTween(mImgPowerUpTip.pRectTransform, "Hide");
            powerUpTween.Play();
        }

        if (mCorHudun != null)
        {
            StopCoroutine(mCorHudun);
            mCorHudun = null;
            PlayTween hudunTween = PlayTween.GetPlayTween(mImgHudunTip.pRectTransform, "Hide");
            hudunTween.Play();
        }

        if (mCorDazhao != null)
        {
            StopCoroutine(mCorDazhao);
            mCorDazhao = null;
            PlayTween dazhaoTween = PlayTween.GetPlayTween(mImgDazhaoTip.pRectTransform, "Hide");
            dazhaoTween.Play();
        }

        mCorYuanbao = StartCoroutine(HideImgTipDelay(mImgYuanbaoTip));
    }

    /// <summary>
    /// After 1.5 s plays the tip's Hide tween and clears the matching handle, so later Show calls
    /// do not replay Hide on an already hidden tip.
    /// </summary>
    private IEnumerator HideImgTipDelay(UIImage img)
    {
        yield return new WaitForSeconds(1.5f);
        PlayTween hideTween = PlayTween.GetPlayTween(img.pRectTransform, "Hide");
        hideTween.Play();

        if (img == mImgPowerMaxTip)
        {
            mCorPowerMax = null;
        }
        else if (img == mImgPowerUpTip)
        {
            mCorPowerUp = null;
        }
        else if (img == mImgHudunTip)
        {
            mCorHudun = null;
        }
        else if (img == mImgDazhaoTip)
        {
            mCorDazhao = null;
        }
        else if (img == mImgYuanbaoTip)
        {
            mCorYuanbao = null;
        }
    }

    public void ShowBossTxtTip()
    {
    }

    /// <summary>
    /// Swaps the centre tip's sprite, shows it for 2 s and immediately hides any warning page.
    /// </summary>
    public void ShowBossAngryTxtTip()
    {
        mTxtTip.pSprite = UIResLoader.LoadSprite("DwzUI/Page/UIPBattleMenu/bossfennu").GetObject();
        mIsTxtTipVisible = true;
        PlayTween txtTween = PlayTween.GetPlayTween(mTxtTip.pRectTransform, "Show");
        txtTween.Play();

        // Each call starts its own 2 s hide timer and earlier timers keep running, so the tip
        // hides 2 s after the earliest pending call.
        StartCoroutine(HideTxtTipDelay());

        //最有优先级
        UIPWarning uiPWarning = UI.UIPageSystem.instance.GetUIPage<UIPWarning>();
        if (uiPWarning != null)
        {
            uiPWarning.HideNow();
        }
    }

    /// <summary>
    /// Same centre-tip sequence with the fight-start sprite.
    /// </summary>
    public void ShowStartFightTxtTip()
    {
        mTxtTip.pSprite = UIResLoader.LoadSprite("DwzUI/Page/UIPBattleMenu/kszd").GetObject();
        mIsTxtTipVisible = true;
        PlayTween txtTween = PlayTween.GetPlayTween(mTxtTip.pRectTransform, "Show");
        txtTween.Play();

        StartCoroutine(HideTxtTipDelay());
    }

    /// <summary>
    /// Waits 0.3 s before showing the revive tip.
    /// </summary>
    public void ShowReviveSuccessTxtTip()
    {
        StartCoroutine(ShowReviveSuccessTipDelay());
    }

    private IEnumerator ShowReviveSuccessTipDelay()
    {
        yield return new WaitForSeconds(0.3f);
        mTxtTip.pSprite = UIResLoader.LoadSprite("DwzUI/Page/UIPBattleMenu/cgfh").GetObject();
        mIsTxtTipVisible = true;
        PlayTween txtTween = PlayTween.GetPlayTween(mTxtTip.pRectTransform, "Show");
        txtTween.Play();

        StartCoroutine(HideTxtTipDelay());
    }

    public void ShowWinTxtTip()
    {
    }

    public void ShowLoseTxtTip()
    {
    }

    /// <summary>
    /// Shield tip: hides pending power-up, power-max and dazhao tips, then starts its own hide
    /// timer.
    /// </summary>
    public void ShowHudunTxtTip()
    {
        PlayTween hudunTween = PlayTween.GetPlayTween(mImgHudunTip.pRectTransform, "Show");
        hudunTween.Play();

        if (mCorHudun != null)
        {
            StopCoroutine(mCorHudun);
            mCorHudun = null;
        }

        if (mCorPowerUp != null)
        {
            StopCoroutine(mCorPowerUp);
            mCorPowerUp = null;
            PlayTween powerUpPTween = PlayTween.GetPlayTween(mImgPowerUpTip.pRectTransform, "Hide");
            powerUpPTween.Play();
        }

        if (mCorPowerMax != null)
        {
            StopCoroutine(mCorPowerMax);
            mCorPowerMax = null;
            PlayTween powerMaxTween = PlayTween.GetPlayTween(mImgPowerMaxTip.pRectTransform, "Hide");
            powerMaxTween.Play();
        }

        if (mCorDazhao != null)
        {
            StopCoroutine(mCorDazhao);
            mCorDazhao = null;
            PlayTween dazhaoTween = PlayTween.GetPlayTween(mImgDazhaoTip.pRectTransform, "Hide");
            dazhaoTween.Play();
        }

        mCorHudun = StartCoroutine(HideImgTipDelay(mImgHudunTip));
    }

    /// <summary>
    /// Dazhao tip: hides pending power-up, power-max and shield tips, then starts its own hide
    /// timer.
    /// </summary>
    public void ShowDazhaoTxtTip()
    {
        PlayTween dazhaoTween = PlayTween.GetPlayTween(mImgDazhaoTip.pRectTransform, "Show");
        dazhaoTween.Play();

        if (mCorDazhao != null)
        {
            StopCoroutine(mCorDazhao);
            mCorDazhao = null;
        }

        if (mCorPowerUp != null)
        {
            StopCoroutine(mCorPowerUp);
            mCorPowerUp = null;
            PlayTween powerUpTween = PlayTween.GetPlayTween(mImgPowerUpTip.pRectTransform, "Hide");
            powerUpTween.Play();
        }

        if (mCorPowerMax != null)
        {
            StopCoroutine(mCorPowerMax);
            mCorPowerMax = null;
            PlayTween powerMaxTween = PlayTween.GetPlayTween(mImgPowerMaxTip.pRectTransform, "Hide");
            powerMaxTween.Play();
        }

        if (mCorHudun != null)
        {
            StopCoroutine(mCorHudun);
            mCorHudun = null;
            PlayTween hudunTween = PlayTween.GetPlayTween(mImgHudunTip.pRectTransform, "Hide");
            hudunTween.Play();
        }

        mCorDazhao = StartCoroutine(HideImgTipDelay(mImgDazhaoTip));
    }

    /// <summary>
    /// Clears the visibility flag before hiding, so HideButton will not play Hide on the centre tip
    /// a second time.
    /// </summary>
    private IEnumerator HideTxtTipDelay()
    {
        yield return new WaitForSeconds(2.0f);
        mIsTxtTipVisible = false;
        PlayTween txtTween = PlayTween.GetPlayTween(mTxtTip.pRectTransform, "Hide");
        txtTween.Play();
    }

    /// <summary>
    /// Back and replay always slide in; relive appears only when the character is dead, and that is
    /// recorded for HideButton.
    /// </summary>
    public void ShowButton()
    {
        PlayTween pTween;
        pTween = PlayTween.GetPlayTween(mBtnBack.pRectTransform, "ShowBtn");
        pTween.Play();
        pTween = PlayTween.GetPlayTween(mBtnReplay.pRectTransform, "ShowBtn");
        pTween.Play();

        if (LogicGame.instance.pCharacter.pIsDead)
        {
            mIsBtnReliveVisible = true;
            pTween = PlayTween.GetPlayTween(mBtnRelive.pRectTransform, "ShowBtn");
            pTween.Play();
        }
    }

    /// <summary>
    /// Plays the Hide tweens on the centre tip and relive button only if they are shown, then
    /// always on back and replay.
    /// </summary>
    public void HideButton()
    {
        if (mIsTxtTipVisible)
        {
            mIsTxtTipVisible = false;
            PlayTween txtTween = PlayTween.GetPlayTween(mTxtTip.pRectTransform, "Hide");
            txtTween.Play();
        }

        if (mIsBtnReliveVisible)
        {
            mIsBtnReliveVisible = false;
            PlayTween btnReliveTween = PlayTween.GetPlayTween(mBtnRelive.pRectTransform, "HideBtn");
            btnReliveTween.Play();
        }

        PlayTween pTween;
        pTween = PlayTween.GetPlayTween(mBtnBack.pRectTransform, "HideBtn");
        pTween.Play();
        pTween = PlayTween.GetPlayTween(mBtnReplay.pRectTransform, "HideBtn");
        pTween.Play();
    }

    /// <summary>
    /// Single click dispatcher; the first matching branch wins, and gift, pause and skill actions
    /// need update state ≥ 3 and a living character.
    /// </summary>
    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mBtnBack.pGameObject == go)
        {
            HideButton();
            // The scene change is deferred to OnBlockOPFinishToMenu, which runs when the 0.3 s
            // block operation finishes.
            UIPageSystem.instance.pBlockOP.Begin(0.3f, OnBlockOPFinishToMenu);
        }
        else if (mBtnReplay.pGameObject == go)
        {
            HideButton();
            UIPageSystem.instance.pBlockOP.Begin(0.3f, OnBlockOPFinishToRestart);
        }
        else if (mBtnRelive.pGameObject == go)
        {
            HideButton();
            LogicGame.instance.Relive();
        }
        else if (mBtnGift.pGameObject == go
            && LogicGame.instance.pUpdateState >= 3
            && !LogicGame.instance.pCharacter.pIsDead)
        {
            if (suitableGift != 0)
            {
                // Pauses with arguments (true, 0, false) before opening the gift page for the
                // stored id.
                LogicGame.instance.PauseMission(true, 0f, false);
                LogicGiftSystem.instance.ShowGiftPage((EGiftID)suitableGift,EGiftID.None);
            }
        }
        else if (mBtnPause.pGameObject == go
            && !PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame
            && !MainObj.instance.pDoNotEscape)
        {
            if (LogicGame.instance.pUpdateState >= 3
            && !LogicGame.instance.pCharacter.pIsDead)
            {
                // Pauses only while the active mode is still updating, so a click during an
                // existing stop does nothing.
                if ((LogicGame.instance.pBattleMode == EBattleMode.MissionMode && !LogicGame.instance.pStopUpdate)
                 || (LogicGame.instance.pBattleMode == EBattleMode.EndlessMode && !LogicEndless.instance.pStopUpdate))
                {
                    LogicGame.instance.PauseMission(true, 3f, true);
                }
            }
        }
        else if (mBtnSkillDefense.pGameObject == go && mSkillDefenseMaskTime <= 0
            && LogicGame.instance.pUpdateState >= 3
            && !LogicGame.instance.pCharacter.pIsDead)
        {
            // In the first game the skill works only at its guide step, which ends the guide,
            // saves the flag and resumes; in any other guide state the click is ignored.
            if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame)
            {
                if (UIGuideSystem.instance.pGuideState == GuideState.BattleSkillDefenseGuide)
                {
                    UIGuideSystem.instance.ClearAndDelMask();
                    UIGuideSystem.instance.pGuideState = GuideState.EndGuide;
                    PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame = false;
                    PlayerArchiveMgr.instance.SaveIsFirstInGame(true);
                    LogicGame.instance.PauseMission(false, 0f, true);
                }
                else
                {
                    return;
                }
            }
            uint hunCnt = PlayerArchiveMgr.instance.GetHudun();
            if (hunCnt > 0)
            {
                // Spends one charge in the archive, then refreshes both labels and prompt tweens.
                PlayerArchiveMgr.instance.UpdateHudun(-1, true);
                RefreshSkillCntUI();

                LogicGame.instance.pCharacter.PlaySkillDefense();
                ShowHudunTxtTip();

                mImgSkillDefenseBtnMask.Show();
                mTxtSkillDefenseCD.Show();
                mImgSkillDefenseBtnMask.pFillAmount = 1;

                // Base cooldown is 9 s, plus init × (1 + inc)^(level − 1) when the skill archive
                // has level ≥ 1; e.g. init 2, inc 0.1, level 3 gives 9 + 2.42 = 11.42 s.
                mSkillDefenseMaskTime = 9;

                ItemInfo itemInfo = ItemSystem.instance.pSkillCfgMgr.GetData(11005u);
                SkillArchiveInfo skillArchiveInfo = PlayerArchiveMgr.instance.GetSkillArchive(11005u);
                if (skillArchiveInfo != null && skillArchiveInfo.pLvl >= 1)
                {
                    mSkillDefenseMaskTime += (float)(itemInfo.pSkillCfg.pParam_init * System.Math.Pow(1 + itemInfo.pSkillCfg.pParam_inc, skillArchiveInfo.pLvl - 1));
                }

                PlaySound ps = PlaySound.GetPlaySound(mBtnSkillDefense.pRectTransform, "Play");
                ps.Play();

                // hunCnt is the count before spending, so 1 means no charges remain.
                if (hunCnt == 1)
                {
                    CtrlSkillDefenseBtnAnim(true);
                }
            }
            else
            {
                // With no charges, pauses and opens the shield purchase flow.
                LogicGame.instance.PauseMission(true, 0f, false);
                LogicGame.instance.ShowHudunBuy();
            }
        }
        else if (mBtnSkillAngry.pGameObject == go && mSkillAngryMaskTime <= 0
                && LogicGame.instance.pUpdateState >= 3
                && !LogicGame.instance.pCharacter.pIsDead)
        {
            if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame)
            {
                if (UIGuideSystem.instance.pGuideState == GuideState.BattleSkillAngryGuide)
                {
                    UIGuideSystem.instance.ClearAndDelMask();
                    // This guide step moves the guide to BattleBlank without clearing the
                    // first-game flag, so later first-game skill clicks are ignored unless the
                    // guide is at their step.
                    UIGuideSystem.instance.pGuideState = GuideState.BattleBlank;
                    LogicGame.instance.PauseMission(false, 0f, true);
                }
                else
                {
                    return;
                }
            }
            uint dazhaoCnt = PlayerArchiveMgr.instance.GetDazhao();
            if (dazhaoCnt > 0)
            {
                PlayerArchiveMgr.instance.UpdateDazhao(-1, true);
                RefreshSkillCntUI();

                LogicGame.instance.pCharacter.PlaySkillAngry();
                ShowDazhaoTxtTip();

                mImgSkillAngryBtnMask.Show();
                mTxtSkillAngryCD.Show();
                mImgSkillAngryBtnMask.pFillAmount = 1;

                // Base cooldown is 6 s, with the bonus taken from the configuration and archive
                // level of skill 11005, using the same formula as the defense button.
                mSkillAngryMaskTime = 6;

                ItemInfo itemInfo = ItemSystem.instance.pSkillCfgMgr.GetData(11005u);
                SkillArchiveInfo skillArchiveInfo = PlayerArchiveMgr.instance.GetSkillArchive(11005u);
                if (skillArchiveInfo != null && skillArchiveInfo.pLvl >= 1)
                {
                    mSkillAngryMaskTime += (float)(itemInfo.pSkillCfg.pParam_init * System.Math.Pow(1 + itemInfo.pSkillCfg.pParam_inc, skillArchiveInfo.pLvl - 1));
                }

                PlaySound ps = PlaySound.GetPlaySound(mBtnSkillAngry.pRectTransform, "Play");
                ps.Play();

                // dazhaoCnt is the count before spending, so 1 means the last charge was just
                // used.
                if (dazhaoCnt == 1)
                {
                    CtrlSkillAngryBtnAnim(true);
                }
            }
            else
            {
                LogicGame.instance.PauseMission(true, 0f, false);
                LogicGame.instance.ShowDazhaoBuy();
            }
        }
    }

    /// <summary>
    /// Starts steering: projects the touch into the world, sets the pointer target, distance and
    /// direction in LogicGame, and marks the drag as active.
    /// </summary>
    protected void UIPointerDown(PointerEventData eventData, GameObject go)
    {
        if (go == mImgDrag.pGameObject)
        {
            if (LogicGame.instance.pCharacter.pIsDead)
            {
                return;
            }

            Vector2 screenPoint = eventData.position;
            // Captured here so that UIDrag can clamp to the current screen size.
            mScreenHeight = Screen.height;
            mScreenWidth = Screen.width;
            Ray onePointRay = RectTransformUtility.ScreenPointToRay(CameraMgr.instance.pMainCamera, screenPoint);

            Vector3 twoPoint = onePointRay.origin;
            twoPoint += onePointRay.direction.normalized;
            // yDis is how far the ray drops in y per world unit along its direction.
            float yDis = onePointRay.origin.y - twoPoint.y;

            // Scaling by 37.1 / yDis lowers the point 37.1 units below the ray origin; e.g.
            // direction (0, -0.8, 0.6) gives a step of (0, -37.1, 27.825), then +1 in z.
            Vector3 point = onePointRay.origin + onePointRay.direction * (37.1f / yDis) + Vector3.forward;

            // In relative mode the target starts at the character (or at LogicGame's position for
            // arguments 3 and 8 before state 3), and the touch-to-target screen offset is stored.
            if (sDirectControl == false)
            {
                if (LogicGame.instance.pUpdateState >= 3)
                {
                    LogicGame.instance.pPointerPos = LogicGame.instance.pCharacter.pGOInfo.mTrans.position;
                }
                else
                {
                    LogicGame.instance.pPointerPos = LogicGame.instance.GetPostionByScreenXY(3, 8);
                }
                mRelativeVec2 = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.pMainCamera, LogicGame.instance.pPointerPos) - screenPoint;
            }
            else
            {
                LogicGame.instance.pPointerPos = point;
            }

            // Distance and unit direction from the character to the target are written for
            // LogicGame to read.
            LogicGame.instance.pDisToPointer = Vector3.Distance(LogicGame.instance.pPointerPos, LogicGame.instance.pCharacter.pGOInfo.mTrans.position);
            LogicGame.instance.pMoveTowars = (LogicGame.instance.pPointerPos - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
            LogicGame.instance.pIsDrag = true;

            mIsPointerDown = true;

            // Records this press time; the previous press time is kept in time for the double-tap
            // check.
            float time = LogicGame.instance.pLastBeginDragTime;
            LogicGame.instance.pLastBeginDragTime = Time.realtimeSinceStartup;

            if (LogicGame.instance.pLastBeginDragTime - time < 0.2f && !LogicGame.instance.IfPlayStartAnimaState())
            {
            }
        }
    }

    protected void UIPointerUp(PointerEventData eventData, GameObject go)
    {
        if (go == mImgDrag.pGameObject)
        {
            StopShoot();
        }
    }

    /// <summary>
    /// Ends steering; can also be called from outside to stop movement without a pointer-up.
    /// </summary>
    public void StopShoot()
    {
        LogicGame.instance.pIsDrag = false;
        mIsPointerDown = false;
    }

    /// <summary>
    /// Recomputes the target from the current drag position, using the same plane projection as
    /// pointer-down.
    /// </summary>
    protected void UIDrag(PointerEventData eventData, GameObject go)
    {
        if (go == mImgDrag.pGameObject)
        {
            if (LogicGame.instance.pCharacter.pIsDead)
            {
                return;
            }

            Vector2 screenPoint = eventData.position;

            if (sDirectControl == false)
            {
                // Adds the offset stored at pointer-down so the target keeps its distance from the
                // finger.
                screenPoint += mRelativeVec2;
            }

            // Clamped to the screen size captured at pointer-down; e.g. on a 1080-wide screen an x
            // of 1100 becomes 1080.
            if (screenPoint.x > mScreenWidth)
            {
                screenPoint.x = mScreenWidth;
            }
            else if (screenPoint.x < 0)
            {
                screenPoint.x = 0;
            }

            if (screenPoint.y > mScreenHeight)
            {
                screenPoint.y = mScreenHeight;
            }
            else if (screenPoint.y < 0)
            {
                screenPoint.y = 0;
            }

            Ray onePointRay = RectTransformUtility.ScreenPointToRay(CameraMgr.instance.pMainCamera, screenPoint);

            Vector3 twoPoint = onePointRay.origin;
            twoPoint += onePointRay.direction.normalized;
            float yDis = onePointRay.origin.y - twoPoint.y;

            Vector3 point = onePointRay.origin + onePointRay.direction * (37.1f / yDis) + Vector3.forward;

            LogicGame.instance.pDisToPointer = Vector3.Distance(point, LogicGame.instance.pCharacter.pGOInfo.mTrans.position);
            LogicGame.instance.pPointerPos = point;
            LogicGame.instance.pMoveTowars = (point - LogicGame.instance.pCharacter.pGOInfo.mTrans.position).normalized;
        }
    }

    /// <summary>
    /// Hides this page, tears down the battle with DoDestroy(false) and switches to the
    /// mission-choose state.
    /// </summary>
    private void OnBlockOPFinishToMenu(System.Object userData)
    {
        Hide();

        LogicGame.instance.DoDestroy(false);

        GameStateMgr.instance.ChangeToGameState("GSMissionChoose", "UIMain");
    }

    /// <summary>
    /// Runs when the replay block operation finishes.
    /// </summary>
    private void OnBlockOPFinishToRestart(System.Object userData)
    {
        LogicGame.instance.RestartGame();
    }

    /// <summary>
    /// Spawns a pickup tip (text plus item icon) anchored 4.5 units forward of trans, reusing a
    /// cached entry when one exists.
    /// </summary>
    public void NewPickUpItemTxtUI(uint itemId, Transform trans, string txt, int fontSize)
    {
        bl_Text txtUI = null;
        if (mPickUpItemTipsCache.Count > 0)
        {
            txtUI = mPickUpItemTipsCache[0];
            mPickUpItemTipsCache.RemoveAt(0);
            txtUI.mTxt.Show();
        }
        else
        {
            // The clone is parented to this page, and its unique name lets GetChildCtrl return its
            // UIText.
            GameObject go = GameObject.Instantiate(mPickUpItemObj) as GameObject;
            go.name = go.name + (++mPickUpUIIdSeed);
            go.transform.SetParent(transform);
            RectTransform gorect = go.transform as RectTransform;
            gorect.localScale = Vector3.one;
            gorect.localPosition = Vector3.zero;

            txtUI = new bl_Text();
            txtUI.mTxt = GetChildCtrl<UIText>(go.name);
            txtUI.mImg = txtUI.mTxt.GetChildCtrl<UIImage>("Image");
        }

        txtUI.Rect = txtUI.mTxt.pRectTransform;
        // Kept in world space and reprojected every tick, so the tip follows its world point while
        // the camera moves.
        txtUI.m_Pos = trans.position + Vector3.forward * 4.5f;
        txtUI.mTxt.pText = txt;
        txtUI.m_Speed = 20;
        txtUI.Yquickness = Random.Range(-1.9f, -1.5f);
        txtUI.movement = bl_Guidance.Down;
        txtUI.Xcountervail = 0;
        txtUI.Ycountervail = 0;

        int randomNumber = Random.Range(0, 5);
        ItemInfo itemInfo = ItemSystem.instance.GetItemInfo(itemId);
        // An unknown item id leaves the icon as it was, which for a pooled entry is the sprite
        // from its last use.
        if (itemInfo != null)
        {
            txtUI.mImg.pSprite = UIResLoader.LoadSprite(itemInfo.pIconPath).GetObject();
        }

        txtUI.m_AfterScaleShowTime = 0.3f;
        txtUI.mTxt.pFontSize = fontSize;
        // Starts at scale 0.1 so the update loop can grow it to 1.
        txtUI.m_Scale = 0.1f;
        txtUI.Rect.localScale = Vector3.one * txtUI.m_Scale;
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.pMainCamera, txtUI.m_Pos);
        Vector2 locationPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, screenPos, UISystem.Get2DCameraPageRoot().pCamera, out locationPos);
        txtUI.Rect.anchoredPosition = locationPos;

        mPickUpItemTipsList.Add(txtUI);
    }

    /// <summary>
    /// Each entry grows from 0.1 while drifting, snaps to exactly 1 on overshoot, holds for 0.3 s,
    /// then is hidden and cached; e.g. 0.98 + 0.056 gives 1.036, the next tick sets 1, and the 0.3
    /// s countdown starts the tick after.
    /// </summary>
    public void UpdatePickUpTipsTxtUI(float deltaTime)
    {
        bl_Text txtUI = null;
        // Iterates backwards so RemoveAt(i) does not skip the next entry.
        for (int i = mPickUpItemTipsList.Count - 1; i >= 0; --i)
        {
            txtUI = mPickUpItemTipsList[i];
            if (txtUI.m_Scale < 1)
            {
                txtUI.m_Scale += deltaTime * FadeSpeed;
                txtUI.Rect.localScale = Vector3.one * txtUI.m_Scale;

                txtUI.Yquickness += deltaTime * YquicknessScaleFactor;
                // Offsets build up in page pixels; because Yquickness stays negative, the Down
                // case increases Ycountervail, e.g. dt 0.016 at -1.7 adds about 7 px.
                switch (txtUI.movement)
                {
                    case bl_Guidance.Up:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed * txtUI.Yquickness;
                        break;
                    case bl_Guidance.Down:
                        txtUI.Ycountervail -= deltaTime * FloatingSpeed * txtUI.Yquickness;
                        break;
                    case bl_Guidance.Left:
                        txtUI.Xcountervail -= deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.Right:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.RightUp:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail += deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.RightDown:
                        txtUI.Ycountervail -= deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail += deltaTime * FloatingSpeed * 0.8f;
                        break;
                    case bl_Guidance.LeftUp:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail -= deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.LeftDown:
                        txtUI.Ycountervail -= deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail -= deltaTime * FloatingSpeed * 0.8f;
                        break;
                }
            }
            else if (txtUI.m_Scale > 1)
            {
                // The snap tick does not count toward the hold time.
                txtUI.m_Scale = 1;
                txtUI.Rect.localScale = Vector3.one * txtUI.m_Scale;
            }
            else
            {
                txtUI.m_AfterScaleShowTime -= deltaTime;
                if (txtUI.m_AfterScaleShowTime <= 0)
                {
                    txtUI.mTxt.Hide();
                    mPickUpItemTipsCache.Add(txtUI);
                    mPickUpItemTipsList.RemoveAt(i);
                    // A removed entry skips the repositioning below.
                    continue;
                }
            }

            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.pMainCamera, txtUI.m_Pos);
            Vector2 locationPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, screenPos, UISystem.Get2DCameraPageRoot().pCamera, out locationPos);
            // The world point is reprojected and the accumulated drift is added on top.
            txtUI.Rect.anchoredPosition = locationPos + new Vector2(txtUI.Xcountervail, txtUI.Ycountervail);
        }
    }

    /// <summary>
    /// Spawns a player-damage text 5 units forward of trans; unlike pickup tips it has no icon.
    /// </summary>
    public void NewPlayerDropHPTxtUI(Transform trans, string txt, int fontSize)
    {
        bl_Text txtUI = null;
        if (mPlayerDropHPTipsCache.Count > 0)
        {
            txtUI = mPlayerDropHPTipsCache[0];
            mPlayerDropHPTipsCache.RemoveAt(0);
            txtUI.mTxt.Show();
        }
        else
        {
            GameObject go = GameObject.Instantiate(mPlayerDropHPObj) as GameObject;
            go.name = go.name + (++mPlayerDropHpIdSeed);
            go.transform.SetParent(transform);
            RectTransform gorect = go.transform as RectTransform;
            gorect.localScale = Vector3.one;
            gorect.localPosition = Vector3.zero;

            txtUI = new bl_Text();
            txtUI.mTxt = GetChildCtrl<UIText>(go.name);
        }

        txtUI.Rect = txtUI.mTxt.pRectTransform;
        txtUI.m_Pos = trans.position + Vector3.forward * 5;
        txtUI.mTxt.pText = txt;
        txtUI.m_Speed = 20;
        txtUI.Yquickness = Random.Range(-1.9f, -1.5f);
        txtUI.movement = bl_Guidance.Down;
        txtUI.Xcountervail = 0;
        txtUI.Ycountervail = 0;

        int randomNumber = Random.Range(0, 5);

        txtUI.m_AfterScaleShowTime = 0.3f;
        txtUI.mTxt.pFontSize = fontSize;
        txtUI.m_Scale = 0.1f;
        txtUI.Rect.localScale = Vector3.one * txtUI.m_Scale;
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.pMainCamera, txtUI.m_Pos);
        Vector2 locationPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, screenPos, UISystem.Get2DCameraPageRoot().pCamera, out locationPos);
        txtUI.Rect.anchoredPosition = locationPos;

        mPlayerDropHPTipsList.Add(txtUI);
    }

    /// <summary>
    /// Same grow, snap, hold and cache cycle as the pickup tips, applied to the player-damage
    /// texts.
    /// </summary>
    public void UpdatePlayerDropHPTipsTxtUI(float deltaTime)
    {
        bl_Text txtUI = null;
        for (int i = mPlayerDropHPTipsList.Count - 1; i >= 0; --i)
        {
            txtUI = mPlayerDropHPTipsList[i];
            if (txtUI.m_Scale < 1)
            {
                txtUI.m_Scale += deltaTime * FadeSpeed;
                txtUI.Rect.localScale = Vector3.one * txtUI.m_Scale;

                txtUI.Yquickness += deltaTime * YquicknessScaleFactor;
                switch (txtUI.movement)
                {
                    case bl_Guidance.Up:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed * txtUI.Yquickness;
                        break;
                    case bl_Guidance.Down:
                        txtUI.Ycountervail -= deltaTime * FloatingSpeed * txtUI.Yquickness;
                        break;
                    case bl_Guidance.Left:
                        txtUI.Xcountervail -= deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.Right:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.RightUp:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail += deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.RightDown:
                        txtUI.Ycountervail -= deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail += deltaTime * FloatingSpeed * 0.8f;
                        break;
                    case bl_Guidance.LeftUp:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail -= deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.LeftDown:
                        txtUI.Ycountervail -= deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail -= deltaTime * FloatingSpeed * 0.8f;
                        break;
                }
            }
            else if (txtUI.m_Scale > 1)
            {
                txtUI.m_Scale = 1;
                txtUI.Rect.localScale = Vector3.one * txtUI.m_Scale;
            }
            else
            {
                txtUI.m_AfterScaleShowTime -= deltaTime;
                if (txtUI.m_AfterScaleShowTime <= 0)
                {
                    txtUI.mTxt.Hide();
                    mPlayerDropHPTipsCache.Add(txtUI);
                    mPlayerDropHPTipsList.RemoveAt(i);
                    continue;
                }
            }

            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.pMainCamera, txtUI.m_Pos);
            Vector2 locationPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, screenPos, UISystem.Get2DCameraPageRoot().pCamera, out locationPos);
            txtUI.Rect.anchoredPosition = locationPos + new Vector2(txtUI.Xcountervail, txtUI.Ycountervail);
        }
    }

    /// <summary>
    /// Spawns a crit text at trans's position; its text and font size are not set here, so they
    /// come from the prefab or the pooled entry.
    /// </summary>
    public void NewBaojipTxtUI(Transform trans)
    {
        bl_Text txtUI = null;
        if (mBaojiCache.Count > 0)
        {
            txtUI = mBaojiCache[0];
            mBaojiCache.RemoveAt(0);
            txtUI.mTxt.Show();
        }
        else
        {
            GameObject go = GameObject.Instantiate(mBaojiObj) as GameObject;
            go.name = go.name + (++mBaojiIdSeed);
            go.transform.SetParent(transform);
            RectTransform gorect = go.transform as RectTransform;
            gorect.localScale = Vector3.one;
            gorect.localPosition = Vector3.zero;

            txtUI = new bl_Text();
            txtUI.mTxt = GetChildCtrl<UIText>(go.name);
            txtUI.mImg = txtUI.mTxt.GetChildCtrl<UIImage>("Image");
        }

        txtUI.Rect = txtUI.mTxt.pRectTransform;
        txtUI.m_Pos = trans.position;
        txtUI.m_Speed = 20;
        txtUI.Yquickness = Random.Range(-1.9f, -1.5f);
        // Range(0, 100) returns 0..99, so 49 of 100 values (51..99) pick RightDown and 51 pick
        // LeftDown.
        txtUI.movement = Random.Range(0, 100) > 50 ? bl_Guidance.RightDown : bl_Guidance.LeftDown;
        txtUI.Xcountervail = 0;
        txtUI.Ycountervail = 0;

        txtUI.m_AfterScaleShowTime = 0.3f;
        txtUI.m_Scale = 0.1f;
        txtUI.Rect.localScale = Vector3.one * txtUI.m_Scale;
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.pMainCamera, txtUI.m_Pos);
        Vector2 locationPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, screenPos, UISystem.Get2DCameraPageRoot().pCamera, out locationPos);
        txtUI.Rect.anchoredPosition = locationPos;

        mBaojiActive.Add(txtUI);
    }

    /// <summary>
    /// Same cycle as the other pools, applied to the crit texts.
    /// </summary>
    public void UpdateBaojiTxtUI(float deltaTime)
    {
        bl_Text txtUI = null;
        for (int i = mBaojiActive.Count - 1; i >= 0; --i)
        {
            txtUI = mBaojiActive[i];
            if (txtUI.m_Scale < 1)
            {
                txtUI.m_Scale += deltaTime * FadeSpeed;
                txtUI.Rect.localScale = Vector3.one * txtUI.m_Scale;

                txtUI.Yquickness += deltaTime * YquicknessScaleFactor;
                switch (txtUI.movement)
                {
                    case bl_Guidance.Up:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed * txtUI.Yquickness;
                        break;
                    case bl_Guidance.Down:
                        txtUI.Ycountervail -= deltaTime * FloatingSpeed * txtUI.Yquickness;
                        break;
                    case bl_Guidance.Left:
                        txtUI.Xcountervail -= deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.Right:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.RightUp:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail += deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.RightDown:
                        txtUI.Ycountervail -= deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail += deltaTime * FloatingSpeed * 0.8f;
                        break;
                    case bl_Guidance.LeftUp:
                        txtUI.Ycountervail += deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail -= deltaTime * FloatingSpeed;
                        break;
                    case bl_Guidance.LeftDown:
                        txtUI.Ycountervail -= deltaTime * FloatingSpeed * txtUI.Yquickness;
                        txtUI.Xcountervail -= deltaTime * FloatingSpeed * 0.8f;
                        break;
                }
            }
            else if (txtUI.m_Scale > 1)
            {
                txtUI.m_Scale = 1;
                txtUI.Rect.localScale = Vector3.one * txtUI.m_Scale;
            }
            else
            {
                txtUI.m_AfterScaleShowTime -= deltaTime;
                if (txtUI.m_AfterScaleShowTime <= 0)
                {
                    txtUI.mTxt.Hide();
                    mBaojiCache.Add(txtUI);
                    mBaojiActive.RemoveAt(i);
                    continue;
                }
            }

            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.pMainCamera, txtUI.m_Pos);
            Vector2 locationPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, screenPos, UISystem.Get2DCameraPageRoot().pCamera, out locationPos);
            txtUI.Rect.anchoredPosition = locationPos + new Vector2(txtUI.Xcountervail, txtUI.Ycountervail);
        }
    }

    /// <summary>
    /// true starts both prompt tweens; false stops only those of buttons that still have charges,
    /// so empty buttons keep prompting.
    /// </summary>
    public void CtrlSkillPrompt(bool ifPrompt)
    {
        uint dazhaoCnt = PlayerArchiveMgr.instance.GetDazhao();
        if (ifPrompt == false && dazhaoCnt <= 0)
        {
        }
        else
        {
            CtrlSkillAngryBtnAnim(ifPrompt);
        }

        uint hudunCnt = PlayerArchiveMgr.instance.GetHudun();
        if (ifPrompt == false && hudunCnt <= 0)
        {
        }
        else
        {
            CtrlSkillDefenseBtnAnim(ifPrompt);
        }
    }

    /// <summary>
    /// Plays the defense button's "prompt" tween when anim is true and stops it otherwise.
    /// </summary>
    public void CtrlSkillDefenseBtnAnim(bool anim)
    {
        if (anim)
        {
            PlayTween btnAnim = PlayTween.GetPlayTween(mBtnSkillDefense.pRectTransform, "prompt");
            btnAnim.Play(true);
        }
        else
        {
            PlayTween btnAnim = PlayTween.GetPlayTween(mBtnSkillDefense.pRectTransform, "prompt");
            btnAnim.Stop();
        }
    }

    /// <summary>
    /// Same toggle for the angry button's "prompt" tween.
    /// </summary>
    public void CtrlSkillAngryBtnAnim(bool anim)
    {
        if (anim)
        {
            PlayTween btnAnim = PlayTween.GetPlayTween(mBtnSkillAngry.pRectTransform, "prompt");
            btnAnim.Play(true);
        }
        else
        {
            PlayTween btnAnim = PlayTween.GetPlayTween(mBtnSkillAngry.pRectTransform, "prompt");
            btnAnim.Stop();
        }
    }

    #region TxtUI

    /// <summary>
    /// State for one floating text: its controls, world anchor, drift direction, accumulated pixel
    /// offsets, growth scale and remaining hold time.
    /// </summary>
    private class bl_Text
    {
        public UIText mTxt;
        public UIImage mImg;
        public RectTransform Rect;
        public int m_EnemyInsID;
        public bl_Guidance movement;
        /// <summary>
        /// Pixel offsets added to the projected position; they are reset to 0 each time an entry is
        /// spawned or reused.
        /// </summary>
        public float Xcountervail;
        public float Ycountervail;
        public float m_Speed;
        public Vector3 m_Pos;
        /// <summary>
        /// Vertical speed factor that is randomised per spawn and increased every tick while the
        /// entry grows.
        /// </summary>
        public float Yquickness;
        public float m_Scale;
        /// <summary>
        /// Hold time once scale reaches 1; the entry returns to its cache when this drops to 0 or
        /// below.
        /// </summary>
        public float m_AfterScaleShowTime;
    }

    //pick_up/player_hp
    private enum bl_Guidance
    {
        /// <summary>
        /// Read by the Update*TxtUI switches; pickup and HP texts use Down, while crit texts pick
        /// RightDown or LeftDown.
        /// </summary>
        Up,
        Down,
        Left,
        Right,
        LeftUp,
        RightUp,
        LeftDown,
        RightDown
    };
    #endregion
}
