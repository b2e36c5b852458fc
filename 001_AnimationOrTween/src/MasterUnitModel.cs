/*
 * Holds master unit records parsed from a JSON list into a static list and exposes each record's
 * fields. Element, type, rarity, sex and image offsets are read through the linked job record,
 * which is looked up lazily and cached per instance, as are the skills. Set replaces the whole
 * list and drops the cached book list, so it must run before Find, FindAll or GetBookList give
 * meaningful results. The sprite helpers combine the job's atlas and key with the element to
 * configure a UI sprite.
 */
using System;
using System.Collections.Generic;


public class MasterUnitModel : CommonModel {
  private MasterJobModel _masterJob;
  private MasterSkillModel _leaderSkill;
  private MasterSkillModel _passiveSkill;
  /// <summary>
  /// Per-instance lookup caches, filled on first access; once non-null they are not refreshed, even
  /// if the job or skill master lists are reloaded later.
  /// </summary>
  private MasterSkillModel _inhermitSkill;

  // レア度 (MasterDefineModel: USER_UNIT_LEVEL_MAX_RARE_1..6)
  public enum RareType {
    B = 1,
    A = 2,
    S = 3,
    SS = 4,
    SSS = 5,
    GOLD = 6,
  }

  public MasterUnitModel(object jsonString) {
    jsonObject = new JsonObject(jsonString);
  }

  private static List<MasterUnitModel> list = new List<MasterUnitModel>();

  public static MasterUnitModel Find(Predicate<MasterUnitModel> match) {
    return list.Find(match);
  }

  public static List<MasterUnitModel> FindAll(Predicate<MasterUnitModel> match) {
    return list.FindAll(match);
  }
  /// <summary>
  /// Cached until the next Set.
  /// </summary>
  private static List<MasterUnitModel> books_ = null;

  /// <summary>
  /// bookflgを持ってるものだけ返す。
  /// </summary>
  public static List<MasterUnitModel> GetBookList() {
    if (books_ != null) return books_;

    // Keeps only records with bookId above 0 and sorts them ascending, so book ids 12, 3, 7 come
    // back as 3, 7, 12; the returned list is the cached object itself, so a caller that modifies
    // it changes later results.
    List<MasterUnitModel> list = MasterUnitModel.list.FindAll(x=>x.bookId > 0);
    list.Sort((x, y) => x.bookId - y.bookId);
    books_ = list;
    return list;
  }

  public static void Set(object jsonString) {
    list = new List<MasterUnitModel>();
    // Dropping the cache makes the next GetBookList rebuild from the new list.
    books_ = null;
    JsonObject jsonObject = new JsonObject(jsonString);
    if (jsonObject == null) return;
    List<object> array = jsonObject.GetList();
    for (int i = 0; i < array.Count; i++) {
      list.Add(new MasterUnitModel(array[i]));
    }
  }

  public int element {
    get {
      return masterJob.element;
    }
  }
  
  public int type {
    get {
      return masterJob.type;
    }
  }
  
  public int rare {
    get {
      return masterJob.rare;
    }
  }
  
  public int sex {
    get {
      return masterJob.sex;
    }
  }
  
  public int bonusExp {
    get {
      return jsonObject.GetInt("bonus_exp");
    }
  }

  public int bookId {
    get {
      return jsonObject.GetInt("book_id");
    }
  }

  public int leaderSkillId {
    get {
      return jsonObject.GetInt("leader_master_skill_id");
    }
  }
  
  public int passiveSkillId {
    get {
      return jsonObject.GetInt("passive_master_skill_id");
    }
  }

  public int attackAnimationId {
    get {
      return jsonObject.GetInt("master_animation_id");
    }
  }

  public float unitDifferencePosX {
    get {
      return masterJob.masterJobImage.frameX;
    }
  }
  
  public float unitDifferencePosY {
    get {
      return masterJob.masterJobImage.frameY;
    }
  }
  
  public float unitDifferenceScale {
    get {
      // Scales the stored frame scale by 0.01, so a value of 150 becomes 1.5.
      return masterJob.masterJobImage.frameScale * 0.01f;
    }
  }
  
  
  public override MasterJobModel masterJob {
    get {
      if (_masterJob == null) {
        // Only a non-null result stays cached; a failed lookup is retried on the next access.
        // leaderSkill and passiveSkill behave the same way.
        _masterJob = MasterJobModel.Find(x => x.id == masterJobId);
      }
      return _masterJob;
    }
  }
  
  
  public MasterSkillModel leaderSkill {
    get {
      if (_leaderSkill == null) {
        _leaderSkill = MasterSkillModel.Find(x => x.id == leaderSkillId);
      }
      return _leaderSkill;
    }
  }

  
  public MasterSkillModel passiveSkill {
    get {
      if (_passiveSkill == null) {
        _passiveSkill = MasterSkillModel.Find(x => x.id == passiveSkillId);
      }
      return _passiveSkill;
    }
  }
  
  public MasterSkillModel inhermitSkill {
    get {
      if (_inhermitSkill == null) {
        // Taken from the job record, not from an id on this unit's own JSON.
        _inhermitSkill = masterJob.InhermitSkill;
      }
      return _inhermitSkill;
    }
  }


  /// <summary>
  /// Rarity 6 down to 1 maps to rank_ss down to rank_d; for example rare 4 gives "rank_a", and any
  /// other value gives an empty string.
  /// </summary>
  public string rankSpriteName(){
    if( rare == 6 ){
      return "rank_ss";
    }
    else if( rare == 5 ){
      return "rank_s";
    }
    else if( rare == 4 ){
      return "rank_a";
    }
    else if( rare == 3 ){
      return "rank_b";
    }
    else if( rare == 2 ){
      return "rank_c";
    }
    else if( rare == 1 ){
      return "rank_d";
    }
    else{
      return string.Empty;
    }
  }

  
  public string elementName() {
    // Elements 2 to 6 get their own names; any other value, including 1, keeps the default.
    string name = "無";
    switch (element) {
      case 2: name = "火"; break;
      case 3: name = "水"; break;
      case 4: name = "木"; break;
      case 5: name = "光"; break;
      case 6: name = "闇"; break;
    }
    return name;
  }

  public string elementSpriteName() {
    // The element is zero-padded to two digits, so element 3 gives "unit_zokusei_03";
    // elementDollSpriteName pads the same way.
    return "unit_zokusei_" + element.ToString("D2");
  }

  public string elementDollSpriteName() {
    return "unit_list_bg_" + element.ToString("D2");
  }

  
  public int bookFlg {
    get {
      // Returns 0 when the user has no book record for this unit, otherwise that record's flag.
      var bookflg = UserUnitBookModel.Find(x => x.masterUnitId == id);
      if (bookflg == null) return 0;
      return bookflg.getFlg;
    }
  }
  
  //========================== UNIT =====================================================
  
  public UIAtlas unitAtlas {
    get {
      // With no job record the atlas is null, and unitSpriteName below returns an empty string.
      if (masterJob == null) {
        return null;
      }
      return masterJob.GetAtlasForFull(element).GetComponent<UIAtlas>();
    }
  }
  
  public string unitSpriteName {
    get {
      if (masterJob == null) {
        return string.Empty;
      }
      return masterJob.GetUnitFullKey(element);
    }
  }

  public virtual int normalLvMax {
    get {
      return MasterDefineModel.GetUserUnitLevelMaxRare(rare);
    }
  }

  public virtual int extendLvMax {
    get {
      // Does not depend on rarity: an add level of 5 per power-up and a maximum of 10 power-ups
      // give 50.
      return MasterDefineModel.GetPowerUpCountAddLevel() * MasterDefineModel.GetPowerUpCountMax();
    }
  }

  /// <summary>
  /// A null sprite is ignored. The atlas is assigned before the sprite name so the name resolves in
  /// the new atlas, and snap resizes the sprite to its pixel size.
  /// </summary>
  public void ChangeSprite(UISprite sprite, bool snap = true) {
    if (sprite == null) {
      return;
    }
    sprite.atlas = unitAtlas;
    sprite.spriteName = unitSpriteName;
    if (snap) sprite.MakePixelPerfect();
  }
}
