/*
 * Opens MenuController's screens on the main object. The menu list opens through a simulated click
 * on a footer button named Block6, and the option settings window opens by running its flow
 * directly.
 */
using UnityEngine;
using Xunit;

// The menu (MenuController): the footer's menu button, options.
public class MenuTests : UserScene
{
	[Fact]
	public void TheFootersMenuButtonOpensTheMenu()
	{
		var button = new GameObject("Block6");
		button.transform.SetParent(GameCore.instance.Main.transform);
		button.AddComponent<ButtonAction>();
		// One frame is stepped so that the added ButtonAction has started before the button is set
		// up and clicked.
		Engine.Step();
		// as CommonFooterAction.UpdateFooter sets it
		GameView.UpdateButtonAction(button, "Menu", "List", 1);
		UICamera.Notify(button, "OnClick", null);
		Engine.Run(300, () => InMain("MenuList") != null);

		Assert.NotNull(InMain("MenuList").GetComponent<MenuListAction>());
	}

	[Fact]
	public void OptionsOpenTheirWindow()
	{
		Run(GameCore.instance.LoadC<MenuController>().OptionSettingMenu());

		Assert.NotNull(InMain("OptionSettingMenu").GetComponent<OptionSettingMenuWindow>());
	}
}
