/// <summary>
/// The game's top-level state (battle, mission choose menu...) and the main page that goes with
/// it. The battle is the only state built here; leaving it records the state asked for.
/// </summary>
public class GameStateMgr
{
    #region 单例

    private static volatile GameStateMgr mInstance = null;
    private static readonly object mSyncRoot = new System.Object();

    public static GameStateMgr instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mSyncRoot)
                {
                    if (mInstance == null)
                    {
                        mInstance = new GameStateMgr();
                    }
                }
            }
            return mInstance;
        }
    }

    #endregion

    private string mCurGameState = "GSBattle";

    public string pCurGameState { get { return mCurGameState; } }

    public void ChangeToGameState(string gameState, string pageName)
    {
        mCurGameState = gameState;
    }
}
