// A plain stand-in for the game's Steam achievements component (Steam is a service and is not
// rebuilt here): unlocks are kept in memory, nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public class SteamStatsAndAchievements : MonoBehaviour
{
    /// <summary>The 25 achievements in the order they are reached, then their count.</summary>
    public enum Achievement
    {
        ACH_00, ACH_01, ACH_02, ACH_03, ACH_04, ACH_05, ACH_06, ACH_07, ACH_08, ACH_09,
        ACH_10, ACH_11, ACH_12, ACH_13, ACH_14, ACH_15, ACH_16, ACH_17, ACH_18, ACH_19,
        ACH_20, ACH_21, ACH_22, ACH_23, ACH_24,
        ACH_NUM
    }

    readonly HashSet<Achievement> mUnlocked = new HashSet<Achievement>();

    public void Event_UnlockAchievement(Achievement ach) { if (ach != Achievement.ACH_NUM) mUnlocked.Add(ach); }

    public bool IsUnlocked(Achievement ach) { return mUnlocked.Contains(ach); }

    /// <summary>The highest unlocked ID, -1 while nothing is unlocked.</summary>
    public int GetLastUnlockedArchID()
    {
        int last = -1;
        foreach (Achievement a in mUnlocked) if ((int)a > last) last = (int)a;
        return last;
    }
}
