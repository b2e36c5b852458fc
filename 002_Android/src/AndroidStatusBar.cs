/*
 * Switches the Android window's status bar state by setting window flags on the UI thread, and
 * toggles the navigation bar through Unity's Screen.fullScreen. Status bar calls pass through
 * setStatusBarValue, which caches the requested value and posts setStatusBarValueInThread, which
 * then applies it.
 */
using UnityEngine;

public class AndroidStatusBar
{
    private const int VIEW_SYSTEM_UI_FLAG_VISIBLE = 0;
    private const int VIEW_SYSTEM_UI_FLAG_LOW_PROFILE = 1;
    private const int VIEW_SYSTEM_UI_FLAG_HIDE_NAVIGATION = 2;
    private const int VIEW_SYSTEM_UI_FLAG_FULLSCREEN = 4;
    private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE = 256;
    private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION = 512;
    private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN = 1024;
    private const int VIEW_SYSTEM_UI_FLAG_IMMERSIVE = 2048;
    private const int VIEW_SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 4096;

    /// <summary>
    /// Starts at 0, which neither show nor hide uses, so the first request always reaches Java.
    /// </summary>
    private static int newStatusBarValue = VIEW_SYSTEM_UI_FLAG_VISIBLE;

    public static void StatusBarShow()
    {
        setStatusBarValue(VIEW_SYSTEM_UI_FLAG_IMMERSIVE);
    }

    public static void StatusBarHide()
    {
        setStatusBarValue(VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN);
    }

    public static void NavigationBarShow()
    {
        // Independent of newStatusBarValue; there is no caching or UI thread posting here.
        Screen.fullScreen = false;
    }

    public static void NavigationBarHide()
    {
        Screen.fullScreen = true;
    }

    // private methods.

    private static void setStatusBarValue(int value)
    {
        // Repeating the same request returns here without any JNI calls.
        if(newStatusBarValue==value)
        {
            return;
        }
        newStatusBarValue = value;

        // Window changes are posted via runOnUiThread; the runnable reads the static field when it
        // runs, so it applies the latest requested value.
        using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
            activity.Call("runOnUiThread", new AndroidJavaRunnable(setStatusBarValueInThread));
    }

    private static void setStatusBarValueInThread()
    {
        using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var window = activity.Call<AndroidJavaObject>("getWindow"))
        {
            // The mask covers both status bar bits, so the bit from an earlier call is cleared.
            window.Call("setFlags", newStatusBarValue, VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN | VIEW_SYSTEM_UI_FLAG_IMMERSIVE);
        }
    }
}
