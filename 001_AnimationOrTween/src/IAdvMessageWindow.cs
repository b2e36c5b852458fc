/*
 * Declares the callbacks a message window receives from AdvMessageWindowManager, from one-time
 * setup to page text changes.
 */
using UnityEngine;
using UnityEngine.UI;

using Utage;

/// <summary>
/// メッセージウィンドウのインターフェイス
/// </summary>
public interface IAdvMessageWindow
{
	/// <summary>
	/// A MonoBehaviour implementer meets this through its inherited gameObject property.
	/// </summary>
	GameObject gameObject { get; }

	//初期化(最初に一度だけ呼ばれる）
	void OnInit(AdvMessageWindowManager windowManager);

	//リセット時(メッセージウィンドウ内は非表示状態で呼ばれる）
	void OnReset();

	//選択しているメッセージウィンドウ変化時。
	void OnChangeCurrent(bool isCurrent);

	//アクティヴ状態変化時			
	void OnChangeActive(bool isActive);

	//ページでのテキスト変更時に
	void OnTextChanged(AdvMessageWindow window);
}
