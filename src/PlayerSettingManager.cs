/*
 * Stores on/off player settings for music, sound effects, vibration and graphics quality in
 * PlayerPrefs, as the strings "Open" and "Close". Music, sound and shake count as on until they
 * are turned off, while high quality counts as off until it is turned on. Any stored value other
 * than "Open" reads as off.
 */
using UnityEngine;

public class PlayerSettingManager
{
    private static string MusicKey => "MusicOpen";
    private static string SoundKey => "SoundOpen";
    private static string ShakeKey => "ShakOpen";
    private static string QualityKey => "QualityOpen";
    public static bool IsMusicOpen()
    {
        return PlayerPrefs.GetString(MusicKey, "Open").Equals("Open");
    }
    public static void SetMusicOpen(bool open)
    {
        SaveState(MusicKey, open);
    }
    public static bool IsSoundEffectOpen()
    {
        return PlayerPrefs.GetString(SoundKey, "Open").Equals("Open");
    }
    public static void SetSoundEffectOpen(bool open)
    {
        SaveState(SoundKey, open);
    }
    public static bool IsShakeOpen()
    {
        return PlayerPrefs.GetString(ShakeKey, "Open").Equals("Open");
    }
    public static void SetShakeOpen(bool open)
    {
        SaveState(ShakeKey, open);
    }
    public static bool IsHighQualityOpen()
    {
        return PlayerPrefs.GetString(QualityKey, "Close").Equals("Open");
    }
    public static void SetHighQualityOpen(bool open)
    {
        SaveState(QualityKey, open);
    }
    /// <summary>
    /// Calls SetString without PlayerPrefs.Save, so the value reaches disk when Unity next saves
    /// preferences, such as on a normal quit.
    /// </summary>
    private static void SaveState(string key, bool openOrNot)
    {
        PlayerPrefs.SetString(key, openOrNot ? "Open" : "Close");
    }
}
