/*
 * Tracks the first touch as a small state machine stepped once per Update, and exposes the current
 * state through the is... properties for other code to poll. The state field moves from waiting
 * (-1) to pressed (1), then to held (4) or to a right (2) or left (3) flick, and from held to
 * released (5) or a flick. Flick and release states go back to waiting on the next frame. A flick
 * needs horizontal travel of at least screenFlickRate of the screen width within
 * screenFlickTimeMilliseconds of the press. In develop builds, repeated releases while a Title
 * object exists toggle debug display components.
 */
using System;

using UnityEngine;

public class ClickManager : SingletonMonoBehaviour<ClickManager> {
	/// <summary>
	/// Position and time of the press, which flickAction uses for distance and elapsed time. Both
	/// are cleared on release and on reset.
	/// </summary>
	Vector2 pressPos    = new Vector2(0, 0);
    double  pressTimestamp;
    /// <summary>
    /// Values are -1 waiting, 1 pressed, 2 flick right, 3 flick left, 4 held and 5 released; the
    /// is... properties below read them.
    /// </summary>
    int     state       = -1;

    [SerializeField]
    float   screenFlickRate = 0.15f;
    [SerializeField]
    double  screenFlickTimeMilliseconds = 500;
	 
    // デバッグ表示    
    bool	debugDraw	= false;

    /// <summary>
    /// Countdown of releases before the debug display toggles. It restarts at 8 after each toggle.
    /// </summary>
    int	debugDrawCount	= 8;

    /// <summary>
    /// タップ時のエフェクト
    /// </summary>
	protected	TapEffect	tapEffect;
    

    /// <summary>
    /// 初期化
    /// </summary>
    protected void Start () {
        DontDestroyOnLoad( gameObject );
        
        tapEffect = gameObject.AddComponent< TapEffect >();
        
        if ( tapEffect != null ) {
			// The tap effect is given the camera and main object from GameCore, so GameCore must
			// be set up before this Start runs.
			tapEffect.Init( GameCore.instance.ACamera.GetComponent< Camera >(), GameCore.instance.Main );
		}
    }

    /// <summary>
    /// 処理
    /// </summary>
    void Update () {
        // Only one branch runs per frame, so the state moves on by at most one branch's worth of
        // steps per Update.
        if( this.isWait == true )
        {
        	pressAction();
        }
        else if ( this.isPress == true )
        {
            leaveAction();
            // flickAction runs after leaveAction, so a flick detected in the same frame replaces
            // the held state 4 with 2 or 3.
            flickAction();
        }
        else if ( this.isFlickForRight == true )
        {
            // Flick states last a single frame, and the next Update returns to waiting and clears
            // the press data.
            resetAction();
        }
        else if ( this.isFlickForLeft == true )
        {
            resetAction();
        }
        else if ( this.isLeave == true )
        {
            // The flick is checked before the release, so if the touch ends in the same frame,
            // releaseAction overwrites a flick state with 5.
            flickAction();
            releaseAction();
        }
        else if ( this.isRelease == true )
        {
            resetAction();
        }
        
        if ( GameDefine.is_develop == false ) {
	        return;
	    }

        // デバッグ表示
        if ( CustomGameObject.FindChild( GameCore.instance.Main, "Title" ) != null ) {
	        // A release lasts one frame, so this counts releases. Starting from 8, the ninth
	        // release brings the counter to -1 and flips debugDraw.
	        if ( isRelease ) {
	        	-- debugDrawCount;
	        }
	        if ( debugDrawCount < 0 ) {
				debugDrawCount = 8;

				debugDraw = !debugDraw;

				if ( debugDraw == true ) {
					// debug表示追加
                	GameCore.instance.Main.AddComponent< DebugFPSDisplay >();
                	GameCore.instance.Main.AddComponent< LogViewer >();
				}else{
					// debug表示削除
					DebugFPSDisplay	debugFPS = GameCore.instance.Main.GetComponent<DebugFPSDisplay>();
					if ( debugFPS ) {
						UnityEngine.GameObject.Destroy( debugFPS );
					}
					LogViewer	debugLog = GameCore.instance.Main.GetComponent<LogViewer>();
					if ( debugLog ) {
						UnityEngine.GameObject.Destroy( debugLog );
					}
				}
			}
		}
    }

    void pressAction()
    {
        bool isPressed = false;

        isPressed = (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began);
        
        if(isPressed == false)
        {
            return;
        }

        state = 1;
        pressPos = nowPosition;
        // The time is taken with the same XDate call that flickAction compares against
        // screenFlickTimeMilliseconds.
        pressTimestamp = XDate.GetUnixTimeMilli( DateTime.Now );
    }

    void leaveAction()
    {
        bool isLeaved = false;

        isLeaved = (Input.touchCount > 0
            && (Input.GetTouch(0).phase == TouchPhase.Stationary
            || Input.GetTouch( 0 ).phase == TouchPhase.Moved));
            
        if( isLeaved )
        {
            state = 4;
        }
    }

    void flickAction()
    {
        // Example: on a 1000 px wide screen, moving from x=600 to x=400 gives 200/1000 = 0.2,
        // which is at least the default 0.15. That counts as a flick if it came within 500 ms of
        // the press, and 600 - 400 = 200 > 0 then gives state 3.
        float screenFlickResultWidth = Mathf.Abs(pressPos.x - this.nowPosition.x);
        float screenFlickResultRate = screenFlickResultWidth / Screen.width;
        bool isFlick = (screenFlickResultRate >= this.screenFlickRate
            && (XDate.GetUnixTimeMilli( DateTime.Now ) - this.pressTimestamp) < this.screenFlickTimeMilliseconds);

        if(isFlick)
        {
            // A negative difference means the finger moved right, giving 2, and a positive one
            // means left, giving 3. A difference of exactly zero leaves the state unchanged.
            float finalPressPosX = pressPos.x - this.nowPosition.x;

            if(finalPressPosX < 0)
            {
                state = 2;
            }
            else if(finalPressPosX > 0)
            {
                state = 3;
            }
        }
    }

    void releaseAction()
    {
        bool isReleased = false;

        isReleased = ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Ended );
        
        if( isReleased == true )
        {
    		pressPos    = new Vector2(0, 0);
    		pressTimestamp = 0;
            state = 5;
        }
    }

    void resetAction()
    {
    	pressPos    = new Vector2(0, 0);
		pressTimestamp = 0;
        state = -1;
    }
    
    /// <summary>
    /// Compares the touch height as a fraction of screen height with rate, with y counted from the
    /// bottom in Unity touch coordinates. Example: with rate 0.8 on a 1000 px screen, the normal
    /// check needs y &gt;= 800 and the reversed check needs y &lt;= 200.
    /// </summary>
    public bool isHeightArea( float rate, bool isReverse = false ) {
		if ( isReverse == true ) {
			return	( ( ( float )nowPosition.y / Screen.height ) <= ( 1.0f - rate ) ? true : false );
		}
		return	( ( ( float )nowPosition.y / Screen.height ) >= rate ? true : false );
	}

    Vector2 nowPosition
    {
        get
        {
            // With no touch this reads as the origin, the same value that pressPos is reset to.
            if(Input.touchCount == 0)
            {
                return new Vector2(0, 0);
            }

            return Input.GetTouch(0).position;
        }
    }

    public bool isWait
    {
        get
        {
            return state == -1;
        }
    }

    public bool isPress
    {
        get
        {
            return state == 1;
        }
    }

    public bool isFlickForRight
    {
        get
        {
            return state == 2;
        }
    }

    public bool isFlickForLeft
    {
        get
        {
            return state == 3;
        }
    }

    public bool isLeave
    {
        get
        {
            return state == 4;
        }
    }

    public bool isRelease
    {
        get
        {
            return state == 5;
        }
    }
}
