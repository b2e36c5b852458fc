/*
 * Builds a friend popup from the Friend/Confirm panel, fills its UnitInfo child through
 * FriendInfoAction with the given user data, and wires its buttons for one of four flows. Create
 * runs SettingDepth, Init, one Update*UI method and Play in that order. Init must come first
 * because the Update*UI methods and the action handlers read the search object it stores. Every
 * button handler either closes the window or starts a FriendController coroutine and then closes
 * it.
 */
using UnityEngine;
using MiniJSON;

public class FriendWindowAction : CommonWindowAction
{
	private object search;

	public static GameObject Create(GameObject parent, int depth, object search, int type)
	{
		GameObject gameObject = GameView.CreatePanel("Friend/Confirm", parent, depth);
		FriendWindowAction friendWindowAction = CustomGameObject.AddComponentSafe<FriendWindowAction>(gameObject);
		friendWindowAction.SettingDepth();
		friendWindowAction.Init(search);
		// Type selects the layout: 1 sends a request, 2 answers a request, 3 shows detail and 4
		// confirms removal. Any other value skips all four setups, but the window is still played.
		if (type == 1)
		{
			friendWindowAction.UpdateRequestUI();
		}
		if (type == 2)
		{
			friendWindowAction.UpdateResponseUI();
		}
		if (type == 3)
		{
			friendWindowAction.UpdateDetailUI();
		}
		if (type == 4)
		{
			friendWindowAction.UpdateRemoveUI();
		}
		friendWindowAction.Play();
		return gameObject;
	}

	private JsonObject jsonObject_;
	/// <summary>
	/// Built on first access by serializing search to JSON text and parsing it back, then cached.
	/// It is never reset, so it reflects search as it was at that first access.
	/// </summary>
	private JsonObject jsonObject
	{
		get
		{
			if(jsonObject_ == null)
			{
				jsonObject_ = new JsonObject(Json.Serialize(search));
			}
			return jsonObject_;
		}
	}

	public void Init(object search)
	{
		// The window starts at 0.001 scale, nearly invisible, until Play runs its TweenScale
		// forward.
		CustomGameObject.SetScale(Window, 0.001f);
		this.search = search;
	}

	public void UpdateRequestUI()
	{
		FriendInfoAction friendInfoAction = CustomGameObject.AddComponentSafe<FriendInfoAction>(CustomGameObject.FindChild(Window, "UnitInfo"));
		friendInfoAction.UpdateUI(search);
		callbackOK = new GameCore.Callback(ActionRequest);
		callbackNG = new GameCore.Callback(ActionClose);
		UpdateConfirmButton();
	}

	public void UpdateResponseUI()
	{
		FriendInfoAction friendInfoAction = CustomGameObject.AddComponentSafe<FriendInfoAction>(CustomGameObject.FindChild(Window, "UnitInfo"));
		friendInfoAction.UpdateUI(search);
		SettingDetail("選択してください");
		callbackOK = new GameCore.Callback(ActionApply);
		callbackNG = new GameCore.Callback(ActionClose);
		// In this layout, OK (labelled permit) and NG (labelled close) are placed at x -180 and
		// 180. ButtonOther (labelled reject) is wired to ActionReject and shown.
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonOK"), -180f);
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonNG"), 180f);
		CustomGameObject.FindChild(Buttons, "ButtonOK/Label").GetComponent<UILabel>().text = "許可する";
		CustomGameObject.FindChild(Buttons, "ButtonOther/Label").GetComponent<UILabel>().text = "拒否する";
		CustomGameObject.FindChild(Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonOther"), new GameCore.Callback(ActionReject), 1);
		CustomGameObject.FindChild(Buttons, "ButtonOther").SetActive(true);
		UpdateConfirmButton();
	}

	public void UpdateDetailUI()
	{
		FriendInfoAction friendInfoAction = CustomGameObject.AddComponentSafe<FriendInfoAction>(CustomGameObject.FindChild(Window, "UnitInfo"));
		friendInfoAction.UpdateUI(search);
		SettingDetail("選択してください");
		// OK is labelled remove but does not remove directly: ActionRemoveConfirm hands the full
		// search data to FriendController.RemoveConfirm and closes this window.
		callbackOK = new GameCore.Callback(ActionRemoveConfirm);
		callbackNG = new GameCore.Callback(ActionClose);
		CustomGameObject.FindChild(Buttons, "ButtonOK/Label").GetComponent<UILabel>().text = "解除する";
		CustomGameObject.FindChild(Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
		UpdateConfirmButton();
	}

	public void UpdateRemoveUI()
	{
		FriendInfoAction friendInfoAction = CustomGameObject.AddComponentSafe<FriendInfoAction>(CustomGameObject.FindChild(Window, "UnitInfo"));
		friendInfoAction.UpdateUI(search);
		SettingDetail("解除してもよろしいでしょうか？");
		// The roles are swapped here: OK is labelled no and only closes, while NG is labelled yes
		// and runs ActionRemove.
		callbackOK = new GameCore.Callback(ActionClose);
		callbackNG = new GameCore.Callback(ActionRemove);
		CustomGameObject.FindChild(Buttons, "ButtonOK/Label").GetComponent<UILabel>().text = "いいえ";
		CustomGameObject.FindChild(Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "はい";
		UpdateConfirmButton();
	}

	public void ActionRequest()
	{
		// Each action reads user_id from the cached JSON, starts the FriendController coroutine
		// and closes the window at once, without waiting for the coroutine.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().Request(jsonObject.GetInt("user_id")));
		ActionClose();
	}

	public void ActionApply()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().Apply(jsonObject.GetInt("user_id")));
		ActionClose();
	}

	public void ActionReject()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().Reject(jsonObject.GetInt("user_id")));
		ActionClose();
	}

	public void ActionRemoveConfirm()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().RemoveConfirm(search));
		ActionClose();
	}

	public void ActionRemove()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().Remove(jsonObject.GetInt("user_id")));
		ActionClose();
	}

	public void Play()
	{
		Window.GetComponent<TweenScale>().PlayForward();
	}
}
