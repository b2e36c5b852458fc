using UnityEngine;

/// <summary>
/// バトル時のＨＰバーの色
/// </summary>
public class BattleHpBarColor : MonoBehaviour
{
	/// <summary>
	/// バー自体
	/// </summary>
	private UISlider hpBarSlider;

	/// <summary>
	/// バーの色を管理
	/// </summary>
	private UISprite hpBarSprite;

	/// <summary>
	/// 以前設定した割合
	/// </summary>
	private float prevRate = 0;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{
		hpBarSlider = gameObject.GetComponent<UISlider>();
		if (hpBarSlider != null)
		{
			UIWidget wiget = hpBarSlider.foregroundWidget;
			if (wiget != null)
			{
				hpBarSprite = wiget.gameObject.GetComponent<UISprite>();
			}
		}
	}

	/// <summary>
	/// 更新ごと
	/// </summary>
	private void Update()
	{
		if (hpBarSprite == null || hpBarSlider == null)
		{
			return;
		}

		// 同じ値だった場合は色を変えない
		float rate = hpBarSlider.value;
		// Recolours only when the fill changes by more than 0.001, which avoids setting the colour
		// every frame.
		if (CustomFloat.SafeEquals(rate, prevRate, 0.001f) == false)
		{
			// 割合での演出のためにスライダーの値を利用
			Color serif = HpGageBarColor(rate);
		
			// バーの色を設定
			hpBarSprite.color = serif;
		}

		// 以前と同じとして登録
		prevRate = rate;
	}

	/// <summary>
	/// ゲージの色を取得
	/// </summary>
	/// <returns>ゲージの色.</returns>
	private Color HpGageBarColor(float rate)
	{
		// 基本色は緑
		Color colorBase = Color.green;
		// 3割以下
		if(rate <= 0.3f)
		{
			// 赤色
			colorBase = Color.red;
		}
		// 6割以下
		else if(rate <= 0.6f)
		{
			// 黄色
			colorBase = Color.yellow;
		}
		// For example, 0.3 and below is red, up to 0.6 is yellow, and above that is green.
		return colorBase;
	}
}
