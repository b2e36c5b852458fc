/*
 * Captures Unity log messages in a bounded queue and draws them with IMGUI when
 * GameDefine.is_develop is set. Awake subscribes handleLog to Application.logMessageReceived, and
 * OnDisable unsubscribes it. Each OnGUI call redraws the buttons and the filtered list. After a
 * new message or a level change, the scroll view jumps toward the last shown row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LogViewer : MonoBehaviour{
	private class LogData
	{
		public string Condition;
		public string StackTrace;
		public LogType Type;
		
		public LogData( string con ,string str , LogType type )
		{
			Condition = con;
			StackTrace = str;
			Type = type;
		}
	}
	private bool _isNeedScroolReset = false;
	
	/// <summary>
	/// Once the queue holds this many entries, each new message drops the oldest one.
	/// </summary>
	private static int LOG_MAX = 200;
	private LogType _logLevel = LogType.Log;
    private Queue<LogData> _logQue = new Queue<LogData>( LOG_MAX );
	private Vector2 _scrollPosition = Vector2.zero;
	/// <summary>
	/// The array is indexed by the numeric LogType value of each entry.
	/// </summary>
	private static Color[] LOG_COLOR = new Color[]{
		Color.red,
		Color.yellow,
		Color.green,
		Color.white,
		Color.red,
		Color.cyan
	};

	//スクロールバーが横長になるのを防ぐ処理、制限文字数
	private static int _stringMax = 1000;

	#region Lifecycle
	void Awake()
	{
		Application.logMessageReceived += handleLog;
	}
	
	void OnDisable()
	{
		Application.logMessageReceived -= handleLog;
	}
	#endregion // Lifecycle

	void handleLog( string con , string stackT , LogType type )
	{
		if( _logQue.Count >= LOG_MAX) {
			_logQue.Dequeue();
		}
		_logQue.Enqueue( new LogData( con , stackT , type ));
		_isNeedScroolReset = true;
	}
	
	public void DrawLogWindow( Rect drawArea )
	{
		if( _showMsg ) {
			GUI.Box( drawArea , string.Empty );
		}
		
		GUILayout.BeginArea(drawArea);
		GUILayout.BeginHorizontal();
		//ログレベルボタン
    	if( GUILayout.Button( _logLevel.ToString() , GUILayout.Height( drawArea.yMax * 0.05f ) ) ) {
			// This cycles through LogType values 0 to 4 and wraps around. For example, Log (3)
			// goes to Exception (4), then 5 % 5 gives Error (0).
			_logLevel = (LogType)(((int)_logLevel + 1) % ((int)LogType.Exception + 1) ) ;
			_isNeedScroolReset = true;
    	}
		//表示切替ボタン
		string toggleLabel = _showMsg ? "Hide" : "Show";
		if( GUILayout.Button( toggleLabel , GUILayout.Height( drawArea.yMax * 0.05f ) ) ) {
			_showMsg = !_showMsg;
		}
		//クリアボタン
    	if( GUILayout.Button( "Clear" , GUILayout.Height( drawArea.yMax * 0.05f ) ) ) {
			_logQue.Clear();
    	}
		GUILayout.EndHorizontal();
		
		if( _showMsg ) {
			_scrollPosition = GUILayout.BeginScrollView( _scrollPosition , true, true );
			
			//現在のログレベルより重要度が低いログは明示しない
			int cnt = 0;
			GUIStyle style = new GUIStyle();
			// The font scales with screen height. For example, 1080 × 0.025 gives 27, minus 1
			// gives 26.
			_fontSize = (int) (Screen.height * 0.025f) - 1;
			style.fontSize = _fontSize;
			foreach( LogData log in _logQue ) {
				// Entries must match the chosen type exactly. Choosing Exception acts as a
				// show-all setting.
				if( log.Type == _logLevel || _logLevel == LogType.Exception ) {
					style.normal.textColor = LOG_COLOR[(int)log.Type];
					//スクロールが横に長くなるのを防ぐ処理
					//横のスクロールバーがない時のみ有効	
					int str_lengs = log.Condition.Length;
					if( str_lengs > _stringMax) {
						// The shortened text is written back into the stored entry, so the
						// truncation is permanent.
						log.Condition = CustomString.SafeSubstringInByte( log.Condition , _stringMax );
					}
					
					GUILayout.Label( cnt + ";" + log.Condition ,style );
					cnt++;
				}
			}
			
			if (_isNeedScroolReset ) {
				_isNeedScroolReset = false;
				// This estimates the offset of the last row. With a font of 26 and 10 rows, it
				// gives 9 × 31 = 279.
				_scrollPosition.y = ((cnt <= 0) ?  0 : ((cnt - 1) * (_fontSize + 5 ) ));
			} 
			
			
			GUILayout.EndScrollView();
		}
		
		GUILayout.EndArea();
	}

	private int _fontSize = 12;
	private bool _showMsg = true;
	
	void OnGUI()
	{
		if (GameDefine.is_develop) {
			// The window sits 60 pixels from the top and takes 60% of the screen width.
			DrawLogWindow( new Rect(0f , 60f , Screen.width * 0.6f , 60f + Screen.height  * 0.6f ) );
		}
	}
}
