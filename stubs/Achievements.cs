// Stand-in for the platform's achievements service: receives the game's events, counts each, and
// logs the first of each as unlocked.
using System.Collections.Generic;
using UnityEngine;

public class Achievements : MonoBehaviour
{
    public Dictionary<string, int> counts = new Dictionary<string, int>();

    void Record(string e)
    {
        int n;
        counts.TryGetValue(e, out n);
        counts[e] = n + 1;
        if (n == 0) Debug.Log("achievement unlocked: " + e);
    }

    void Message_Jump() { Record("Jump"); }
    void Message_DoubleJump() { Record("DoubleJump"); }
    void Message_LandedOnCog(Transform cog) { Record("LandedOnCog"); }
    void Message_WallClimbed() { Record("WallClimbed"); }
    void Message_PrisonerRescued() { Record("PrisonerRescued"); }
    void Message_PowerupConsumed() { Record("PowerupConsumed"); }
    void Message_GameOver() { Record("GameOver"); }
    void Message_CatapultUsed() { Record("CatapultUsed"); }
    void Message_RocketUsed() { Record("RocketUsed"); }
    void Message_TeleportUsed() { Record("TeleportUsed"); }
    void Message_BombDisposed() { Record("BombDisposed"); }
    void Message_IceCog() { Record("IceCog"); }
    void Message_BrokenCog() { Record("BrokenCog"); }
}
