public partial class LogicGame : ISysMsgDlg 
{
    /// <summary>
    /// Only clears mEnemyReadyRuleList; no rules are added here.
    /// </summary>
    public void AddEnemyReadyTest()
    {


        mEnemyReadyRuleList.Clear();
    }
}
