/*
 * Shows a single-image tutorial panel for a feature, loading the atlas mapped from the sprite name
 * and closing when the button is pressed. Create skips Init and goes straight to UpdateUI.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class TutorialFirstAccessAction : CommonWindowAction 
{
	[SerializeField] private GameObject _closeButton;
	
	/// <summary>
	/// Maps sprite names to atlas asset names. UpdateUI indexes it directly, so a sprite not listed
	/// here throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string,string> assetNames = new Dictionary<string, string>() {
		{ "tutorial_arena", "tutorial_1"},
		{ "tutorial_town", "tutorial_2"},
		{ "unit_evolution", "tutorial_3"},
		{ "unit_fusion", "tutorial_4"},
		{ "unit_skill", "tutorial_5"},
		{ "tutorial_coop", "tutorial_6"}
	};
	
	public static GameObject Create(int depth, string sprite)
	{
		var obj = GameView.CreatePanel("Tutorial/FirstAccess", GameCore.instance.Main, depth);
		var script = CustomGameObject.AddComponentSafe<TutorialFirstAccessAction>(obj);
		script.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		script.UpdateUI(sprite);
		script.PlayWindow();
		return obj;
	}
	
	/// <summary>
	/// Uses the serialized button if set; otherwise it looks the button up once and caches it.
	/// </summary>
	private GameObject CloseButton{ get 
		{ 
			if (_closeButton == null) {
				_closeButton = CustomGameObject.FindChild(Window, "Button");
			}
			return _closeButton;
		} 
	}

	public void UpdateUI(string sprite)
	{
		var atlasObject = GameCore.instance.CreateAtlas(this.assetNames[sprite], false);
		// Without an atlas the image is left unchanged, but the close button still works.
		if(atlasObject == null)
		{
			GameView.UpdateButtonAction(CloseButton, Action);		
			return;
		}

		var atlas = atlasObject.GetComponent<UIAtlas>();
		var window = Window.GetComponent<UISprite>();
		var closeButton = CloseButton.GetComponent<UISprite>();

		window.atlas = atlas;
		window.spriteName = sprite;
		GameView.UpdateButtonAction(CloseButton, Action);		
	}
	
	public void Action()
	{
		Destroy(gameObject);
	}
}
