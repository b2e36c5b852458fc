/*
 * Opens the menu screen and the menu's secondary views: the help, beginner-mission and
 * commerce-law web views, the option settings window in its normal and battle forms, and the
 * inquiry form link. List swaps the main screen under a fade. The other methods block clicks, wait
 * a frame, create their window or open the link, wait another frame and unblock clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 初期メニュー画面.
/// </summary>
public class MenuController : CommonController{

	/// <summary>
	/// 表示.
	/// </summary>
	/// <returns>The list.</returns>
	public IEnumerator List() 
	{
		GameCore.instance.ActiveClick(false);
		
		// フェード開始
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		// イメージ更新
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		// 画面ロード
		MenuListAction.Create(GameCore.instance.Main, 1);
		
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		// フェード終了
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// ヘルプ
	/// </summary>
	/// <returns>The help.</returns>
	public IEnumerator Help()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// WebView
		WebViewWindowAction.Create(GameCore.instance.Main, "ヘルプ", string.Empty,
		                           MasterDefineModel.GetHelpURL(), 35000);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 初心者ミッション
	/// </summary>
	/// <returns>The beginner.</returns>
	public IEnumerator Beginner()
	{
		// The URL is a format string read from the master definition under BEGINNER_URL, with the
		// user's gameKey as argument {0}. A value with a malformed placeholder makes string.Format
		// throw FormatException before the window is created.
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// WebView
		WebViewWindowAction.Create(GameCore.instance.Main, "初心者ミッション", string.Empty,
		                           string.Format(MasterDefineModel.GetValueToString("BEGINNER_URL"), UserModel.myUser.gameKey), 35000);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 特定商法取引法表示
	/// </summary>
	/// <returns>The commerce.</returns>
	public IEnumerator Commerce()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// WebView
		WebViewWindowAction.Create(GameCore.instance.Main, "特定商取引法", string.Empty, 
		                           MasterDefineModel.GetCommerceURL(), 35000);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// オプション設定画面
	/// </summary>
	/// <returns>The setting.</returns>
	public IEnumerator OptionSettingMenu()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// 生成メッセージ送信
		OptionSettingMenuWindow.Create(GameCore.instance.Main);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// バトル待機画面から呼び出された設定画面
	/// </summary>
	/// <returns>The setting menu battle in.</returns>
	public IEnumerator OptionSettingMenuBattleIn()
	{
		// Same as OptionSettingMenu, but the window is created through CreateBattle.
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// 生成メッセージ送信
		OptionSettingMenuWindow.CreateBattle(GameCore.instance.Main);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// お問い合わせ開く
	/// </summary>
	/// <returns>The mail form.</returns>
	public IEnumerator OpenMailForm()
	{
		// Opens the inquiry form through GameView.OpenLink instead of an in-app web view window.
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// URLを開く
		GameView.OpenLink(MasterDefineModel.GetMailFormURL ());

		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
}
