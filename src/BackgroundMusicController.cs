/*
 * Keeps the music volume in the PlayerPrefs key BackgroundMusic, with 1 as the default, and
 * applies it to the global AudioListener volume when set.
 */
using UnityEngine;

/// <summary>
/// 背景音乐音量，保存在PlayerPrefs
/// </summary>
public class BackgroundMusicController
{
    /// <summary>
    /// 音乐是否开启
    /// </summary>
    public static bool IsOn
    {
        // Any positive volume counts as on; 0 or below counts as off.
        get { return Value > 0; }
    }

    /// <summary>
    /// 音量
    /// </summary>
    public static float Value
    {
        // Reading the value does not touch AudioListener.volume; only the setter applies it.
        get { return PlayerPrefs.GetFloat("BackgroundMusic", 1); }
        set
        {
            PlayerPrefs.SetFloat("BackgroundMusic", value);
            AudioListener.volume = value;
        }
    }
}
