using System;
using System.IO;
using Services;
using Xunit;

public class SystemsTests
{
    /// <summary>
    /// A new player on a fresh temporary save, with the task and achievement tables loaded.
    /// </summary>
    private static string NewPlayer()
    {
        string path = Path.Combine(Path.GetTempPath(), "systems_tests_" + Guid.NewGuid().ToString("N") + ".save");
        Environment.SetEnvironmentVariable("BATTLE_SAVE", path);
        ItemSystem.instance.DoInit();
        PlayerArchiveMgr.instance.DoInit();
        LogicTask.instance.DoInit();
        LogicAchievement.instance.DoInit();
        return path;
    }

    private static void DropPlayer(string path)
    {
        File.Delete(path);
        Environment.SetEnvironmentVariable("BATTLE_SAVE", null);
    }

    [Fact]
    public void DailyTasksStartAgainOnANewDay()
    {
        string path = NewPlayer();
        try
        {
            PlayerArchiveMgr mgr = PlayerArchiveMgr.instance;
            // Task 1004: 100 kills a day.
            LogicTask.instance.CheckAndFinishTask(EDailyTaskType.KillCount, 60, false);
            mgr.pPlayerArchiveInfo.pTiDateSnap = DateTime.Now;
            mgr.InitTaskArchiveDict();
            LogicTask.instance.CheckAndFinishTask(EDailyTaskType.KillCount, 50, true);
            Assert.True(mgr.GetTaskArchive(1004).pIsDone);

            // The next day the progress starts from 0 again.
            mgr.pPlayerArchiveInfo.pTiDateSnap = DateTime.Now.AddDays(1);
            mgr.InitTaskArchiveDict();
            LogicTask.instance.CheckAndFinishTask(EDailyTaskType.KillCount, 60, true);
            Assert.Equal(60u, mgr.GetTaskArchive(1004).pProgress);
            Assert.False(mgr.GetTaskArchive(1004).pIsDone);
        }
        finally
        {
            DropPlayer(path);
        }
    }

    [Fact]
    public void AchievementFinishesAtItsTarget()
    {
        string path = NewPlayer();
        try
        {
            PlayerArchiveMgr mgr = PlayerArchiveMgr.instance;
            // 2006: 1 win, 2007: 10 wins.
            LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.WinCnt, 1, false);
            Assert.True(mgr.GetAchievementArchive(2006).pIsDone);
            Assert.False(mgr.GetAchievementArchive(2007).pIsDone);

            // Star totals keep the highest report: 2, then 1, then 3 reaches 2001's target of 3.
            LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.StarCnt, 2, false);
            LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.StarCnt, 1, false);
            Assert.Equal(2u, mgr.GetAchievementArchive(2001).pProgress);
            LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.StarCnt, 3, true);
            Assert.True(mgr.GetAchievementArchive(2001).pIsDone);

            mgr.DoInit();
            Assert.True(mgr.GetAchievementArchive(2001).pIsDone);
        }
        finally
        {
            DropPlayer(path);
        }
    }

    [Fact]
    public void StoreAnswersUnpaidSoDoubleCoinStaysOff()
    {
        Assert.False(LogicGiftSystem.instance.BuyGift(EGiftID.BuyDoubleCoin));
        Assert.False(LogicGiftSystem.instance.IsEverBuy(EGiftID.BuyDoubleCoin));
        Assert.Equal(EGiftID.BuyDoubleCoin, LogicGiftSystem.instance.GetSuitableGift(EGiftID.BuyDoubleCoin));
        Assert.Equal(EVipLevel.VIP_0, LogicVIP.instance.getCurrentVipLevel());

        // Only a test's own call marks the pack paid.
        string product = LogicGiftSystem.GetProductId(EGiftID.BuyDoubleCoin);
        AppStore.instance.SetPaid(product, true);
        try
        {
            Assert.True(LogicGiftSystem.instance.IsEverBuy(EGiftID.BuyDoubleCoin));
            Assert.Equal(EGiftID.None, LogicGiftSystem.instance.GetSuitableGift(EGiftID.BuyDoubleCoin));
        }
        finally
        {
            AppStore.instance.SetPaid(product, false);
        }
    }
}
