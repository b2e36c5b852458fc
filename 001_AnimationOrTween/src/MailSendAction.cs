/*
 * Opens a send-mail window for one target user id. When the send button is pressed, it starts the
 * controller's Send coroutine with that id and the current GameValue.tempString, then destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailSendAction : CommonWindowAction
{
	private int user_id;

	public static GameObject Create(GameObject parent, int depth, int user_id)
	{
		GameObject obj = GameView.CreatePanel("Mail/MailSendWindow", parent, depth);
		obj.AddComponent<MailSendAction>();
		// Puts the inner MainPanel one depth above the requested depth.
		obj.GetComponent<MailSendAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<MailSendAction>().Init(user_id);
		obj.GetComponent<MailSendAction>().UpdateUI();
		obj.GetComponent<MailSendAction>().PlayWindow();

		return obj;
	}

	protected override string title { get{ return "メール"; } }
	protected override string detail { get{ return string.Empty; } }
	protected override string buttonTextOK { get{ return string.Empty; } }
	protected override string buttonTextNG { get{ return "閉じる"; } }

	/// <summary>
	/// Stores the target id before the base Init, so ActionSend always has it.
	/// </summary>
	public void Init(int id)
	{
		user_id = id;
		Init();
	}

	public void UpdateUI()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Input/Button"), ActionSend, 1);
	}

	public void ActionSend()
	{
		// The coroutine is owned by GameCore.instance, so destroying this window right afterwards
		// does not stop the send.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().Send(user_id, GameValue.tempString));
		Destroy(gameObject);
	}

	public override void ActionNG()
	{
		Destroy(gameObject);
	}
}
