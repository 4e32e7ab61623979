// Replacement for the PlayerPrefsX helper script the game used, written for this project: an int
// array stored through PlayerPrefs as one comma-separated string.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    // An empty array when the key is unset.
    public static int[] GetIntArray(string key)
    {
        string stored = PlayerPrefs.GetString(key, "");
        return stored == "" ? new int[0] : stored.Split(',').Select(int.Parse).ToArray();
    }

    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }
}
