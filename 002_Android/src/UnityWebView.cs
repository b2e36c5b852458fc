/*
 * Wraps one Java web view object, reached through Unity's Android bridge, behind a lazily created
 * shared instance. Init must run first: it builds the Java object and passes it the current Unity
 * activity and the four bounds. Request and SetActive then forward calls to that object, while
 * IsActive reports false until Init has run.
 */
using UnityEngine;

public class UnityWebView
{
	protected static UnityWebView _instance = null;

    public static UnityWebView instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UnityWebView();
            }
            return _instance;
        }
    }

    private AndroidJavaObject web_view;
    private AndroidJavaClass unity_player;

	public void Init(int left, int top,
					 int right, int bottom)
	{
        InitAndroid(left, top,
                    right, bottom);
	}

	public void Request(string request_url)
	{
        // The extra true argument is passed through unchanged to the Java Request method.
        web_view.Call("Request", request_url, true);
	}

	public void SetActive(bool active)
	{
		web_view.Call("SetActive", active);
	}

    public bool IsActive()
    {
        if (web_view == null)
        {
            return false;
        }
        return web_view.Call<bool>("IsActive");
    }

	private void InitAndroid(int left, int top,
							 int right, int bottom)
	{
		web_view = new AndroidJavaObject("jp.summervacation.webview.UnityWebView");
		unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		// UnityPlayer exposes the running Android activity as its static currentActivity field.
		var current_activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity");

		web_view.Call("Init", current_activity, left, top, right, bottom);
	}
}
