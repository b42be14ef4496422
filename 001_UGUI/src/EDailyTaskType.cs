/// <summary>
/// Daily task kinds; each member names the counter a task tracks.
/// </summary>
public enum EDailyTaskType
{
    PickUpCoin,
    WinCount,
    Get3StarCount,
    KillCount,
    FullHpWinCount,
}
