/// <summary>
/// Achievement kinds; each member names the counter an achievement tracks.
/// </summary>
public enum EAchievementType
{
    StarCnt,
    FinishMission,
    PickUpCoin,
    WinCnt,
    KillCnt,
    FullHpWinCnt,
}
