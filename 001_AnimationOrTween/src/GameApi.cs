/*
 * Sends the collected key-value pairs plus the app version as a form POST to the shared static
 * url, yielding each frame until the request ends. Afterwards result holds the response text, or
 * the error text with error and isError also set; isDone is set either way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class GameApi
{
	public static bool isExecute;
	public static bool isResultError;
	public static bool isMaintenance;
	public static string url = string.Empty;
	private Dictionary<string, string> param = new   Dictionary<string, string>();
	public bool isDone;
	public string result = string.Empty;
	public string error = string.Empty ;
	public bool isError;

	public GameApi ()
	{
		param = new Dictionary<string, string>();
	}

	/// <summary>
	/// The first value for a key wins, and later calls with that key are ignored. Values are stored
	/// as their ToString text.
	/// </summary>
	public void AddParam (string key, object param) {
		if (!this.param.ContainsKey (key)) {
			this.param.Add (key, param.ToString ());
		}
	}

	public virtual IEnumerator Execute() {
		isResultError = false;
		isMaintenance = false;
		WWWForm form = new WWWForm();
	
		// This goes through AddParam, so an app_version the caller set earlier is kept.
		this.AddParam ("app_version", GameDefine.app_version);

		List<string> sendParam = new   List<string>();
		foreach(KeyValuePair<string, string> p in this.param) {
			sendParam.Add( p.Key + "=" + p.Value );
			if (p.Key == "scene") {
				Debug.Log(p.Value);
			}
			form.AddField(p.Key, p.Value);	
		}

		if( GameDefine.is_develop) {
			string[] t = sendParam.ToArray();
			Debug.Log( string.Join("&", t) );
		}
		
		isExecute = true;
		WWW www = new WWW( url, form );
		
		while(!www.isDone) {
			yield return null;
		}
		this.isDone = true;
		
		if( !string.IsNullOrEmpty(www.error) ) {
			result = www.error;
			error = www.error ;
			isError = true;
			if(GameDefine.is_develop) Debug.Log( CustomString.SafeSubstringInLength(www.error, 200) );
		} else {
			if(GameDefine.is_develop) Debug.Log( CustomString.SafeSubstringInLength(www.text, 200) );
			result = www.text;
		}
		
		www.Dispose();
		isExecute = false;
		www = null;
	}
}
