/*
 * Wires the button it is attached to to end the current battle. On Start, it relabels the button
 * according to the user's battle mode, and clicking it starts the matching controller's
 * end-confirm coroutine.
 */
using UnityEngine;

public class OptionDugeonButton : MonoBehaviour
	{
	private UILabel label;
	private GameObject button;

	void Start()
	{
		this.button = this.gameObject;
		GameView.UpdateButtonAction(this.button, ActionMouKaeruKonnatokokara, 1);

		this.label = CustomGameObject.FindComponent<UILabel>(this.gameObject, "Label");
        if(this.label != null)
        {
            // The coop label is set first. The rank, rank-up or challenge label comes after, so it
            // wins when both flags are set. With neither flag set, the prefab's text stays.
            if(UserModel.myUser.isCoop)
			{
				this.label.text = "あきらめる";
			}

			if(UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle || UserModel.myUser.isChallengeBattle)
			{
				this.label.text = "降参する";
			}
        }
	}

	public void ActionMouKaeruKonnatokokara()
	{
		// Coop battles end through BattleUnionController. Every other mode ends through
		// DungeonController.
		if(UserModel.myUser.isCoop)
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().EndConfirm());
		else
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().EndConfirm());
	}
}
