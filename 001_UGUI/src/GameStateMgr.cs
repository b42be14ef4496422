/// <summary>
/// The game's top-level state (battle, mission choose menu...) and the main page that goes with
/// it. The battle is the only state built here; leaving it records the state asked for.
/// </summary>
public class GameStateMgr
{
    #region Instance

    private static GameStateMgr mInstance = null;

    public static GameStateMgr instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameStateMgr();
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
