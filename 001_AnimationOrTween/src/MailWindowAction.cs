/*
 * Shows one mail's title and text in a window, and arranges its buttons by mail type and open
 * state. Only one window exists at a time, because Create destroys the previous instance. The OK
 * callback starts the controller's delete confirmation and the NG callback closes the window. For
 * type 3 mails, the extra button claims the present and then deletes the mail through the
 * controller, one after the other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MailWindowAction : CommonWindowAction
{
	public static MailWindowAction instance;

	public UserMailModel userMail;

	public static GameObject Create(GameObject parent, int depth, UserMailModel userMail)
	{
		if(instance != null) DestroyImmediate(instance.gameObject);
		GameObject obj = GameView.CreatePanel("Mail/MailDetail", parent, depth);
		instance = obj.AddComponent<MailWindowAction>();
		// Order matters: the depth is set, then the mail is stored with the base Init, then the
		// labels and buttons are laid out, and only then does the window's TweenScale play
		// forward.
		obj.GetComponent<MailWindowAction>().SettingDepth();
		obj.GetComponent<MailWindowAction>().Setting(userMail);
		obj.GetComponent<MailWindowAction>().UpdateUI();
		obj.GetComponent<MailWindowAction>().Window.GetComponent<TweenScale>().PlayForward();

		return obj;
	}

	protected override string buttonTextOK { get{ return "削除する"; } }
	protected override string buttonTextNG { get{ return "閉じる"; } }

	public void Setting(UserMailModel userMail)
	{
		this.userMail = userMail;
		Init();
	}

	public void UpdateUI()
	{
		// Base-class callbacks: OK asks to delete, NG closes.
		callbackOK = ActionDeleteConfirm;
		callbackNG = ActionClose;

		var title = CustomGameObject.FindChild(Window, "Title");
		var detail = CustomGameObject.FindChild(Window, "Detail");
		title.GetComponent<UILabel>().text = userMail.displayName;
		detail.GetComponent<UILabel>().text = userMail.displayText;

		// ButtonOK is always hidden first, whatever the mail type.
		CustomGameObject.FindChild(Buttons, "ButtonOK").SetActive(false);

		// Type 3 mails carry a present. If the mail is unopened, ButtonOther is hidden. If the
		// present was already claimed, ButtonOther is greyed and relabelled. Otherwise ButtonOther
		// moves to x = 120 and NG to x = -120.
		if(userMail.type == 3)
		{
			if(!userMail.isOpen)
			{
				CustomGameObject.FindChild(Buttons, "ButtonOther").SetActive(false);
				CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonOK"), -120);
				CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonNG"), 120);
			}
			else
			{
				if(userMail.isPresentOpen)
				{
					GameView.UpdateAllColor(CustomGameObject.FindChild(Buttons, "ButtonOther"), Color.gray, false);
					CustomGameObject.FindChild(Buttons, "ButtonOther/Label").GetComponent<UILabel>().text = CustomString.ToBlack("受け取り済");
				}
				else
				{
					CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonOther"), 120);
					CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonNG"), -120);
					CustomGameObject.FindChild(Buttons, "ButtonOther/Label").GetComponent<UILabel>().text = CustomString.ToBlack("受け取る");
				}
			}

			GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonOther"), ActionPresent, 1);
		}
		else if(userMail.type == 1)
		{
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonOK"), -120);
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons, "ButtonNG"), 120);
			CustomGameObject.FindChild(Buttons, "ButtonOther").SetActive(false);
		}

		UpdateConfirmButton();
	}

	public void ActionDeleteConfirm()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().DeleteConfirm());
	}

	public void ActionPresent()
	{
		// Guards against claiming a present that is already marked as opened.
		if(userMail.isPresentOpen) return;
		GameCore.instance.StartCoroutine(PresentProcess());
	}

	/// <summary>
	/// Each yield on StartCoroutine waits for that step to finish. DeleteOnly therefore runs only
	/// after Present completes, and the window closes last.
	/// </summary>
	private IEnumerator PresentProcess()
	{
		yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().Present(userMail));
		yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().DeleteOnly());
		ActionClose();
	}
}
