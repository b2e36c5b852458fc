/*
 * Shows the details of one skill with only a close button. The skill comes either from a master
 * skill given directly or from an owned skill's master skill. Each Create overload sets one source
 * through its Init and then redraws through UpdateUI, so the details are written twice. A skill
 * with a nonzero equip effect id hides the MP, weapon and effect rows; otherwise those rows are
 * filled from master data.
 */
using UnityEngine;


public class SkillDetailConfirmAction : CommonWindowAction 
{
	/// <summary>
	/// Owned-skill source; it is read only when skill is null.
	/// </summary>
	private GameSkillModel goods;
	private MasterSkillModel skill;

	public static GameObject Create(int depth, GameSkillModel goods)
	{
		var obj = GameView.CreatePanel("Skill/SkillDetail", GameCore.instance.Main, depth);
		var script = CustomGameObject.AddComponentSafe<SkillDetailConfirmAction>(obj);
		script.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		script.Init(goods);
		script.UpdateUI();
		script.PlayWindow();
		return obj;
	}

	public static GameObject Create(int depth, MasterSkillModel skill)
	{
		var obj = GameView.CreatePanel("Skill/SkillDetail", GameCore.instance.Main, depth);
		var script = CustomGameObject.AddComponentSafe<SkillDetailConfirmAction>(obj);
		script.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		script.Init(skill);
		script.UpdateUI();
		script.PlayWindow();
		return obj;
	}

	/// <summary>
	/// The direct master skill takes priority. One of the two fields must be set before anything is
	/// drawn.
	/// </summary>
	private MasterSkillModel masterSkill
	{
		get
		{
			if (skill != null)
				return skill;
			return goods.masterSkill;
		}
	}
	
	protected override string title { get { return "スキル詳細"; } }

	protected GameObject Input { get { return CustomGameObject.FindChild(Window, "Input"); } }
	protected UIInput uiInput { get { return Input.GetComponent<UIInput>(); } }
	
	public void Init(GameSkillModel goods)
	{
		// Sets the depth, title and close button here; no base Init runs for this window.
		MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		CustomGameObject.FindChild(Window, "Title").GetComponent<UILabel>().text = title;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonNG"), ActionNG);
		
		this.goods = goods;
		UpdateSkillDetail();
	}

	public void Init(MasterSkillModel skill)
	{
		MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		CustomGameObject.FindChild(Window, "Title").GetComponent<UILabel>().text = title;
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonNG"), ActionNG);
		
		this.skill = skill;
		UpdateSkillDetail();
	}

	
	public void UpdateUI()
	{
		// 名前
		UpdateSkillDetail();
	}
	
	private void UpdateSkillDetail()
	{
		CustomGameObject.FindChild(Window, "SkillInfo/Name").GetComponent<UILabel>().text = masterSkill.name;
		CustomGameObject.FindChild(Window, "SkillInfo/Detail").GetComponent<UILabel>().text = masterSkill.detail;
		
		// An equip effect id of 0 fills the MP cost, weapon and effect rows; any other id hides
		// them.
		if(masterSkill.equipEffectId == 0)
		{
			//マスタースキル消費MPゲージスプライト
			var sprite = CustomGameObject.FindComponent<UISprite>(Window, "SkillInfo/Sp");
			if (sprite != null)
			{
				//ゲージ更新
				GameView.UpdateSpriteSlider(sprite, masterSkill.GetConsumeBaseRate());
			}
			
			CustomGameObject.FindChild(Window, "SkillInfo/Consume").GetComponent<UILabel>().text = "(消費MP " + masterSkill.consume + ")";
			// Empty when goodWeapon is ARMS_TYPE_NONE.
			CustomGameObject.FindChild(Window, "SkillInfo/GoodWeapon").GetComponent<UILabel>().text = masterSkill.goodWeapon != (int)GameEnum.ARMS_TYPE.ARMS_TYPE_NONE ? "得意武器[FFFF00]『" + GameWord.GetItemTypeName(masterSkill.goodWeapon) + "』[-]" : string.Empty;
			MasterItemModel.ChangeSprite(CustomGameObject.FindChild(Window, "SkillInfo/GoodWeaponIcon").GetComponent<UISprite>(), masterSkill.goodWeapon);
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/EffectTarget").GetComponent<UILabel>().text = GameWord.GetEffectTargetName(masterSkill.battleEffect.target);
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/EffectMode").GetComponent<UILabel>().text = GameWord.GetSkillModeName(masterSkill.mode);
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/Element").GetComponent<UILabel>().text = GameWord.GetElementName(masterSkill.element) + "属性";
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/Element/Icon").GetComponent<UISprite>().spriteName = masterSkill.zokuzeiSprite;
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/EffectMode/Icon").GetComponent<UISprite>().spriteName = masterSkill.battleEffect.modeSprite;
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail/EffectTarget/Icon").GetComponent<UISprite>().spriteName = masterSkill.battleEffect.targetSprite;
		}
		else
		{
			CustomGameObject.FindChild(Window, "SkillInfo/Consume").SetActive(false);
			CustomGameObject.FindChild(Window, "SkillInfo/GoodWeapon").SetActive(false);
			CustomGameObject.FindChild(Window, "SkillInfo/GoodWeaponIcon").SetActive(false);
			CustomGameObject.FindChild(Window, "SkillInfo/StDetail").SetActive(false);
			CustomGameObject.FindChild(Window, "SkillInfo/Annotation").SetActive(false);
		}
		// Places the weapon icon at half its width plus half the label's width; e.g. a 40-wide
		// icon and a 120-wide label give x = 20 + 60 = 80. This runs in both branches, also when
		// those rows are hidden.
		CustomGameObject.SetPositionX(CustomGameObject.FindChild(Window, "SkillInfo/GoodWeaponIcon"), 
		                              CustomGameObject.FindChild(Window, "SkillInfo/GoodWeaponIcon").GetComponent<UISprite>().width / 2 +
		                              CustomGameObject.FindChild(Window, "SkillInfo/GoodWeapon").GetComponent<UILabel>().width / 2);
	}
}
