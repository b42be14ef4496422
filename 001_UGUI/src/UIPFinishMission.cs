/*
 * Shows a battle result after a delay. SetScoreDelay stores the result, with the base awards added
 * in, and blanks every image and text. OnTick then counts the delay down, and since the page
 * system ticks only shown pages, the count runs only while the page is visible. When it reaches
 * zero, ShowScore fills in the result once. Both buttons hide the page: back ends the battle and
 * changes the game state, and replay restarts the battle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

/// <summary>
/// The result page at a battle's end: win or lose, stars, score and the items won (the ones
/// picked up plus the mission's base award), shown after a short delay. Back leaves for the
/// mission choice, replay starts the battle again.
/// </summary>
public class UIPFinishMission : UIPageCore
{
    private UIControl mImgWin;
    private UIControl mImgLose;
    private UIControl mImgUnlockNext;
    private UIControl[] mImgStars = new UIControl[3];
    private UIText mTxtScore;
    private UIText mTxtCoin;
    private UIText mTxtCrystal;
    private UIText mTxtChest;
    private UIText mTxtFragment;
    private UIButton mBtnBack;
    private UIButton mBtnReplay;

    private float mScoreDelay;
    private bool mIsScoreWaiting;
    private bool mUnlockNext;
    private bool mWin;
    private byte mStars;
    private uint mScore;
    private uint mCoin;
    private uint mCrystal;
    private uint mChest;
    private uint mFragment;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mImgWin = GetChildCtrl<UIControl>("ImgWin");
        mImgLose = GetChildCtrl<UIControl>("ImgLose");
        mImgUnlockNext = GetChildCtrl<UIControl>("ImgUnlockNext");
        for (int i = 0; i < mImgStars.Length; i++)
        {
            // Binds the children Stars/ImgStar1 to Stars/ImgStar3, with index i bound to ImgStar(i
            // + 1).
            mImgStars[i] = GetChildCtrl<UIControl>("Stars/ImgStar" + (i + 1));
        }
        mTxtScore = GetChildCtrl<UIText>("TxtScore");
        mTxtCoin = GetChildCtrl<UIText>("Items/TxtCoin");
        mTxtCrystal = GetChildCtrl<UIText>("Items/TxtCrystal");
        mTxtChest = GetChildCtrl<UIText>("Items/TxtChest");
        mTxtFragment = GetChildCtrl<UIText>("Items/TxtFragment");
        mBtnBack = GetChildCtrl<UIButton>("BtnBack");
        mBtnBack.pEventListener.onPointerClick = this.UIPointerClick;
        mBtnReplay = GetChildCtrl<UIButton>("BtnReplay");
        mBtnReplay.pEventListener.onPointerClick = this.UIPointerClick;
    }

    /// <summary>
    /// Clears the result and shows it delay seconds later.
    /// </summary>
    public void SetScoreDelay(float delay, bool unlockNext, bool win, byte stars, uint coin, uint baseCoin, uint score, uint crystal, uint baseCrystal, uint chest, uint fragment, uint baseFragment)
    {
        mScoreDelay = delay;
        mIsScoreWaiting = true;
        mUnlockNext = unlockNext;
        mWin = win;
        mStars = stars;
        mScore = score;
        // The picked-up and base amounts are summed here: coin 12 and baseCoin 30 show as "x 42".
        mCoin = coin + baseCoin;
        mCrystal = crystal + baseCrystal;
        // Chests have no base award, so only the picked-up count shows.
        mChest = chest;
        mFragment = fragment + baseFragment;

        // Everything starts hidden and blank so that a result left from an earlier battle, as on
        // replay, does not show during the delay.
        mImgWin.Hide();
        mImgLose.Hide();
        mImgUnlockNext.Hide();
        for (int i = 0; i < mImgStars.Length; i++)
        {
            mImgStars[i].Hide();
        }
        mTxtScore.pText = "";
        mTxtCoin.pText = "";
        mTxtCrystal.pText = "";
        mTxtChest.pText = "";
        mTxtFragment.pText = "";
    }

    protected override void OnTick(float deltaTime)
    {
        base.OnTick(deltaTime);
        if (mIsScoreWaiting)
        {
            // With a delay of 1.5 and frames of 0.5 s, ShowScore runs on the third tick; a delay
            // of 0 or less shows the result on the first tick. Clearing the flag first keeps
            // ShowScore from running again.
            mScoreDelay -= deltaTime;
            if (mScoreDelay <= 0f)
            {
                mIsScoreWaiting = false;
                ShowScore();
            }
        }
    }

    private void ShowScore()
    {
        if (mWin)
        {
            mImgWin.Show();
        }
        else
        {
            mImgLose.Show();
        }
        if (mUnlockNext)
        {
            mImgUnlockNext.Show();
        }
        // The stars shown are capped by both the count and the three images: stars 2 shows two,
        // stars 5 shows three, and 0 shows none.
        for (int i = 0; i < mImgStars.Length && i < mStars; i++)
        {
            mImgStars[i].Show();
        }
        mTxtScore.pTextUInt = mScore;
        mTxtCoin.pText = "x " + mCoin;
        mTxtCrystal.pText = "x " + mCrystal;
        mTxtChest.pText = "x " + mChest;
        mTxtFragment.pText = "x " + mFragment;
    }

    private void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (go == mBtnBack.pGameObject)
        {
            Hide();
            // Back tears the battle down before switching the game state; replay restarts the
            // battle instead.
            LogicGame.instance.DoDestroy(false);
            GameStateMgr.instance.ChangeToGameState("GSMissionChoose", "UIMain");
        }
        else if (go == mBtnReplay.pGameObject)
        {
            Hide();
            LogicGame.instance.RestartGame();
        }
    }
}
