/*
 * Keeps a game clock anchored to a time supplied through Init: NowDate adds the device time
 * elapsed since Init to that parsed value. Before Init both anchors hold default values, so
 * NowDate equals the device clock. The other members convert between DateTime, date strings and
 * Unix seconds, and format second counts as text for countdowns.
 */
using UnityEngine;
using System;

public class XDate {
	private static DateTime _StartDate;
	private static string _SetDate = "2000/01/01 00:00:00";
	private static DateTime _SetDateTime;
	private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0);
	
	public static DateTime NowDate {
		get {
			DateTime now = System.DateTime.Now;
			// Example: Init at device time 10:00 with the value 12:00; at device time 10:05 this
			// returns 12:05.
			TimeSpan ts = now - _StartDate;
			return _SetDateTime.Add(ts);
		}
	}
	public static int NowDay {
		get { return NowDate.Day; }
	}
	public static long NowSecond {
		get { return NowDate.Second; }
	}
	public static int NowUnixTime {
		get { return GetUnixTime(NowDate); }
	}
	public static int NowWeek {
		get { return (int) NowDate.DayOfWeek; }
	}

	/**
	 * 日付初期化
	 * 
	 * @param String NowDate : 2000/01/01 12:30:30
	 */
	public static void Init(String NowDate) {
		_SetDate = NowDate;
		_SetDateTime = DateTime.Parse (_SetDate);
		// The device time is captured right after parsing, so elapsed time is counted from the
		// moment the anchor is set. A string that DateTime.Parse rejects throws here and leaves
		// the previous DateTime anchors in place.
		_StartDate = System.DateTime.Now;
	}
	
	public static bool IsFuture(DateTime datetime) {
		var n = NowDate - datetime;
		// Both IsFuture and IsPast use NowDate, so a time exactly equal to now is neither future
		// nor past.
		return n.TotalSeconds < 0;	
	}
	
	public static bool IsPast(DateTime datetime) {
		var n = NowDate - datetime;
		return n.TotalSeconds > 0;	
	}

	//////////////////////////////////
	// Get
	//////////////////////////////////

	public static DateTime GetDate(string targetTime) {
		return DateTime.Parse (targetTime);
	}

	public static DateTime GetDate(int targetTime) {
		// Adds the seconds to the fixed base DateTime above, with no time zone conversion.
		DateTime date = new DateTime (1970, 1, 1, 9, 0, 0);
		return date.AddSeconds (targetTime);
	}

	public static int GetUnixTime(string targetTime) {
		return GetUnixTime (DateTime.Parse (targetTime));
	}

	public static int GetUnixTime(DateTime targetTime) {
		// ToUniversalTime treats local and unspecified values as local time. The result is whole
		// seconds since UNIX_EPOCH, truncated toward zero by the int cast.
		targetTime = targetTime.ToUniversalTime();//UTCタイムゾーンに変更
		return (int)(targetTime - UNIX_EPOCH).TotalSeconds;
	}

	public static double GetUnixTimeMilli(DateTime targetTime) {
		targetTime = targetTime.ToUniversalTime();//UTCタイムゾーンに変更
		return (targetTime - UNIX_EPOCH).TotalMilliseconds;
	}

	public static DateTime NowDayStart {
		
		get {
			int year,month,day;
			year = NowDate.Year;
			month = NowDate.Month;
			day = NowDate.Day;
			// Rebuilds NowDate's calendar day as an MM/dd/yyyy string at midnight and parses it
			// with the invariant culture, so the result is the start of that day whatever the
			// device locale.
			var date = month.ToString("D2") + "/" + day.ToString("D2") + "/" + year.ToString("D4") + " 00:00:00";
			return DateTime.ParseExact(date, "MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	/**
	 * 指定した日までの残時間（秒）
	 * @param int 
	 */
	public static int GetRemainedTime(string targetDateStr) {
		int targetTime = GetUnixTime (targetDateStr);
		int nowTime = GetUnixTime (NowDate);
		return targetTime - nowTime;
	}

	/**
	 * 時間（秒）を、「31日」「3時間」「15分」「10秒」のようにして返す
	 * 
	 * @param int sec
	 * @return int min
	 */
	public static string ConvertTime2Text(int sec) {
		int num = 1;
		string str = "秒";
		// Picks the largest unit the value strictly exceeds and truncates: 90000 gives 1日 and 7200
		// gives 2時間, but exactly 86400 gives 24時間 and 60 gives 60秒.
		if (sec > 86400) {
			num = 86400;
			str = "日";
		} else if (sec > 3600) {
			num = 3600;
			str = "時間";
		} else if (sec > 60){
			num = 60;
			str = "分";
		}
		return (sec/num).ToString() + str;
	}

	public static string ConvertTime2TimeText2(int sec) {
		// Splits the value into hours, minutes and seconds, each printed with at least two digits:
		// 3725 gives 01:02:05, and hours past 99 print in full.
		int h = sec/60/60;
		int m = (sec-(h*60*60))/60;
		sec = sec - (h*60*60) - (m*60);
		return h.ToString("D2") + ":" + m.ToString("D2") + ":" + sec.ToString("D2");
	}

	
	/**
	 * 時間（秒）を、「31:00」「132:00」「15:00」「0:10」のようにして返す
	 * 
	 * @param int sec
	 * @return int min
	 */
	public static string ConvertTimeToHourMinute(int sec) {
		// Same split with the seconds dropped: 3725 gives 01:02.
		int h = sec/60/60;
		int m = (sec - (h*60*60))/60;
		sec = sec - (h*60*60) - (m*60);
		return h.ToString("D2") + ":" + m.ToString("D2");
	}


	/**
	 * 時間（秒
	 * 	1日以上なら「X日」
	 * 	1時間以上なら「X時間」
	 * 	1分以上なら「X分」
	 * 	1分以内なら「X秒」
	 * @param int sec
	 * @return string 
	 */
	public static string GetTimeLeftText(int end_time) {
		// Seconds remaining until a Unix end time. sec / 86400 is integer division, so Floor
		// receives a value that is already whole, and negative remainders fall through to the
		// seconds text.
		int sec = end_time - NowUnixTime;
		if(sec > 86400) {
			float day = Mathf.Floor(sec / 86400);
			return day.ToString() + "日";
		}
		else if(sec > 3600) {
			float day = Mathf.Floor(sec / 3600);
			return day.ToString() + "時間";
		}
		else if(sec > 60) {
			float day = Mathf.Floor(sec / 60);
			return day.ToString() + "分";
		}else{
			return sec.ToString() + "秒";
		}
	}

	/**
	 * 時間（秒
	 * 	1日以上なら「X日」
	 * 	1時間以上なら「X時間」
	 * 	1時間以内なら「1時間以内」
	 * @param int : Second
	 * @return string 
	 */
	public static string GetTimeLeftTextHour(int end_time) {
		int sec = end_time - NowUnixTime;
		if(sec > 86400) {
			float day = Mathf.Floor(sec / 86400);
			return day.ToString() + "日";
		}
		else if(sec > 3600) {
			float day = Mathf.Floor(sec / 3600);
			return day.ToString() + "時間";
		}
		else {
			// Any remainder of an hour or less, including end times already past, gives this fixed
			// text.
			return "1時間以内";
		}
	}

	public static bool IsOpen(int startUnixTime, int endUnixTime) {
		int now = XDate.NowUnixTime;
		// Both bounds are inclusive.
		return now >= startUnixTime && now <= endUnixTime;
	}

	/**
	 * 現在時刻が開始時刻と終了時刻の間にあるか
	 * @param String : 2000/01/01 00:00:00
	 * @param String : 2000/01/01 00:00:00
	 */
	public static bool IsOpen(string startDate, string endDate) {
		return XDate.IsOpen (XDate.GetUnixTime (startDate), XDate.GetUnixTime (endDate));
	}
}
