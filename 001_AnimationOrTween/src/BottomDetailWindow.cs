/*
 * Fills a shared bottom detail panel for three flows (skill extension, composition and evolution),
 * each with its own SetDetailUI overload. Labels and the OK button are looked up by child path on
 * every property read, so nothing is cached and the prefab's child names must match these paths.
 * Each overload does nothing when given a null action. Otherwise it shows the cost beside the
 * player's current money and either wires or greys the OK button.
 */
using UnityEngine;

public class BottomDetailWindow : MonoBehaviour
{
	#region GameObject
	GameObject Buttons { get{ return CustomGameObject.FindChild (gameObject, "Buttons"); } }
	GameObject ButtonOk { get{ return CustomGameObject.FindChild (gameObject, "Buttons/ButtonOK"); } }
	#endregion

	#region UILabel
	UILabel EvolutionLabel { get { return CustomGameObject.FindComponent<UILabel>(gameObject, "Textarea/LvMaterialText"); } }
	UILabel ExpLabel { get { return CustomGameObject.FindComponent<UILabel>(gameObject, "Textarea/Ex"); } }
	UILabel SkillSelectLabel{ get { return CustomGameObject.FindComponent<UILabel>(gameObject, "Textarea/SelectNum"); } }
	UILabel GoldConsumeLabel { get { return CustomGameObject.FindComponent<UILabel>(gameObject, "Textarea/RequiredGold"); } }
	UILabel GoldLabel { get { return CustomGameObject.FindComponent<UILabel>(gameObject, "Textarea/PossGold"); } }
	#endregion

	/// <summary>
	/// Reuses the component already on the parent if there is one, so calling Create twice never
	/// stacks two windows on the same object.
	/// </summary>
	public static BottomDetailWindow Create(GameObject parent)
	{
		BottomDetailWindow script = parent.GetComponent<BottomDetailWindow> ();
		if (script == null) {
			script = parent.AddComponent<BottomDetailWindow> ();
		}
		return script;
	}

	public void SetDetailUI (SkillExtendInfoAction action)
	{
		if (action == null) {
			return;
		}
		SkillSelectLabel.text = action.SkillSelectLabelText;
		GoldLabel.text = UserModel.myUser.gameMoney.ToString ();
		GoldConsumeLabel.text = action.ConsumeGold+string.Empty;
		GameView.UpdateButtonAction (ButtonOk, action.ActionButton);
	}

	public void SetDetailUI (ComposeInfoAction action)
	{
        if (action == null)
        {
			return;
		}

		ExpLabel.text = action.getExp.ToString();
        int needGold = action.consumeGold;
        int haveGold = UserModel.myUser.gameMoney;
        GoldConsumeLabel.text = needGold.ToString();
        GoldLabel.text = haveGold.ToString();
        
        // Having exactly the cost counts as enough. With need 500 and have 500 the label stays
        // white; with have 499 it turns red.
        if (needGold > haveGold){
            GoldLabel.color = Color.red;
        } else {
            GoldLabel.color = Color.white;
        }

        GameView.UpdateButtonAction(ButtonOk, action.ActionOK);
	}

    public void SetDetailUI(EvolutionInfoAction action)
    {
        if (action == null) {
            return;
        }

        GoldConsumeLabel.text = action.ConsumeGold.ToString();
        GoldLabel.text = UserModel.myUser.gameMoney.ToString();

        // Checks run in this order and only the first failure is shown, so a unit below max level
        // reports that even if materials and money are also short. Only the final branch attaches
        // ActionEvol. The failing branches tint the button grey and do not call
        // UpdateButtonAction.
        if (!action.selectUserUnit.isMaxNormalLv) {
            GameView.UpdateColor(ButtonOk, Color.gray);
            EvolutionLabel.text = "[ff0000]レベル不足[-]";
        } else if (!action.selectUserUnit.isEvolution) {
            GameView.UpdateColor (ButtonOk, Color.gray);
            EvolutionLabel.text = "[ff0000]素材不足[-]";
        } else if (!action.IsEvolutionGold()) {
            GameView.UpdateColor (ButtonOk, Color.gray);
            EvolutionLabel.text = "[ff0000]ゴールド不足[-]";
        } else {
            GameView.UpdateButtonAction (ButtonOk, action.ActionEvol);
            EvolutionLabel.text = "[ffffff]進化可能[-]";
        }
    }
}
