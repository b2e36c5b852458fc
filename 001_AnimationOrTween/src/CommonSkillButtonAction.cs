/*
 * Shows a skill on a button: frame, name, element, type and target icons, an option tag, and two
 * SP gauges, a shadow gauge behind a front gauge. Child widgets are found by name under this
 * object on first use and cached. SetSkillInfoNormal fills the icons through SetCommonSKill, then
 * sets the front gauge from the skill's consume value. The SetSpConsume overload that takes a
 * battle unit instead uses the unit's current MP and the skill's ConsumeHold.
 */
using UnityEngine;

public class CommonSkillButtonAction : CommonObjectAction {

	private UILabel     _nameLabel;
	private UISprite    _elementSprite;
	private UISprite    _typeSprite;
	private UISprite    _targetSprite;
	private UILabel     _mpConsumeLabel;
	private UILabel     _optionLabel;
	private GameObject  _optionObject;
	private GameObject  _unlockObject;
	private GameObject  _spObj;
	private GameObject  _spBgObj;
	private GameObject  _selectObj;

    protected ParticleSystem _spMaxEffect;
    protected UISprite buttonSprite;
	protected GameObject _skillOff;

	// ====================================================

	protected UILabel NameLabal {
		get {
			if (_nameLabel == null) {
				_nameLabel = CustomGameObject.FindChild(this.gameObject, "Name").GetComponent<UILabel>();
			}
			return _nameLabel;
		}
	}

	protected UISprite ElementSprite {
		get {
			if (_elementSprite == null) {
				_elementSprite = CustomGameObject.FindChild(this.gameObject, "Element").GetComponent<UISprite>();
			}
			return _elementSprite;
		}
	}

	protected UISprite TypeSprite {
		get {
			if (_typeSprite == null) {
				_typeSprite = CustomGameObject.FindChild(this.gameObject, "Type").GetComponent<UISprite>();
			}
			return _typeSprite;
		}
	}

	protected UISprite TargetSprite {
		get {
			if (_targetSprite == null) {
				_targetSprite = CustomGameObject.FindChild(this.gameObject, "Target").GetComponent<UISprite>();
			}
			return _targetSprite;
		}
	}

	protected UILabel MpConsumeLabel {
		get {
			if (_mpConsumeLabel == null) {
				_mpConsumeLabel = CustomGameObject.FindChild(this.gameObject, "Value").GetComponent<UILabel>();
			}
			return _mpConsumeLabel;
		}
	}

	protected UILabel OptionLabel {
		get {
			if (_optionLabel == null) {
				_optionLabel = CustomGameObject.FindChild(this.gameObject, "Option/Label").GetComponent<UILabel>();
			}
			return _optionLabel;
		}
	}

	protected GameObject OptionObject {
		get {
			if (_optionObject == null) {
				_optionObject = CustomGameObject.FindChild(this.gameObject, "Option");
			}
			return _optionObject;
		}
	}

	protected GameObject UnlockObject {
		get {
			if (_unlockObject == null) {
				_unlockObject = CustomGameObject.FindChild(this.gameObject, "UnLock");
			}
			return _unlockObject;
		}
	}

	protected GameObject SpObject {
		get {
			if (_spObj == null) {
				_spObj = CustomGameObject.FindChild(this.gameObject, "Title/Sp01");
			}
			return _spObj;
		}
	}

	protected GameObject SpBgObject {
		get {
			if (_spBgObj == null) {
				_spBgObj = CustomGameObject.FindChild(this.gameObject, "SpBg/Bg01");
			}
			return _spBgObj;
		}
	}

	protected GameObject FrameObject {
		get { return this.gameObject; }
	}

	protected GameObject SelectObj {
		get {
			if (_selectObj == null) {
				_selectObj = CustomGameObject.FindChild(this.gameObject, "Select");
			}
			return _selectObj;
		}
	}

	protected ParticleSystem SpMaxEffect {
		get {
			if (_spMaxEffect == null) {
				_spMaxEffect = CustomGameObject.FindComponent<ParticleSystem>(this.gameObject, "Light");
			}
			return _spMaxEffect;
		}
	}

    /// <summary>
    /// The button's own sprite, taken from this object rather than a child.
    /// </summary>
    protected UISprite ButtonSprite {
        get {
            if (buttonSprite == null) {
                buttonSprite = this.gameObject.GetComponent<UISprite>();
            }
            return buttonSprite;
        }
    }

	protected GameObject SkillOff {
		get {
			if (_skillOff == null) {
				_skillOff = CustomGameObject.FindChild(this.gameObject, "Off");
			}
			return _skillOff;
		}
	}

	// ====================================================

	public void UpdateUIOption(string label) {
		OptionObject.SetActive(label != string.Empty);
		OptionLabel.text = label;
	}

	/// <summary>
	/// Swaps frame sprites on this object and its children and hides the MP value label. The target
	/// icon is shown only when battleEffectId is non-zero and its effect model resolves.
	/// </summary>
	private void SetCommonSKill(MasterSkillModel skill) {
		GameView.UpdateAllSprite(FrameObject, skill.frameSprite);

		NameLabal.text = skill.ButtonName;
		ElementSprite.spriteName = skill.zokuzeiSprite;
		TypeSprite.spriteName = skill.modeSprite;
		TypeSprite.gameObject.SetActive(true);

		MpConsumeLabel.gameObject.SetActive(false);

		if (skill.battleEffectId != 0) {
			TargetSprite.gameObject.SetActive(true);
			MasterEffectModel effect = skill.battleEffect;
			if (effect != null) {
				TargetSprite.spriteName = skill.battleEffect.targetSprite;
			}
			else {
				TargetSprite.gameObject.SetActive(false);
			}
		}
		else {
			TargetSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The shadow gauge is set to 0 here because bgConsume keeps its default.
	/// </summary>
	public void SetSkillInfoNormal(MasterSkillModel skill) {
		SetCommonSKill(skill);
		SetSpConsume(skill.consume);
	}
	public void SetSkillInfoNormal(GameSkillModel skill) {
		SetCommonSKill(skill.masterSkill);
		SetSpConsume(skill.consume);
	}
	

	/// <summary>
	/// Returns without change if either argument is null.
	/// </summary>
	public void SetSpConsume(GameSkillModel gameSkill, GameBattleUnit unit, bool limit = false) {
		if (gameSkill == null || unit == null) {
			return;
		}
		SetSpConsume(unit.nowMp, gameSkill.ConsumeHold, limit);
	}

	/// <summary>
	/// Both values are divided by MasterDefineModel.GetSpMax() to give fill fractions: with a max
	/// of 100, 30 becomes 0.3.
	/// </summary>
	public void SetSpConsume(int gageConsume, int bgConsume = 0, bool limit = false) {
		// 影ゲージ
		float bg = 0;
		GameObject BgObj = SpBgObject;
		if (BgObj != null) {
			BgObj.gameObject.SetActive(true);
			bg = (float)bgConsume / MasterDefineModel.GetSpMax();
			GameView.UpdateSpriteSlider(BgObj, bg);
		}
		// ゲージ
		GameObject SpObj = SpObject;
		if (SpObj != null) {
			SpObj.gameObject.SetActive(true);
			float sp = (float)gageConsume / MasterDefineModel.GetSpMax();
			// With limit, the front gauge never passes the shadow gauge: 80 and 50 of 100 both
			// show 0.5. If the shadow object is absent, bg stays 0 and a limited front gauge shows
			// 0.
			if (limit && bg < sp) {
				sp = bg;
			}
			GameView.UpdateSpriteSlider(SpObj, sp);
		}
	}

}
