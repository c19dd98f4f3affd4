// Stand-in for the Geosophic online leaderboard service, a game server that is not rebuilt: an
// in-memory board of each nickname's best score. Only tests set it offline.
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public static class GeosophicSDK
{
    public static bool offline;
    static Dictionary<string, int> board = new Dictionary<string, int>();
    static string player_nickname;

    /// <summary>The nickname when it is free or already this player's, else a free proposal; null offline.</summary>
    public static string SetNickname(string nickname)
    {
        if (offline) return null;
        if (nickname != player_nickname && board.ContainsKey(nickname))
        {
            int n = 1;
            while (board.ContainsKey(nickname + n)) n++;
            return nickname + n;
        }
        return player_nickname = nickname;
    }

    /// <summary>Keeps the best score of each nickname; false offline.</summary>
    public static bool PostScore(string nickname, int score)
    {
        if (offline) return false;
        int best;
        board.TryGetValue(nickname, out best);
        board[nickname] = System.Math.Max(best, score);
        return true;
    }

    public static void ShowLeaderboard(int id)
    {
        Debug.Log("leaderboard " + id + ":");
        foreach (var entry in board.OrderByDescending(e => e.Value)) Debug.Log("  " + entry.Key + " " + entry.Value);
    }

    internal static void Clear() { offline = false; board.Clear(); player_nickname = null; }
}
