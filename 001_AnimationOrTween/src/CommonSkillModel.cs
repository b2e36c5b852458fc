/*
 * Extends the JSON record with skill data: it resolves the battle, equip and field effect ids to
 * master effect records and their status entries, then classifies the skill as battle, passive,
 * heal, attack, magic, breath or revive. UI getters turn that classification into sprite names,
 * effect names and colors, checking categories in a fixed priority order. Effect records, status
 * lists and per-effect, per-element bonus values are looked up once and kept in fields and
 * dictionaries. Nothing in this class clears them, so they keep the values from first access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonSkillModel : CommonModel
{
  private MasterEffectModel _battleEffect;
  private MasterEffectModel _equipEffect;
  private MasterEffectModel _fieldEffect;
  private List<MasterEffectStatusModel> _addBattleEffects;
  private List<MasterEffectStatusModel> _addEquipEffects;
  /// <summary>
  /// Two-level cache used by GetAddEffectValues, mapping effect id, then element, to the resolved
  /// value.
  /// </summary>
  private Dictionary<int, Dictionary<int, int>> addEffectValuesCache2 = new Dictionary<int, Dictionary<int, int>>();
  /// <summary>
  /// Per effect id, the matching entries of addEquipEffect, filled by GetAddEffect.
  /// </summary>
  private Dictionary<int, List<MasterEffectStatusModel>> _addEffects = new Dictionary<int, List<MasterEffectStatusModel>>();

  public virtual string detail
  {
    get
    {
      return this.jsonObject.GetString("detail");
    }
  }

  public virtual string displayName
  {
    get
    {
      return this.jsonObject.GetString("display_name");
    }
  }

  public virtual int value
  {
    get
    {
      return this.jsonObject.GetInt("value");
    }
  }

  public virtual int value2
  {
    get
    {
      return this.jsonObject.GetInt("value2");
    }
  }

  public virtual int element
  {
    get
    {
      return this.jsonObject.GetInt("element");
    }
  }

  public virtual int battleEffectId
  {
    get
    {
      return this.jsonObject.GetInt("battle_effect_id");
    }
  }

  public virtual int equipEffectId
  {
    get
    {
      return this.jsonObject.GetInt("equip_effect_id");
    }
  }

  public virtual int fieldEffectId
  {
    get
    {
      return this.jsonObject.GetInt("field_effect_id");
    }
  }

  /// <summary>
  /// Only battle effect modes 1 and 2 count here; mode 3 on the equip effect marks a passive
  /// instead.
  /// </summary>
  public virtual bool isBattle
  {
    get
    {
      if (this.battleEffect != null)
        return this.battleEffect.mode == 1 || this.battleEffect.mode == 2;
      return false;
    }
  }

  public virtual bool isPassive
  {
    get
    {
      if (this.equipEffect != null)
        return this.equipEffect.mode == 3;
      return false;
    }
  }

  /// <summary>
  /// The battle effect's mode takes precedence over the equip effect's; 0 means neither record was
  /// found.
  /// </summary>
  public virtual int mode
  {
    get
    {
      if (this.battleEffect != null)
        return this.battleEffect.mode;
      if (this.equipEffect != null)
        return this.equipEffect.mode;
      return 0;
    }
  }

  public virtual int battleType
  {
    get
    {
      if (this.battleEffect == null)
        return 0;
      return this.battleEffect.type;
    }
  }

  /// <summary>
  /// True when any battle status entry has type 6 and a positive value.
  /// </summary>
  public virtual bool isRevive
  {
    get
    {
      return this.addBattleEffect.FindAll((Predicate<MasterEffectStatusModel>) (x =>
      {
        if (x.type == 6)
          return x.value > 0;
        return false;
      })).Count > 0;
    }
  }

  public virtual bool isHeal
  {
    get
    {
      if (this.battleEffect != null)
        return this.battleEffect.isHeal();
      return false;
    }
  }

  public virtual bool isAttack
  {
    get
    {
      if (this.battleEffect != null)
        return this.battleEffect.isAttack();
      return false;
    }
  }

  public virtual bool isMagic
  {
    get
    {
      if (this.battleEffect != null)
        return this.battleEffect.isMagic();
      return false;
    }
  }

  public virtual bool isBreath
  {
    get
    {
      if (this.battleEffect != null)
        return this.battleEffect.isBreath();
      return false;
    }
  }

  /// <summary>
  /// True only when none of the five categories apply; because isRevive is included, this also
  /// reads addBattleEffect.
  /// </summary>
  public virtual bool isOther
  {
    get
    {
      if (!this.isHeal && !this.isRevive && (!this.isAttack && !this.isMagic))
        return !this.isBreath;
      return false;
    }
  }

  /// <summary>
  /// Pads the element to two digits, so element 3 gives "unit_zokusei_03".
  /// </summary>
  public virtual string zokuzeiSprite
  {
    get
    {
      return "unit_zokusei_" + this.element.ToString("D2");
    }
  }

  /// <summary>
  /// Heal is checked before attack, so a skill flagged as both gets the green frame. Non-battle
  /// skills share the yellow frame with battle skills that are neither heal nor attack.
  /// </summary>
  public virtual string frameSprite
  {
    get
    {
      if (this.isBattle)
      {
        if (this.isHeal)
          return "battle_skill_green_btn";
        if (this.isAttack)
          return "battle_skill_red_btn";
        return "battle_skill_yellow_btn";
      }
      return "battle_skill_yellow_btn";
    }
  }

  public virtual string frameSpriteSp
  {
    get
    {
      if (this.isBattle)
      {
        if (this.isHeal)
          return "battle_skill_green_sp_btn";
        if (this.isAttack)
          return "battle_skill_red_sp_btn";
        return "battle_skill_yellow_sp_btn";
      }
      return "battle_skill_yellow_sp_btn";
    }
  }

  public virtual string frameSpriteSp5
  {
    get
    {
      if (this.isBattle)
      {
        if (this.isHeal)
          return "battle_skill_green_sp5_btn";
        if (this.isAttack)
          return "battle_skill_red_sp5_btn";
        return "battle_skill_yellow_sp5_btn";
      }
      return "battle_skill_yellow_sp5_btn";
    }
  }

  /// <summary>
  /// Mode 1 picks the special icon, or the breath icon for breath skills; mode 2 picks magic; any
  /// other mode yields an empty name.
  /// </summary>
  public string modeSprite
  {
    get
    {
      string str = string.Empty;
      if (this.mode == 1)
      {
        str = "skill_icon_special";
        if (this.isBreath)
          str = "skill_icon_breath";
      }
      else if (this.mode == 2)
        str = "skill_icon_magic";
      return str;
    }
  }

  /// <summary>
  /// Returns the bonus value of an effect for an element, answering from the cache when both keys
  /// are present. On a miss it scans GetAddEffect(effect) and keeps the value of the last entry
  /// whose CheckTargetElement accepts the element, or 0 if none do. That result, including 0, is
  /// then cached. For example, two matching entries with values 10 and 20 leave 20.
  /// </summary>
  public int GetAddEffectValues(int effect, int element = 0)
  {
    Dictionary<int, int> dictionary;
    if (this.addEffectValuesCache2.TryGetValue(effect, out dictionary))
    {
      int num = 0;
      if (dictionary.TryGetValue(element, out num))
        return num;
    }
    int num1 = 0;
    foreach (MasterEffectStatusModel current in this.GetAddEffect(effect))
    {
      if (current.CheckTargetElement(element))
        num1 = current.value;
    }
    // dictionary is still null only when the effect had no cache entry at all. Otherwise the
    // existing inner dictionary receives the element, which is absent there because the lookup
    // above missed.
    if (dictionary == null)
    {
      dictionary = new Dictionary<int, int>();
      this.addEffectValuesCache2.Add(effect, dictionary);
    }
    dictionary.Add(element, num1);
    return num1;
  }

  /// <summary>
  /// Filters the equip-effect status entries by their effect field and caches the list per effect
  /// id, so later calls return the same list instance.
  /// </summary>
  public List<MasterEffectStatusModel> GetAddEffect(int effect)
  {
    List<MasterEffectStatusModel> masterEffectStatusModelList = (List<MasterEffectStatusModel>) null;
    if (this._addEffects.TryGetValue(effect, out masterEffectStatusModelList))
      return masterEffectStatusModelList;
    List<MasterEffectStatusModel> list = this.addEquipEffect.FindAll((Predicate<MasterEffectStatusModel>) (x => x.effect == effect));
    this._addEffects.Add(effect, list);
    return list;
  }

  /// <summary>
  /// Looked up lazily; a null result is not stored, so a missing id is searched again on every
  /// access.
  /// </summary>
  public MasterEffectModel battleEffect
  {
    get
    {
      if (this._battleEffect == null)
        this._battleEffect = MasterEffectModel.Find((Predicate<MasterEffectModel>) (x => x.id == this.battleEffectId));
      return this._battleEffect;
    }
  }

  public MasterEffectModel equipEffect
  {
    get
    {
      if (this._equipEffect == null)
        this._equipEffect = MasterEffectModel.Find((Predicate<MasterEffectModel>) (x => x.id == this.equipEffectId));
      return this._equipEffect;
    }
  }

  public MasterEffectModel fieldEffect
  {
    get
    {
      if (this._fieldEffect == null)
        this._fieldEffect = MasterEffectModel.Find((Predicate<MasterEffectModel>) (x => x.id == this.fieldEffectId));
      return this._fieldEffect;
    }
  }

  /// <summary>
  /// The list returned by MasterEffectStatusModel.GetEffects is kept and reused on later accesses.
  /// </summary>
  public List<MasterEffectStatusModel> addBattleEffect
  {
    get
    {
      if (this._addBattleEffects == null)
      {
        if (this.battleEffectId < 1)
          this._addBattleEffects = new List<MasterEffectStatusModel>();
        this._addBattleEffects = MasterEffectStatusModel.GetEffects(this.battleEffectId);
      }
      return this._addBattleEffects;
    }
  }

  public List<MasterEffectStatusModel> addEquipEffect
  {
    get
    {
      if (this._addEquipEffects == null)
        this._addEquipEffects = MasterEffectStatusModel.GetEffects(this.equipEffectId);
      return this._addEquipEffects;
    }
  }

  /// <summary>
  /// Categories are checked in priority order: heal or revive, magic, attack or breath, then battle
  /// target 2, 4 or 5, and anything else gets the fifth frame. A skill that is both magic and
  /// attack therefore gets the magic frame. FrameSkillButtonEffectName and SkillMpMaxEffectColor
  /// follow the same order, so a change to one should be matched in all three.
  /// </summary>
  public virtual string frameSkillSpriteName
  {
    get
    {
      if (this.isBattle)
      {
        if (this.isHeal || this.isRevive)
          return "battle_btn_skill_03";
        if (this.isMagic)
          return "battle_btn_skill_02";
        if (this.isAttack || this.isBreath)
          return "battle_btn_skill_01";
        if (this.battleEffect.target == 2 || this.battleEffect.target == 4 || this.battleEffect.target == 5)
          return "battle_btn_skill_04";
        return "battle_btn_skill_05";
      }
      return "battle_btn_skill_05";
    }
  }

  public string FrameSkillButtonEffectName
  {
    get
    {
      if (this.isBattle)
      {
        if (this.isHeal || this.isRevive)
          return "LightGreen";
        if (this.isMagic)
          return "LightRed";
        if (this.isAttack || this.isBreath)
          return "LightRed";
        if (this.battleEffect.target == 2 || this.battleEffect.target == 4 || this.battleEffect.target == 5)
          return "LightYellow";
        return "LightBlue";
      }
      return "LightBlue";
    }
  }

  /// <summary>
  /// Parses HTML hex strings on every access; magic and attack share one color, matching their
  /// shared LightRed effect name.
  /// </summary>
  public Color SkillMpMaxEffectColor
  {
    get
    {
      if (this.isBattle)
      {
        if (this.isHeal || this.isRevive)
        {
          Color green;
          ColorUtility.TryParseHtmlString("#6AEE60FF", out green);
          return green;
        }
        if (this.isMagic)
        {
          Color red;
          ColorUtility.TryParseHtmlString("#EE6060FF", out red);
          return red;
        }
        if (this.isAttack || this.isBreath)
        {
          Color red;
          ColorUtility.TryParseHtmlString("#EE6060FF", out red);
          return red;
        }
        if (this.battleEffect.target == 2 || this.battleEffect.target == 4 || this.battleEffect.target == 5)
        {
          Color yellow;
          ColorUtility.TryParseHtmlString("#EEE460FF", out yellow);
          return yellow;
        }
        Color color;
        ColorUtility.TryParseHtmlString("#607EEEFF", out color);
        return color;
      }
      Color blue;
      ColorUtility.TryParseHtmlString("#607EEEFF", out blue);
      return blue;
    }
  }

  public Color SkillCutinEffectColor
  {
    get
    {
      // Elements outside 2 to 6 fall back to white.
      switch (this.element)
      {
        case 2:
          return Color.red;
        case 3:
          return Color.blue;
        case 4:
          return Color.green;
        case 5:
          return Color.yellow;
        case 6:
          return Color.magenta;
        default:
          return Color.white;
      }
    }
  }

  public virtual bool isEnableSkillExtend
  {
    get
    {
      return !this.isPassive;
    }
  }

  /// <summary>
  /// Goes through the virtual isEnableSkillExtend, so a subclass overriding only that property
  /// changes both.
  /// </summary>
  public virtual bool isEnableMaterialSkillExtend
  {
    get
    {
      return this.isEnableSkillExtend;
    }
  }

  /// <summary>
  /// Uses the display name with commas turned into line breaks, so "Fire,Blade" shows on two lines.
  /// When the display name is null or empty, the plain name is used unchanged.
  /// </summary>
  public string ButtonName
  {
    get
    {
      string str = this.displayName;
      if (CustomString.IsNullOrEmpty(str))
        str = this.name;
      else
        str = str.Replace(",", "\n");
      return str;
    }
  }
}
