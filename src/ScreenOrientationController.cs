/*
 * Reads and locks the screen orientation through Unity's Screen settings. The two checks test the
 * current orientation, so both return false for other values such as face up, face down or
 * unknown. Each lock method turns off the autorotate flags of the other pair, turns on its own
 * pair, and then sets a fixed orientation of that kind.
 */
using UnityEngine;

/// <summary>
/// 屏幕方向
/// </summary>
public class ScreenOrientationController
{
    public static bool IsInLandscape()
    {
        return Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight;
    }

    public static bool IsInPortrait()
    {
        return Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;
    }

    /// <summary>
    /// 只允许横屏
    /// </summary>
    public static void LandscapeAndOnlyLandscape()
    {
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        // LandscapeLeft is the starting side; the enabled flags then let the screen turn to
        // LandscapeRight.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>
    /// 只允许竖屏
    /// </summary>
    public static void PortraitAndOnlyPortrait()
    {
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.orientation = ScreenOrientation.Portrait;
    }
}
