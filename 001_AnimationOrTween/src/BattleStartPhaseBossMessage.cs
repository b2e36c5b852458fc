using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// バトル開始演出で、ボスに話しかける演出
/// </summary>
public class BattleStartPhaseBossMessage
{
	/// <summary>
	/// バトルアクション
	/// </summary>
	protected BattleAction battleAction = null;

	/// <summary>
	/// 終わったかどうか
	/// </summary>
	protected bool isEnd = false;

	/// <summary>
	/// 終わったかどうか。
	/// </summary>
	/// <value><c>true</c> if is end; otherwise, <c>false</c>.</value>
	public bool IsEnd{
		get{
			return isEnd;
		}
	}
	/// <summary>
	/// 実行
	/// </summary>
	/// <param name="act"></param>
	public void Execute(ref BattleAction act)
	{
		// Runs only once; a second call, or a null action, just marks the message as ended.
		if(isEnd == false && act != null)
		{
			// バトルアクション
			this.battleAction = act;

			// 開始演出実行
			GameCore.instance.StartCoroutine(BossMessageShow());
		}
		else
		{
			// 終了
			isEnd = true;
		}
	}
	
	/// <summary>
	/// ボスメッセージの開始演出
	/// </summary>
	/// <returns></returns>
	private IEnumerator BossMessageShow()
	{
		// ボスのメッセージ
		var texts = BaseGameBattle.bossMessage;

		// メッセージがある場合
		if (texts.Count > 0)
		{
			// 透明度更新
			UpdateAlphaByMessagePanel(0.0f);
			
			// メッセージ更新
			UpdateMessagePanel(string.Empty);
			
			// メッセージを開始
			ActiveMessage(true);
			
			// メッセージ送りポインタ
			ActiveMessagePointer(false);
			
			// 10フレームかけて出現
			for (int i = 1; i <= 10; i++)
			{
				// The panel fades in over 10 frames, raising alpha by 0.1 each frame up to 1.0.
				UpdateAlphaByMessagePanel(i / 10.0f);
				yield return null;
			}

			// メッセージ表示
			foreach (var text in texts)
			{
				// メッセージ更新
				UpdateMessagePanel(text);

				// 0.5秒程度待つ
				yield return new WaitForSeconds(0.5f);

				// メッセージ送りポインタ
				ActiveMessagePointer(true);

				// 自動送りではない場合
				if(UserModel.myUser.isDebugOptionAutoSpeed == false)
				{
					// タップを待つ
					while(ClickManager.Instance.isPress == false)
					{
						// Waits for a tap unless the debug auto-speed option is on.
						yield return null;
					}
				}
				// メッセージ送りポインタ
				ActiveMessagePointer(false);
			}
			
			// 10フレームかけて非表示
			for (int i = 1; i <= 10; i++)
			{
				UpdateAlphaByMessagePanel(1.0f - (i / 10.0f));
				yield return null;
			}
		}

		// 終了
		isEnd = true;
	}

	/// <summary>
	/// メッセージを開始・終了
	/// </summary>
	/// <param name="active">メッセージを表示するかどうか</param>
	private void ActiveMessage(bool active)
	{
		// メッセージ
		battleAction.MessagePanel.SetActive(active);
	}

	/// <summary>
	/// メッセージ送りポインタを開始・終了
	/// </summary>
	/// <param name="active">メッセージ送りポインタを表示するかどうか</param>
	private void ActiveMessagePointer(bool active)
	{
		// メッセージ送りポインタ
		CustomGameObject.FindChild(battleAction.gameObject, "MessagePanel/MainPanel/Sprite").SetActive(active);

	}

	/// <summary>
	/// メッセージの透明度更新
	/// </summary>
	private void UpdateAlphaByMessagePanel(float alpha)
	{
		// 透明度を設定
		battleAction.MessagePanel.GetComponent<UIPanel>().alpha = alpha;
		// Both the outer panel and the inner MainPanel are faded, because each is its own UIPanel
		// with its own alpha.
		CustomGameObject.FindChild(battleAction.gameObject, "MessagePanel/MainPanel").GetComponent<UIPanel>().alpha = alpha;
	}

	/// <summary>
	/// メッセージパネル更新
	/// </summary>
	private void UpdateMessagePanel(string text)
	{
		// 文章
		CustomGameObject.FindChild(battleAction.gameObject, "MessagePanel/MainPanel/Message/Label").GetComponent<UILabel>().text = text;
	}
}
