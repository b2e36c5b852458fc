/*
 * Shows the arena rank-up result screen. Create adds the component, and Init hides the Lose
 * element, fills Selection1 with the rewards of the previous rank and Selection2 with the previous
 * and current rank names, and binds the Button to Action. Play runs every position, scale and
 * rotation tween forward. The button has two stages tracked by isAfterSkip: the first press snaps
 * elements to their end positions, and the second loads the Arena Top screen.
 */
using UnityEngine;

public class ArenaRankUpAction : CommonAction
{
	/// <summary>
	/// Set by the first button press; Action only navigates away once it is true.
	/// </summary>
	bool isAfterSkip = false;

	public static GameObject Create(GameObject parent, int depth, int type)
	{
		GameObject panel = GameView.CreatePanel("Arena/ArenaRankUp", parent, depth);
		var unit = CustomGameObject.AddComponentSafe<ArenaRankUpAction>(panel);
		unit.Init(type);
		unit.UpdateUI();
		return panel;
	}

	public void Init(int type)
	{
        InitDepth();
        InitWin();
        GameView.UpdateButtonAction(CustomGameObject.FindChild(MainPanel, "Button"), Action, 1);
   }


    public void Action()
    {
        if (isAfterSkip)
        {
             GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
        }
        else
        {
            // Rewinds and disables each position tween so it stops moving the objects, then the
            // lines below place them at fixed end values; scale and rotation tweens are not
            // touched.
            foreach (var animation in gameObject.GetComponentsInChildren<TweenPosition>())
            {
                animation.ResetToBeginning();
                animation.enabled = false;
            }

            CustomGameObject.SetPositionY(CustomGameObject.FindChild(MainPanel, "Lose"), 379.2f);
            CustomGameObject.SetPositionY(CustomGameObject.FindChild(MainPanel, "Win"), 379.2f);
            CustomGameObject.SetPositionX(CustomGameObject.FindChild(MainPanel, "Selection1"), 0f);
            CustomGameObject.SetPositionX(CustomGameObject.FindChild(MainPanel, "Selection2"), 0f);
            isAfterSkip = true;
            CustomGameObject.FindChild(MainPanel, "Button/Label").GetComponent<UILabel>().text = "戻る";
        }

    }

    public void InitWin()
    {
        CustomGameObject.FindChild(MainPanel, "Lose").SetActive(false);

        // [FFFF00]...[-] is NGUI color markup that paints only the number yellow; the amounts come
        // from the rank being left, not the new one.
        CustomGameObject.FindChild(MainPanel, "Selection1/TicketValue").GetComponent<UILabel>().text = "+[FFFF00]" + MasterArenaBattleRankModel.GetBeforeRankData().rankReward + "[-]枚";
        CustomGameObject.FindChild(MainPanel, "Selection1/MedalValue").GetComponent<UILabel>().text = "+[FFFF00]" + MasterArenaBattleRankModel.GetBeforeRankData().rankWinMedal + "[-]メダル";
        CustomGameObject.FindChild(MainPanel, "Selection1/GoldValue").GetComponent<UILabel>().text = "+[FFFF00]" + MasterArenaBattleRankModel.GetBeforeRankData().rankWinGold + "[-]G";
        CustomGameObject.FindChild(MainPanel, "Selection2/Before").GetComponent<UILabel>().text = MasterArenaBattleRankModel.GetBeforeRankData().rankName();
        // Reads the current rank, while every other value here reads the previous one.
        CustomGameObject.FindChild(MainPanel, "Selection2/After").GetComponent<UILabel>().text = MasterArenaBattleRankModel.GetMyRankData().rankName();
    }

    public void Play()
    {
        foreach (var animation in gameObject.GetComponentsInChildren<TweenPosition>())
            animation.PlayForward();
        foreach (var animation in gameObject.GetComponentsInChildren<TweenScale>())
            animation.PlayForward();
        foreach (var animation in gameObject.GetComponentsInChildren<TweenRotation>())
            animation.PlayForward();
    }
   

	public void UpdateUI()
	{
		UpdateBg();
	}

    public void UpdateBg()
	{
		CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("bg_30", false).GetComponent<UIAtlas>();
		CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
	}




}
