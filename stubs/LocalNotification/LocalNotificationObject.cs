// Stand-in for the local-notification plug-in: LocalNotificationObject; a device feature, plain: it logs and keeps the scheduled notifications.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationObject : MonoBehaviour
{
	class Scheduled
	{
		public string title;
		public string message;
		public DateTime fireTime;
	}

	readonly Dictionary<int, Scheduled> scheduled = new Dictionary<int, Scheduled>();
	bool initialized;

	public void Initialize()
	{
		initialized = true;
	}

	public void SetLocalNotificationInterval(int id, string title, string message, int seconds)
	{
		if (!initialized) {
			Debug.LogWarning("LocalNotification used before Initialize");
		}
		scheduled[id] = new Scheduled { title = title, message = message, fireTime = DateTime.Now.AddSeconds(seconds) };
		Debug.Log("LocalNotification " + id + " in " + seconds + "s: " + title + " / " + message);
	}

	public void CancelLocalNotification(int id)
	{
		scheduled.Remove(id);
		Debug.Log("LocalNotification cancel " + id);
	}
}
