/*
 * Drives the battle page as a player would, with touches, clicks on named page objects and
 * pointer-up events, then checks the game state, sounds, archive and HUD objects they change.
 * Covers steering and firing, refused and accepted pauses with the resume countdown, the two
 * skills with stock, cooldown and purchase dialogs, revives and their rising price, replay and
 * leave, score, coin and HP display, tips, the gift button and the first-game guide. Fight starts
 * mission 1 and waits for update state 3; Die hurts the craft each frame until it is dead.
 * Diamonds, skill stock and the first-game flag come from NewScene's setup or the archive manager.
 */
using System.Linq;
using UGUI;
using UI;
using UnityEngine.EventSystems;
using Xunit;

// The battle page's jobs, reached with touches and clicks on the page objects.
public class HudTests
{
    static UIPBattleMenu Hud { get { return BattleHost.Page<UIPBattleMenu>(); } }
    static LogicGame Game { get { return LogicGame.instance; } }
    static PlayerArchiveMgr Save { get { return PlayerArchiveMgr.instance; } }

    static string Text(string path)
    {
        return Hud.GetChildCtrl<UIText>(path).pText;
    }

    static bool On(string path)
    {
        return Hud.transform.Find(path).gameObject.activeSelf;
    }

    /// <summary>
    /// True while the named tween on that object is playing; used to tell which tips and buttons
    /// were shown or hidden.
    /// </summary>
    static bool Played(string path, string tween)
    {
        return PlayTween.GetPlayTween(Hud.transform.Find(path) as RectTransform, tween).pIsPlaying;
    }

    static string Price()
    {
        return BattleHost.Page<UIPSysMsg>().GetChildCtrl<UIText>("ImgPayIcon/TxtPrice").pText;
    }

    /// <summary>
    /// The countdown text on the continue page that follows a resume.
    /// </summary>
    static string Count()
    {
        return BattleHost.Page<UIPContinueReady>().GetChildCtrl<UIText>("TxtCount").pText;
    }

    /// <summary>
    /// Counts looping sounds now playing; the tests take one as the gun firing and none as silence.
    /// </summary>
    static int GunsFiring()
    {
        return AudioSystem.instance.pSound.pSoundList.Count(s => s.pParam.pLoop && s.pIsPlaying);
    }

    static void Fight()
    {
        BattleHost.StartMission(1);
        Assert.True(BattleHost.Run(20f, () => Game.pUpdateState == 3));
    }

    static void Die()
    {
        // Hurts the craft by 1000 every frame, for up to 3 seconds, until it is dead.
        Assert.True(BattleHost.Run(3f, () => Game.pCharacter.pIsDead, () => Game.pCharacter.OnHurt(1000f)));
    }

    [Fact]
    public void SteeringFollowsTheFingerFiresWhileItIsDownAndKeepsItOnTheScreen()
    {
        BattleHost.NewScene();
        Fight();
        Vector3 craft = Game.pCharacter.pGOInfo.mTrans.position;
        // A pressed touch at (800, 500) sets both the game's drag flag and the page's pointer
        // flag; a second later the craft is more than 3 units right of where it was.
        BattleHost.Touch(new Vector2(800f, 500f), true);
        Assert.True(Game.pIsDrag && Hud.pIsPointerDown);
        BattleHost.Run(1f);
        Assert.True(Game.pCharacter.pGOInfo.mTrans.position.x > craft.x + 3f);
        Assert.Equal(1, GunsFiring());

        BattleHost.Touch(new Vector2(0f, 1920f), false);
        Vector3 corner = Game.pPointerPos;
        // A touch far off screen leaves the pointer where the corner touch put it, so the pointer
        // is held inside the screen.
        BattleHost.Touch(new Vector2(-500f, 5000f), false);
        Assert.Equal(corner, Game.pPointerPos);

        // The lift goes straight to the drag area's IPointerUpHandler; 0.2 seconds later both
        // flags are clear and no looping sound plays.
        Hud.transform.Find("ImgDrag").GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData(null));
        BattleHost.Run(0.2f);
        Assert.False(Game.pIsDrag || Hud.pIsPointerDown);
        Assert.Equal(0, GunsFiring());

        // Relative steering: the target starts at the craft and moves as the finger moves.
        UIPBattleMenu.sDirectControl = false;
        BattleHost.Touch(new Vector2(100f, 300f), true);
        float x = Game.pPointerPos.x;
        BattleHost.Touch(new Vector2(400f, 300f), false);
        // sDirectControl is static and read by later tests, so it is set back to true before the
        // asserts, which could otherwise stop the test first.
        UIPBattleMenu.sDirectControl = true;
        // Pressing at x 100 puts the target on the craft's x to one decimal; dragging 300 pixels
        // right moves it more than 3 units.
        Assert.Equal(Game.pCharacter.pGOInfo.mTrans.position.x, x, 1);
        Assert.True(Game.pPointerPos.x > x + 3f);
    }

    [Theory]
    [InlineData("takeoff")]
    [InlineData("first game")]
    [InlineData("do not escape")]
    public void PauseIsRefused(string when)
    {
        // The first-game flag is set through the archive setup and the no-escape flag on MainObj,
        // each only in its own case.
        BattleHost.NewScene(s => s.pIsFirstInGame = when == "first game");
        MainObj.instance.pDoNotEscape = when == "do not escape";
        BattleHost.StartMission(1);
        // In the takeoff case pause is tried one second after the start, before combat; the other
        // cases wait for update state 3.
        BattleHost.Run(when == "takeoff" ? 1f : 0f);
        if (when != "takeoff")
        {
            Assert.True(BattleHost.Run(20f, () => Game.pUpdateState == 3));
        }
        BattleHost.Click<UIPBattleMenu>("BtnPause");
        // A refused pause leaves time running, updates going and no pause page.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Game.pStopUpdate || BattleHost.Visible<UIPMissionPause>());
    }

    [Fact]
    public void PauseStopsTheBattleAndResumeCountsDownBeforeItGoesOnWithTheGunHeard()
    {
        BattleHost.NewScene();
        Fight();
        // The finger stays down from here to the end of the test.
        BattleHost.Touch(new Vector2(540f, 500f), true);
        BattleHost.Run(0.5f);
        BattleHost.Click<UIPBattleMenu>("BtnPause");
        Assert.True(Time.timeScale == 0f && Game.pStopUpdate && BattleHost.Visible<UIPMissionPause>());
        Assert.Equal(0, GunsFiring());
        // Back and Replay play their show tween; Relive does not.
        Assert.True(Played("BtnBack", "ShowBtn") && Played("BtnReplay", "ShowBtn") && !Played("BtnRelive", "ShowBtn"));
        float elapse = Game.pGameTimeElapse;
        // A second at time scale 0 must not move pGameTimeElapse.
        BattleHost.Run(1f);
        Assert.Equal(elapse, Game.pGameTimeElapse);

        // Resume hides the pause page and starts a countdown at "3" during which updates stay
        // stopped; 1.1 seconds later it reads "2", and within 2 more seconds the countdown page is
        // gone and time scale is 1.
        BattleHost.Click<UIPMissionPause>("BtnResume");
        Assert.False(BattleHost.Visible<UIPMissionPause>());
        Assert.Equal("3", Count());
        BattleHost.Run(1.1f);
        Assert.True(Count() == "2" && Game.pStopUpdate);
        BattleHost.Run(2f);
        Assert.False(BattleHost.Visible<UIPContinueReady>() || Game.pStopUpdate);
        Assert.Equal(1f, Time.timeScale);
        BattleHost.Run(0.5f);
        // Half a second at normal speed must advance game time by more than 0.4.
        Assert.True(Game.pGameTimeElapse > elapse + 0.4f);
        // The finger was held throughout, so the gun fires and is heard again.
        Assert.Equal(1, GunsFiring());
    }

    [Theory]
    [InlineData("Skill1Blank", 0u, 9f)]
    [InlineData("Skill1Blank", 3u, 10.21f)]
    [InlineData("Skill2Blank", 3u, 7.21f)]
    public void ASkillSpendsOnePlaysOnTheCraftAndCoolsDown(string skill, uint lvl, float cooldown)
    {
        // Skill 11005 (init 1, inc 0.1) lengthens both cooldowns by 1 * 1.1^(lvl - 1).
        BattleHost.NewScene(s => s.pSkillDict[11005] = new SkillArchiveInfo { pId = 11005, pLvl = lvl });
        Fight();
        // Skill1Blank is the shield and Skill2Blank the angry skill; each has its own mask, count
        // text, tip and cooldown field.
        bool shield = skill == "Skill1Blank";
        string mask = skill + (shield ? "/Skill1Mask" : "/Skill2Mask");
        // Clicked twice, yet stock falls by one to 2: the second click lands in the cooldown.
        BattleHost.Click<UIPBattleMenu>(skill);
        BattleHost.Click<UIPBattleMenu>(skill);
        Assert.Equal(2u, shield ? Save.GetHudun() : Save.GetDazhao());
        Assert.Equal("2", Text(skill + "/TxtCnt"));
        Assert.True(shield ? Game.pCharacter.IsPlayingSkillDefense() : Game.pCharacter.pSkillAngryTime > 0f);
        Assert.True(Played(shield ? "ImgHudunTip" : "ImgDazhaoTip", "Show"));
        // Expected cooldowns: 9 for the shield at level 0, 9 + 1.1^2 = 10.21 at level 3, and 6 +
        // 1.21 = 7.21 for the angry skill at level 3.
        Assert.Equal(cooldown, shield ? Hud.mSkillDefenseMaskTime : Hud.mSkillAngryMaskTime, 3);
        BattleHost.Run(1f);
        Assert.True(On(mask) && On(skill + "/TxtCD"));
        // After one second the text is the remaining time rounded, so 10.21 - 1 = 9.21 shows "9",
        // and the fill is the remaining fraction, e.g. 8 / 9, about 0.89, at level 0.
        Assert.Equal(System.Math.Round(cooldown - 1f).ToString(), Text(skill + "/TxtCD"));
        Assert.Equal((cooldown - 1f) / cooldown, Hud.GetChildCtrl<UIImage>(mask).pFillAmount, 1);
        // The mask must still be up 0.1 seconds before the cooldown ends and gone 0.1 seconds
        // after.
        BattleHost.Run(cooldown - 1.1f);
        Assert.True(On(mask));
        BattleHost.Run(0.2f);
        Assert.False(On(mask) || On(skill + "/TxtCD"));
    }

    [Theory]
    [InlineData("Skill1Blank", 2)]
    [InlineData("Skill2Blank", 3)]
    public void ASkillWithNoStockOffersThreeForThirtyDiamonds(string skill, int msgID)
    {
        // Zero diamonds from setup and three of each skill taken away, so clicking either skill
        // finds no stock.
        BattleHost.NewScene(s => s.pDiamond = 0);
        Save.UpdateHudun(-3, false);
        Save.UpdateDazhao(-3, false);
        Fight();
        // A click with no stock and no diamonds: the dialog stays open on buy, cancel resumes.
        BattleHost.Click<UIPBattleMenu>(skill);
        // The offer stops time; message 2 is for the shield and 3 for the angry skill, each priced
        // "30".
        Assert.Equal(0f, Time.timeScale);
        Assert.True(BattleHost.Visible<UIPSysMsg>() && BattleHost.Page<UIPSysMsg>().pMsgID == msgID);
        Assert.Equal("30", Price());
        BattleHost.Click<UIPSysMsg>("BtnBuy");
        Assert.True(BattleHost.Visible<UIPSysMsg>());
        BattleHost.Click<UIPSysMsg>("BtnCancel");
        Assert.False(BattleHost.Visible<UIPSysMsg>());
        // Cancel closes the dialog and starts the resume countdown, here showing "2"; time scale
        // is back to 1 within 2.1 seconds.
        Assert.Equal("2", Count());
        BattleHost.Run(2.1f);
        Assert.Equal(1f, Time.timeScale);

        // With exactly 30 diamonds, buy closes the dialog, spends all 30 and sets the stock to 3,
        // shown on the button and by the floating "Bought!" tip.
        Save.UpdateDiamond(30, false);
        BattleHost.Click<UIPBattleMenu>(skill);
        BattleHost.Click<UIPSysMsg>("BtnBuy");
        Assert.False(BattleHost.Visible<UIPSysMsg>());
        Assert.Equal(0u, Save.GetDiamond());
        Assert.Equal(3u, msgID == 2 ? Save.GetHudun() : Save.GetDazhao());
        Assert.Equal("3", Text(skill + "/TxtCnt"));
        Assert.Equal("Bought!", BattleHost.Page<UIPFloatTips>().GetChildCtrl<UIText>("TxtTip").pText);
        Assert.True(BattleHost.Run(2.1f, () => Time.timeScale == 1f));
    }

    [Fact]
    public void DeathOffersTheReviveGiftUnpaidAndADiamondReviveAndGivingUpLoses()
    {
        BattleHost.NewScene(s => s.pDiamond = 0);
        Fight();
        Die();
        // Death opens message 1 priced 10 with the revive gift on top; buying the gift here leaves
        // the craft dead and the gift page up, and buying the revive with no diamonds leaves the
        // dialog up.
        Assert.True(BattleHost.Visible<UIPSysMsg>() && BattleHost.Page<UIPSysMsg>().pMsgID == 1);
        Assert.Equal("10", Price());
        Assert.Equal(EGiftID.Revive, BattleHost.Page<UIPGift>().pGift);
        BattleHost.Click<UIPGift>("BtnBuy");
        Assert.True(BattleHost.Visible<UIPGift>() && Game.pCharacter.pIsDead);
        BattleHost.Click<UIPGift>("BtnClose");
        BattleHost.Click<UIPSysMsg>("BtnBuy");
        Assert.True(BattleHost.Visible<UIPSysMsg>() && Game.pCharacter.pIsDead);

        // Given 10 diamonds, the revive brings the craft back at 100/100 HP, spends them all, and
        // 0.4 seconds later the tip sprite checked below is shown.
        Save.UpdateDiamond(10, false);
        BattleHost.Click<UIPSysMsg>("BtnBuy");
        Assert.False(Game.pCharacter.pIsDead || BattleHost.Visible<UIPSysMsg>());
        Assert.Equal("100/100", Text("HP/Text"));
        Assert.Equal(0u, Save.GetDiamond());
        BattleHost.Run(0.4f);
        Assert.Equal("DwzUI/Page/UIPBattleMenu/cgfh", Hud.GetChildCtrl<UIImage>("TxtTip").pSprite.name);

        BattleHost.Run(3f);
        // The second death asks 20; turning down both offers ends the run, and two seconds after
        // the finish page appears its lose image is active.
        Die();
        Assert.Equal("20", Price());
        BattleHost.Click<UIPGift>("BtnClose");
        BattleHost.Click<UIPSysMsg>("BtnCancel");
        Assert.True(BattleHost.Run(10f, () => BattleHost.Visible<UIPFinishMission>()));
        BattleHost.Run(2f);
        Assert.True(BattleHost.Page<UIPFinishMission>().transform.Find("ImgLose").gameObject.activeSelf);
    }

    [Fact]
    public void ReviveCostsTenMorePerReviveAndTheThirdDeathFinishes()
    {
        // 30 diamonds pay exactly the 10 and 20 of the first two revives, leaving none.
        BattleHost.NewScene(s => s.pDiamond = 30);
        Fight();
        for (int i = 1; i <= 2; i++)
        {
            Die();
            Assert.Equal((10 * i).ToString(), Price());
            BattleHost.Click<UIPGift>("BtnClose");
            BattleHost.Click<UIPSysMsg>("BtnBuy");
            Assert.Equal((uint)i, Game.pReLiveCnt);
            // Three seconds pass between a revive and the next death; pReLiveCnt counts the
            // revives bought.
            BattleHost.Run(3f);
        }
        Assert.Equal(0u, Save.GetDiamond());
        // The third death shows no revive dialog and reaches the finish page within 10 seconds.
        Die();
        Assert.False(BattleHost.Visible<UIPSysMsg>());
        Assert.True(BattleHost.Run(10f, () => BattleHost.Visible<UIPFinishMission>()));
    }

    [Fact]
    public void ThePausedBattleCanBeReplayedOrLeftForTheMenu()
    {
        BattleHost.NewScene();
        Fight();
        BattleHost.Click<UIPBattleMenu>("BtnPause");
        // Replay restarts the mission: update state drops to 0, the pause page and stop flag
        // clear, and combat returns within 20 seconds.
        BattleHost.Click<UIPBattleMenu>("BtnReplay");
        Assert.True(BattleHost.Run(0.5f, () => Game.pUpdateState == 0));
        BattleHost.Run(0.1f);
        Assert.False(BattleHost.Visible<UIPMissionPause>() || Game.pStopUpdate);
        Assert.True(BattleHost.Run(20f, () => Game.pUpdateState == 3));

        BattleHost.Click<UIPBattleMenu>("BtnPause");
        // Back goes to the mission-choose state, hides the battle and pause pages and clears the
        // craft.
        BattleHost.Click<UIPBattleMenu>("BtnBack");
        BattleHost.Run(0.5f);
        Assert.False(BattleHost.Visible<UIPBattleMenu>() || BattleHost.Visible<UIPMissionPause>());
        Assert.Null(Game.pCharacter);
        Assert.Equal("GSMissionChoose", GameStateMgr.instance.pCurGameState);
        // The menu picks a battle again, so the next scene has one to tear down.
        BattleHost.StartMission(1);
    }

    [Fact]
    public void TheHudCountsScoreCoinsAndHpWithFloatingTexts()
    {
        BattleHost.NewScene();
        Fight();
        // The endless score and wave marker are for endless mode only, and come back with it.
        Assert.False(On("ImgEndlessScore") || On("MEndlessFlag"));
        // DoDestroy(false) tears each battle down before the next one starts, so the endless
        // elements are seen shown and then hidden again.
        Game.DoDestroy(false);
        BattleHost.StartEndless(1);
        Assert.True(On("ImgEndlessScore") && On("MEndlessFlag"));
        Game.DoDestroy(false);
        Fight();
        // A fresh mission opens with the tip sprite named kszd.
        Assert.Equal("DwzUI/Page/UIPBattleMenu/kszd", Hud.GetChildCtrl<UIImage>("TxtTip").pSprite.name);
        // The finger sweeps until both score and coins are above zero, within 60 seconds.
        Assert.True(BattleHost.Run(60f, () => Game.pScore > 0 && Game.pCoin > 0, BattleHost.SweepingFinger()));
        Assert.Equal("x " + Game.pScore, Text("ImgKill/Txt"));
        // A score gain puts a TxtAdd clone under ImgKill whose text starts with "+".
        Assert.Contains(Hud.transform.Find("ImgKill").GetComponentsInChildren<UIText>(), t => t.name.StartsWith("TxtAdd(Clone)") && t.pText.StartsWith("+"));

        // Coins picked up less than a second apart sound higher each time.
        Transform craft = Game.pCharacter.pGOInfo.mTrans;
        // Three coins of 5 in one frame; the last two coin sounds must differ in pitch by 0.05.
        for (int i = 0; i < 3; i++)
        {
            Game.AddCoin(5, craft.position);
        }
        float[] pitch = AudioSystem.instance.pSound.pSoundList.Select(s => s.pParam.pPitch).ToArray();
        Assert.Equal(0.05f, pitch[pitch.Length - 1] - pitch[pitch.Length - 2], 3);
        // The coin text may lag behind the count, so it is polled for up to a second.
        Assert.True(BattleHost.Run(1f, () => Text("ImgCoin/Txt") == "x " + Game.pCoin));

        // A miss multiplier of 0 so the 7-point hit lands; the HP text shows the rest rounded to a
        // whole number over 100.
        Game.pCharacterMissMul = 0f;
        float hp = Game.pCharacter.pHP;
        Game.pCharacter.OnHurt(7f);
        Assert.Equal((hp - 7f).ToString("F0") + "/100", Text("HP/Text"));
        // Takes the newest HP-drop tip clone, reading "-7"; within 0.2 seconds it rises and stays
        // over half size, and 0.5 seconds later it is hidden.
        UIText drop = Hud.GetComponentsInChildren<UIText>().Last(t => t.name.StartsWith("PlayerDropHPTip(Clone)"));
        Assert.Equal("-7", drop.pText);
        float y = drop.pRectTransform.anchoredPosition.y;
        BattleHost.Run(0.2f);
        Assert.True(drop.pRectTransform.anchoredPosition.y > y && drop.pRectTransform.localScale.x > 0.5f);
        BattleHost.Run(0.5f);
        Assert.False(drop.gameObject.activeSelf);
    }

    [Fact]
    public void TipsShowAndHideAndTheGiftButtonOffersAnUnboughtGift()
    {
        BattleHost.NewScene();
        Fight();
        // The boss-angry tip sets the tip sprite named bossfennu.
        Hud.ShowBossAngryTxtTip();
        Assert.Equal("DwzUI/Page/UIPBattleMenu/bossfennu", Hud.GetChildCtrl<UIImage>("TxtTip").pSprite.name);
        Hud.ShowPowerUpTxtTip();
        // Showing power-max while power-up is up hides power-up; power-max then hides by itself
        // within 1.6 seconds.
        Hud.ShowPowerUpMaxTxtTip();
        Assert.True(Played("ImgPowerMaxTip", "Show") && Played("ImgPowerUpTip", "Hide"));
        Assert.True(BattleHost.Run(1.6f, () => Played("ImgPowerMaxTip", "Hide")));
        // The yuanbao tip takes the slot from a power-max tip still up.
        BattleHost.Run(0.1f);
        Hud.ShowPowerUpMaxTxtTip();
        Hud.ShowYuanbaoTxtTip();
        Assert.True(Played("ImgPowerMaxTip", "Hide"));

        Assert.True(On("BtnGift"));
        // The gift button shows the Invincible gift's real name from the item system.
        Assert.Equal(ItemSystem.instance.GetItemInfo((uint)EGiftID.Invincible).pRealName, Text("BtnGift/Text"));
        BattleHost.Click<UIPBattleMenu>("BtnGift");
        // The gift page stops time without opening the pause page; closing it brings time back
        // within 3.1 seconds.
        Assert.True(Time.timeScale == 0f && BattleHost.Visible<UIPGift>() && !BattleHost.Visible<UIPMissionPause>());
        BattleHost.Click<UIPGift>("BtnClose");
        Assert.True(BattleHost.Run(3.1f, () => Time.timeScale == 1f));

        string gift = LogicGiftSystem.GetProductId(EGiftID.Invincible);
        // Marking the gift paid and refreshing hides the button; paid is cleared again at once so
        // later tests find it unpaid, and the button stays hidden because no refresh follows.
        Services.AppStore.instance.SetPaid(gift, true);
        Hud.RefrashShowGift();
        Services.AppStore.instance.SetPaid(gift, false);
        Assert.False(On("BtnGift"));
    }

    [Fact]
    public void TheFirstGameTeachesThenGuidesEachSkillThenIsSavedAsDone()
    {
        BattleHost.NewScene(s => s.pIsFirstInGame = true);
        BattleHost.StartMission(1);
        System.Action finger = BattleHost.SweepingFinger();
        // The teaching page shows during the first mission with time stopped; after OK the game
        // goes on through the pause page's Resume.
        Assert.True(BattleHost.Run(30f, () => BattleHost.Visible<UIPFirstGameTeach>(), finger));
        Assert.Equal(0f, Time.timeScale);
        BattleHost.Click<UIPFirstGameTeach>("BtnOK");
        BattleHost.Click<UIPMissionPause>("BtnResume");

        Assert.True(BattleHost.Run(60f, () => BattleHost.Visible<UIPGuideMask>(), finger));
        // The angry-skill guide comes first, and during it the shield button spends nothing, so
        // stock stays 3; the angry button ends the guide, restores time and leaves 2 of its own.
        Assert.Equal(GuideState.BattleSkillAngryGuide, UIGuideSystem.instance.pGuideState);
        Assert.Equal(0f, Time.timeScale);
        BattleHost.Click<UIPBattleMenu>("Skill1Blank");
        Assert.Equal(3u, Save.GetHudun());
        BattleHost.Click<UIPBattleMenu>("Skill2Blank");
        Assert.False(BattleHost.Visible<UIPGuideMask>());
        Assert.True(Time.timeScale == 1f && Save.GetDazhao() == 2u);

        // The finger lifts, so the craft holds its fire and the enemy that brings the shield
        // guide lives long enough to bring it.
        Hud.transform.Find("ImgDrag").GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData(null));
        Assert.True(BattleHost.Run(60f, () => BattleHost.Visible<UIPGuideMask>()));
        Assert.Equal(GuideState.BattleSkillDefenseGuide, UIGuideSystem.instance.pGuideState);
        // In the shield guide the shield click ends the guide and spends one, from 3 to 2.
        BattleHost.Click<UIPBattleMenu>("Skill1Blank");
        Assert.Equal(GuideState.EndGuide, UIGuideSystem.instance.pGuideState);
        Assert.True(Time.timeScale == 1f && Save.GetHudun() == 2u);
        // Initialising the archive again shows the first-game flag saved as false.
        Save.DoInit();
        Assert.False(Save.pPlayerArchiveInfo.pIsFirstInGame);
    }
}
