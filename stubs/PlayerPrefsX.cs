// Stand-in for PlayerPrefsX (outside code: bool and bool-array preferences), kept through PlayerPrefs.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string key, bool defaultValue) => PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) == 1 : defaultValue;

    public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);

    /// <summary>defaultSize flags of defaultValue when nothing is saved under key.</summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize) =>
        PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Select(c => c == '1').ToArray() : Enumerable.Repeat(defaultValue, defaultSize).ToArray();

    public static void SetBoolArray(string key, bool[] values) => PlayerPrefs.SetString(key, string.Concat(values.Select(v => v ? '1' : '0')));
}
