/*
 * Shows the raid help-request window with the room key and two request buttons. Each Create
 * immediately destroys the window held in the static instance field before building a new panel,
 * so creating through these methods leaves only one open. Without Setting, the window uses the
 * user's own coopRoomKey and coopHelpMode (mode 1). The overload that calls Setting switches to
 * mode 2 and uses the given history and callback. UpdateUI labels and binds the buttons by help
 * state, and ActionSendHelp sends the request and closes the window.
 */
using UnityEngine;

public class CoopHelpWindowAction : CommonWindowAction
{
	public static CoopHelpWindowAction instance = null;

	private CoopGameHistoryModel	history = null;

	private GameCore.Callback callback = null;

	/// <summary>
	/// A value of 1 makes UpdateUI read the user's own raid state. Setting changes it to 2, which
	/// makes UpdateUI and ActionSendHelp use the stored history.
	/// </summary>
	private int mode = 1;
	//--------------------------------------------------------------------------------
	public	static	GameObject	Create(GameObject parent,int depth)
	{
		// DestroyImmediate removes the old window at once, before the new one is assigned to
		// instance.
		if (instance != null) DestroyImmediate(instance.gameObject);

		GameObject	obj = GameView.CreatePanel("Coop/CoopHelpWindow", parent, depth);
		instance = obj.AddComponent<CoopHelpWindowAction>();
		obj.GetComponent<CoopHelpWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<CoopHelpWindowAction>().Init();
		obj.GetComponent<CoopHelpWindowAction>().UpdateUI();
		obj.GetComponent<CoopHelpWindowAction>().PlayWindow();
		return	obj;
	}

	public	static	GameObject	Create(GameObject parent, CoopGameHistoryModel history, GameCore.Callback callback, int depth)
	{
		if (instance != null) DestroyImmediate(instance.gameObject);

		GameObject	obj = GameView.CreatePanel("Coop/CoopHelpWindow", parent, depth);
		instance = obj.AddComponent<CoopHelpWindowAction>();
		obj.GetComponent<CoopHelpWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<CoopHelpWindowAction>().Init();
		obj.GetComponent<CoopHelpWindowAction>().Setting(history, callback);
		obj.GetComponent<CoopHelpWindowAction>().UpdateUI();
		obj.GetComponent<CoopHelpWindowAction>().PlayWindow();
		return	obj;
	}

	//--------------------------------------------------------------------------------
	public	void	Setting(CoopGameHistoryModel history, GameCore.Callback callback)
	{
		this.history = history;
		this.mode = 2;
		this.callback = callback;
	}
	//--------------------------------------------------------------------------------
	protected override string title { get { return "援護依頼"; } }
	protected override string detail { get { return ""; } }
	protected override string buttonTextNG { get { return "閉じる"; } }

	//--------------------------------------------------------------------------------
	public override void Init() {
		base.Init();
	}

	//--------------------------------------------------------------------------------
	public	void	UpdateUI()
	{

		var helpMode = UserModel.myUser.coopHelpMode;
		var roomKey = UserModel.myUser.coopRoomKey;
		// In mode 2 the room key and help state come from the history instead of from the user.
		if (mode == 2)
		{
			roomKey = history.roomKey;
			helpMode = history.helpMode;
		}

		var detail = string.Format("レイドIDは [FFFF00]{0}[-] です", roomKey);
		CustomGameObject.FindChild(Window, "Detail2").GetComponent<UILabel>().text = detail;

		// helpMode 2 gives both buttons the already-requested text and binds neither. With 1, only
		// Button1 is bound. With 0, Button1 is bound with the value 2 and Button2 with 1. Any
		// other value sets no labels or bindings.
		if (helpMode == 2)
		{
			CustomGameObject.FindChild(Window, "Button1/Detail").GetComponent<UILabel>().text = "援護依頼済み";
			CustomGameObject.FindChild(Window, "Button2/Detail").GetComponent<UILabel>().text = "援護依頼済み";
		}
		else if (helpMode == 1)
		{
			CustomGameObject.FindChild(Window, "Button1/Detail").GetComponent<UILabel>().text = "";
			CustomGameObject.FindChild(Window, "Button2/Detail").GetComponent<UILabel>().text = "援護依頼済み";
			GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button1"), ActionSendHelp, 2,1);
		}
		else if (helpMode == 0)
		{
			CustomGameObject.FindChild(Window, "Button1/Detail").GetComponent<UILabel>().text = "";
			CustomGameObject.FindChild(Window, "Button2/Detail").GetComponent<UILabel>().text = "";
			GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button1"), ActionSendHelp, 2,1);
			GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button2"), ActionSendHelp, 1,1);
		}
	}

	public	void	ActionSendHelp(object param)
	{
		if (mode == 2)
		{
			// The bound value is cast to int and passed to ExecuteSendHelp along with the history
			// id. The callback runs right after the coroutine starts, not after the request
			// finishes.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().ExecuteSendHelp((int)param, history.id));
			callback();
		}
		else
		{
			// Without a history, 0 is passed in place of a history id.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().ExecuteSendHelp((int)param, 0));
		}
		Destroy(gameObject);
	}

	public	override	void	ActionNG()
	{
		// Closes by destroying the window directly instead of calling the base handler.
		Destroy(gameObject);
	}
}
