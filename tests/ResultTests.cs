/*
 * Each test drives a single mission finish through Finish, which forces the HP loss and kill
 * counts on a fresh scene before calling FinishGame. The tests then check stars, awards, VIP and
 * gift multipliers, unlocks, the rating page, the loss pages, task and achievement credit and the
 * daily reset against the finish page and the save. Settle runs after every finish so the page's
 * input block has cleared before the next test starts. Store products marked paid are unmarked in
 * finally so that later tests see nothing bought.
 */
using System;
using Services;
using UnityEngine;
using Xunit;

public class ResultTests
{
    /// <summary>
    /// Starts the mission over a new save (setup edits it), sets the craft's HP loss and the kills
    /// of 10 enemies, ends it as the update would (FinishGame), lets the finish page show, and
    /// reads the save file back. Character 20001 at level 1 multiplies coins by 1.1.
    /// </summary>
    static PlayerArchiveInfo Finish(uint missionId, bool win, Action<PlayerArchiveInfo> setup = null, float hpLost = 0f, float killed = 10f)
    {
        BattleHost.NewScene(setup);
        BattleHost.StartMission(missionId);
        LogicGame game = LogicGame.instance;
        game.pCharacter.pHP -= hpLost;
        // With 10 enemies, 7 killed is exactly seventy percent and 6 falls below it, which the
        // star rows rely on.
        game.pAllEnemyCnt = 10f;
        game.pKilledEnemyCnt = killed;
        game.FinishGame(win);
        Settle();
        // Only a win is reloaded from the file; after a loss the in-memory save is returned as it
        // stands.
        if (win)
        {
            PlayerArchiveMgr.instance.DoInit();
        }
        return PlayerArchiveMgr.instance.pPlayerArchiveInfo;
    }

    /// <summary>
    /// Lets the finish page show its score and the delayed pages after it come up, so no input
    /// block is left to the next test.
    /// </summary>
    static void Settle()
    {
        BattleHost.Run(1.5f);
        BattleHost.Run(10f, () => !UI.UIPageSystem.instance.pBlockOP.pIsBlocking);
    }

    static Transform FinishPage(string path)
    {
        return BattleHost.Page<UIPFinishMission>().transform.Find(path);
    }

    static int ShownStars()
    {
        int stars = 0;
        // Stars are counted from the active state of the images ImgStar1 to ImgStar3, so the count
        // runs from 0 to 3.
        for (int i = 1; i <= 3; i++)
        {
            stars += FinishPage("Stars/ImgStar" + i).gameObject.activeSelf ? 1 : 0;
        }
        return stars;
    }

    static MissionArchiveInfo Mission(uint id)
    {
        return PlayerArchiveMgr.instance.GetMissionArchive(id);
    }

    [Theory]
    [InlineData(0f, 7f, 3)]
    [InlineData(1f, 7f, 2)]
    [InlineData(0f, 6f, 2)]
    [InlineData(1f, 6f, 1)]
    public void StarsAreOneForAWinPlusFullHpPlusSeventyPercentKilled(float hpLost, float killed, int stars)
    {
        // Full HP with 7 of 10 killed earns 1 + 1 + 1 = 3 stars; missing either condition drops
        // one, and missing both leaves only the win star.
        Finish(1, true, null, hpLost, killed);

        Assert.Equal(stars, ShownStars());
        Assert.Equal(stars, Mission(1).pStarCnt);
    }

    [Theory]
    [InlineData(0, 110u, 5u, 2u)]
    [InlineData(1, 33u, 1u, 0u)]
    public void FirstWinPaysTheFirstPassAwardLaterWinsTheCommonOne(byte storedStars, uint coin, uint crystal, uint fragment)
    {
        // Zero stored stars marks a mission never won, so the first-pass award is paid; the 110
        // and 33 coins are 100 and 30 times the 1.1 of character 20001.
        PlayerArchiveInfo save = Finish(1, true, s => s.pMissionDict[1].pStarCnt = storedStars);

        Assert.True(FinishPage("ImgUnlockNext").gameObject.activeSelf);
        Assert.Equal("x " + coin, FinishPage("Items/TxtCoin").GetComponent<UGUI.UIText>().pText);
        Assert.Equal(coin, save.pCoin);
        Assert.Equal(crystal, save.pCrystal);
        Assert.Equal(fragment, save.pGunFragment);
        // Either way the mission ends at 3 stars, because Finish defaults to full HP and 10 of 10
        // killed.
        Assert.Equal(3, Mission(1).pStarCnt);
    }

    [Theory]
    [InlineData(EVipLevel.VIP_1, false, 154u, 5u)]
    [InlineData(EVipLevel.VIP_3, false, 187u, 7u)]
    [InlineData(EVipLevel.VIP_4, true, 440u, 10u)]
    [InlineData(EVipLevel.VIP_0, true, 220u, 5u)]
    public void VipAndTheBoughtDoubleCoinGiftMultiplyTheAward(EVipLevel vip, bool doubleCoin, uint coin, uint crystal)
    {
        // Only this test's own calls mark the membership and the gift paid.
        string vipProduct = LogicVIP.GetProductId(vip);
        string giftProduct = LogicGiftSystem.GetProductId(EGiftID.BuyDoubleCoin);
        // VIP_0 is never marked paid, so its row measures the double coin gift alone.
        AppStore.instance.SetPaid(vipProduct, vip != EVipLevel.VIP_0);
        AppStore.instance.SetPaid(giftProduct, doubleCoin);
        try
        {
            PlayerArchiveInfo save = Finish(1, true);

            // From the 110 of a first win, VIP_1 scales coins by 1.4 to 154 and VIP_3 by 1.7 to
            // 187, the gift alone doubles them to 220, and VIP_4 with the gift doubles twice to
            // 440; crystals rise only with VIP, from 5 to 7 and 10.
            Assert.Equal(coin, save.pCoin);
            Assert.Equal(crystal, save.pCrystal);
        }
        finally
        {
            // Unmarking runs even when an assert fails, so no paid state carries into tests that
            // expect the plain award.
            AppStore.instance.SetPaid(vipProduct, false);
            AppStore.instance.SetPaid(giftProduct, false);
        }
    }

    [Theory]
    [InlineData(5u, "NewFunctionTip.UnlockPet")]
    [InlineData(10u, "NewFunctionTip.UnlockSkill")]
    public void WinningTheMissionBeforeSixOrElevenUnlocksItsFeatureAndOpensTheRatingPageForNothing(uint missionId, string notice)
    {
        // A new session, so the good finish opens the store's rating page.
        LogicRating.instance.pIsPopOnce = false;
        // Missions 1 through missionId are opened, with 3 stars on each earlier one and none on
        // the target, so this finish is the target's first win.
        PlayerArchiveInfo save = Finish(missionId, true, s =>
        {
            for (uint id = 1; id <= missionId; id++)
            {
                s.pMissionDict[id].pIsLock = 0;
                s.pMissionDict[id].pStarCnt = (byte)(id < missionId ? 3 : 0);
            }
        });

        // Only the next mission opens; the one after it stays locked.
        Assert.Equal(0, Mission(missionId + 1).pIsLock);
        Assert.Equal(1, Mission(missionId + 2).pIsLock);
        Assert.True(BattleHost.Visible<UIPGetNewFunction>());
        Assert.Equal(TextSystem.instance.pGameText.GetData(notice),
            BattleHost.Page<UIPGetNewFunction>().transform.Find("TxtContent").GetComponent<UGUI.UIText>().pText);
        Assert.False(missionId == 5 ? LogicPet.instance.pIsLockPetSystem : LogicSkill.instance.pIsLockSkillSystem);
        // pMap1UnLock is expected to be set only in the mission 10 row.
        Assert.Equal(missionId == 10 ? 1 : 0, save.pMap1UnLock);
        Assert.True(LogicRating.instance.pIsPopOnce);
        Assert.False(save.pIsObtainRatingReward);
        Assert.Equal(PlayerArchiveMgr.START_DIAMOND, save.pDiamond);
    }

    [Theory]
    [InlineData(false, typeof(UIPGunProbation))]
    [InlineData(true, typeof(UIPMissionFailHelper))]
    public void ALossPaysAndUnlocksNothingAndOffersTheTrialGunOnce(bool trialUsed, Type offered)
    {
        // A used trial sends the loss to the fail helper page; an unused one offers the trial gun
        // page, as the rows pair them.
        PlayerArchiveInfo save = Finish(1, false, s => s.pIsFirstGunProbation = trialUsed);

        Assert.Equal(0, ShownStars());
        Assert.True(FinishPage("ImgLose").gameObject.activeSelf);
        Assert.Equal(0u, save.pCoin);
        Assert.Equal(1, Mission(2).pIsLock);
        UGUI.UIPageCore page = offered == typeof(UIPGunProbation) ? BattleHost.Page<UIPGunProbation>() : BattleHost.Page<UIPMissionFailHelper>();
        Assert.True(page != null && page.pVisible);
        page.Hide();
    }

    [Fact]
    public void AWinCreditsTasksAndAchievementsInTheSave()
    {
        // Full HP and 7 of 10 killed give a 3 star win.
        Finish(1, true, null, 0f, 7f);

        PlayerArchiveMgr mgr = PlayerArchiveMgr.instance;
        // Task 1004 holds this finish's 7 kills, and achievement 2008 below holds the same 7
        // without being done.
        Assert.Equal(7u, mgr.GetTaskArchive(1004).pProgress);
        Assert.Equal(1u, mgr.GetTaskArchive(1002).pProgress);
        Assert.True(mgr.GetTaskArchive(1003).pIsDone);
        Assert.True(mgr.GetTaskArchive(1005).pIsDone);
        Assert.Equal(7u, mgr.GetAchievementArchive(2008).pProgress);
        Assert.False(mgr.GetAchievementArchive(2008).pIsDone);
        Assert.True(mgr.GetAchievementArchive(2006).pIsDone);
        Assert.True(mgr.GetAchievementArchive(2009).pIsDone);
        // 3 stars finish 2001 (3).
        Assert.True(mgr.GetAchievementArchive(2001).pIsDone);
        Assert.Equal(1u, mgr.GetAchievementArchive(2003).pProgress);
        Assert.Equal(1u, mgr.pPlayerArchiveInfo.pMissionWinAccCnt);
    }

    [Theory]
    [InlineData(0, 97u)]
    [InlineData(1, 7u)]
    public void DailyTasksStartAgainOnANewDay(int daysAgo, uint kills)
    {
        // On the same day the stored 90 gains this finish's 7 kills to reach 97; a snapshot from a
        // day earlier resets progress first, leaving 7. Either way the snapshot moves to today.
        Finish(1, true, s =>
        {
            s.pTaskDateSnap = DateTime.Today.AddDays(-daysAgo);
            s.pTaskDict[1004] = new TaskArchiveInfo { pId = 1004, pProgress = 90 };
        }, 0f, 7f);

        Assert.Equal(kills, PlayerArchiveMgr.instance.GetTaskArchive(1004).pProgress);
        Assert.Equal(DateTime.Today, PlayerArchiveMgr.instance.pPlayerArchiveInfo.pTaskDateSnap);
    }
}
