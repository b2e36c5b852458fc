/*
 * Shows a numeric keypad window for entering a raid room key and searching for it. Create builds
 * the panel, calls Init, stores the callback, binds the buttons in UpdateUI and then plays the
 * window. Digit buttons append to the Input1 field and BtnClear empties it. Button sends the text
 * to BattleUnionController.SearchRoom with the stored callback and then destroys the window.
 */
using UnityEngine;

public class CoopCodeAction : CommonWindowAction
{
	private GameCore.CallbackAndParam callback = null;

	//--------------------------------------------------------------------------------
	public	static	GameObject	Create(GameCore.CallbackAndParam callback = null, int depth = 2000)
	{
		GameObject	obj = GameView.CreatePanel("Coop/CoopCodeWindow", GameCore.instance.Main, depth);
		obj.AddComponent<CoopCodeAction>();
		// The main panel is placed one depth above the window panel so that it draws over it.
		obj.GetComponent<CoopCodeAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<CoopCodeAction>().Init();
		obj.GetComponent<CoopCodeAction>().Setting(callback);
		obj.GetComponent<CoopCodeAction>().UpdateUI();
		obj.GetComponent<CoopCodeAction>().PlayWindow();
		return	obj;
	}

	//--------------------------------------------------------------------------------
	protected override string title { get { return "レイドID入力"; } }
	protected override string detail { get { return ""; } }
	protected override string buttonTextNG { get { return "閉じる"; } }

	//--------------------------------------------------------------------------------
	public	void	Setting(GameCore.CallbackAndParam callback)
	{
		this.callback = callback;
	}

	//--------------------------------------------------------------------------------
	public	void	UpdateUI()
	{
		for (int i = 0; i <= 9; i++)
		{
			// Copies the loop counter so each delegate keeps its own digit. Capturing i directly
			// would give every delegate its final value, 10.
			int tmp = i;
			GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Btn" + i), delegate() {
				AddValue(tmp);},1);
		}
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "BtnClear"), delegate() {
			ClearValue();},1);

		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button"), delegate() {
			// The key is read before the field is cleared and the window destroyed. The search
			// runs on GameCore.instance, so it continues after this window is gone.
			var roomKey = CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().SearchRoom(roomKey, callback));
			CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value = "";
			Destroy(gameObject);
		},1);
	}

	public void AddValue(int value){
		var inputData = CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value;
		// Appends the digit as text, e.g. "12" plus 3 gives "123". No length limit is applied
		// here.
		CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value = inputData + value;
	}

	public void ClearValue(){
		CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value = "";
	}

	public	override	void	ActionNG()
	{
		// Clears the field before the base close handling runs.
		CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value = "";
		base.ActionNG();
	}
}
