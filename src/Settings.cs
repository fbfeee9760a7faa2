/*
 * Reads and writes sound, vibration and volume settings in PlayerPrefs; each setter calls Save
 * right away, so a change is written to disk at once rather than when the app quits.
 */
using UnityEngine;

/// <summary>
/// Player settings kept in PlayerPrefs.
/// </summary>
public static class Settings
{
    private const string KEY_SOUND_ENABLED = "KEY_SOUND_ENABLED";
    private const string KEY_VIBRATION_ENABLED = "KEY_VIBRATION_ENABLED";
    private const string KEY_SOUND_VOLUME = "KEY_SOUND_VOLUME";

    public static bool SoundEnabled
    {
        // Booleans are stored as the ints 1 and 0; with no saved key, sound counts as on.
        get { return PlayerPrefs.GetInt(KEY_SOUND_ENABLED, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(KEY_SOUND_ENABLED, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool VibrationEnabled
    {
        // This property has only a getter, and vibration counts as on until the key holds
        // something other than 1.
        get { return PlayerPrefs.GetInt(KEY_VIBRATION_ENABLED, 1) == 1; }
    }

    /// <summary>
    /// A step from 0 to 3; 3 (full volume) until changed.
    /// </summary>
    public static float SoundVolume
    {
        get { return PlayerPrefs.GetFloat(KEY_SOUND_VOLUME, 3f); }
        set
        {
            PlayerPrefs.SetFloat(KEY_SOUND_VOLUME, value);
            PlayerPrefs.Save();
        }
    }
}
