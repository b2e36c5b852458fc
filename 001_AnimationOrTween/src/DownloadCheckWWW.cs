/*
 * On start, reads a JSON text asset from Resources and stores its master_download_list in
 * MasterDownloadModel. It then requests each entry's url in turn with WWW and logs OK or ERROR for
 * each url.
 */
using System.Collections;
using UnityEngine;

public class DownloadCheckWWW:MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		var json = Resources.Load ("AAA/json").ToString ();
		var jsonObj = new JsonObject (json);

		MasterDownloadModel.Set(jsonObj.GetObject("master_download_list"));
		// urlのチェック
		foreach(var data in MasterDownloadModel.GetAll()){
		    int i = 1;
			// The counter runs from 1 to 1, so each url is requested once, with GameDefine.DlUrl
			// set from the counter first.
			while(i <= 1) {
				GameDefine.DlUrl = string.Format("https://out{0}.cdn.download.example/game1_download/", i);
				var www = new WWW (data.url);
				yield return www;
				if (string.IsNullOrEmpty (www.error)) {
					Debug.Log ("OK:" + data.url);
				} else {
					Debug.LogError ("ERROR:" + data.url);
				}
				i++;
			}
		}
	}
	
	
	
	// Update is called once per frame
	void Update () {
	}

}
