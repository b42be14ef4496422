// Stand-in for the online leaderboard server of endless mode. It keeps the submitted scores in
// memory, one list per board, best first; nothing leaves the process.
using System;
using System.Collections.Generic;

namespace Services
{
    public class LeaderboardServer
    {
        private static LeaderboardServer mInstance = null;

        private readonly Dictionary<string, List<long>> mBoards = new Dictionary<string, List<long>>();

        public static LeaderboardServer instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new LeaderboardServer();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Stores the score on the board and reports its rank (1 = best).
        /// </summary>
        public void SubmitScore(string board, long score, Action<string, int> callBack)
        {
            List<long> scores;
            if (!mBoards.TryGetValue(board, out scores))
            {
                scores = new List<long>();
                mBoards.Add(board, scores);
            }

            int rank = 0;
            while (rank < scores.Count && scores[rank] >= score)
            {
                ++rank;
            }
            scores.Insert(rank, score);

            if (callBack != null)
            {
                callBack(board, rank + 1);
            }
        }
    }
}
