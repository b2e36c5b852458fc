/*
 * A mission list entry that can be filled from either of two data models. With a MasterOrderModel,
 * Generate stores the order and a display index, and UpdateUI() draws name, reward, clear state
 * and places the entry vertically by that index. With a MasterMissionModel, Generate or Load
 * stores the mission, and UpdateUI(mission) draws reward, rank, element, deadline, progress and
 * claim state, then binds OnPush. OnPush starts a reward claim on the home controller only for a
 * cleared, unclaimed mission. Each widget accessor uses its serialized reference when set and
 * otherwise finds the child by name once and keeps it.
 */
using UnityEngine;

// ミッションボタン
public class OrderButtonAction : CommonObjectAction {

  /// <summary>ミッションデータマスタ</summary>
  MasterOrderModel masterOrder;

  /// <summary>ミッションデータマスタ</summary>
  MasterMissionModel masterMission;

  /// <summary>
  /// Setting must run before UpdateUI, which reads both masterOrder and index; the order path
  /// returns the GameObject, the mission path returns the component.
  /// </summary>
  public static GameObject Generate(GameObject parent, MasterOrderModel masterOrder, int index) {
    // 生成
    GameObject gameObject = GameView.CreateParts("Order/ButtonOrder", parent);
    var action = CustomGameObject.AddComponentSafe<OrderButtonAction>(gameObject);
    action.Setting(masterOrder, index);
    action.UpdateUI();
    return gameObject;
  }

  public static OrderButtonAction Generate(GameObject parent, MasterMissionModel masterMission, int index) {
    // 生成
    GameObject gameObject = GameView.CreateParts("Order/ButtonOrder", parent);
    var action = CustomGameObject.AddComponentSafe<OrderButtonAction>(gameObject);
    action.Setting(masterMission, index);
    action.UpdateUI(masterMission);
    return action;
  }


  /// <summary>
  /// Reports an end position 140 units less than the base class value.
  /// </summary>
  public override int endPos {
    get{ return base.endPos - 140; }
  }


  /// <summary>
  /// データ設定
  /// </summary>
  /// <param name="masterOrder">ミッションデータマスタ</param>
  /// <param name="index">表示順</param>
  public void Setting(MasterOrderModel masterOrder, int index) {
    this.masterOrder = masterOrder;
    // index decides the vertical placement computed at the end of UpdateUI().
    this.index = index;
  }

  /// <summary>
  /// Stays -1 until a Setting call; Load passes the current value back in, so an entry keeps its
  /// slot when its mission is replaced.
  /// </summary>
  int index = -1;

  public void Load(MasterMissionModel masterMission) {
    // Swaps in a new mission and redraws without moving the entry.
    Setting(masterMission, index);
    UpdateUI(masterMission);
  }

  /// <summary>ミッション名</summary>
  [SerializeField]
  UILabel nameLabel;
  private UILabel OrderName {
    get {
      // The name lookup runs only while the field is empty; the found label is stored, so later
      // reads skip the search.
      if (nameLabel == null) {
        nameLabel = CustomGameObject.FindComponent<UILabel>(gameObject, "Name");
      }
      return nameLabel;
    }
  }

  /// <summary>報酬名</summary>
  [SerializeField]
  UILabel rewardLabel;
  private UILabel RewardLabel {
    get {
      if (rewardLabel == null) {
        rewardLabel = CustomGameObject.FindComponent<UILabel>(gameObject, "RewardLabel");
      }
      return rewardLabel;
    }
  }

  /// <summary>報酬アイコン</summary>
  [SerializeField]
  UISprite rewardSprite;
  UISprite RewardIcon {
    get {
      if (rewardSprite == null) {
        rewardSprite = CustomGameObject.FindComponent<UISprite>(gameObject, "RewardIcon");
      }
      return rewardSprite;
    }
  }

  /// <summary>報酬個数</summary>
  [SerializeField]
  UILabel numberLabel;
  UILabel NumberLabel {
    get {
      if (numberLabel == null) {
        numberLabel = CustomGameObject.FindComponent<UILabel>(gameObject, "Number");
      }
      return numberLabel;
    }
  }

  /// <summary>説明文</summary>
  [SerializeField]
  UILabel infoLabel;
  UILabel InfoLabel {
    get {
      if (infoLabel == null) {
        infoLabel = CustomGameObject.FindComponent<UILabel>(gameObject, "InfoLabel");
      }
      return infoLabel;
    }
  }

  /// <summary>説明文画像</summary>
  [SerializeField]
  UISprite infoSprite;
  UISprite InfoSprite {
    get {
      if (infoSprite == null) {
        infoSprite = CustomGameObject.FindComponent<UISprite>(gameObject, "InfoSprite");
      }
      return infoSprite;
    }
  }

  /// <summary>達成済み</summary>
  [SerializeField]
  GameObject clearObj;
  private GameObject Clear {
    get {
      if (clearObj == null) {
        clearObj = CustomGameObject.FindChild(gameObject, "Clear");
      }
      return clearObj;
    }
  }

  private GameObject Button{
    get{return gameObject;}
  }

  // 表示物更新
  public void UpdateUI() {
    // depth
    gameObject.GetComponent<UIWidget>().depth = 0;

    // ミッション名
    OrderName.text = masterOrder.title;

    // 報酬
    GameRewardModel gameReward = new GameRewardModel(masterOrder.rewardType, masterOrder.rewardId, masterOrder.rewardValue, 0, 0, 0);
    // The reward model is built from the order's type, id and value with the other three arguments
    // zero; its display name, icon sprite and icon size drive the reward widgets.
    RewardLabel.text = gameReward.displayName;  // 2016 03 16
    gameReward.ChangeIconSprite(RewardIcon);
    RewardIcon.width = gameReward.spriteIconWidth; // 2016 04 04
    RewardIcon.height = gameReward.spriteIconHeight; // 2016 04 04

    // 報酬個数
    NumberLabel.text = string.Empty;
    // The count label is always blank here and is shown only when the order's number is above
    // zero.
    NumberLabel.gameObject.SetActive(masterOrder.number > 0);
    // 説明文
    if (masterOrder.isClear) {
      GameView.UpdateAllSprite(InfoSprite.gameObject, "event_label_red");
      InfoLabel.text = "達成済み";
      Clear.SetActive(true);
    } else {
      GameView.UpdateAllSprite(InfoSprite.gameObject, "event_label_yellow");
      // 2016 01 15 多すぎるので条件指定にする
      if (masterOrder.conditionType >= 21 && masterOrder.conditionType <= 28) {
        // Condition types 21 to 28 show the remaining amount: conditionValue 10 and userOrderValue
        // 3 give "残り：7"; every other type shows 未達成.
        InfoLabel.text = "残り：" + (masterOrder.conditionValue - masterOrder.userOrderValue) + "";
      } else {
        InfoLabel.text = "未達成";
      }
      Clear.SetActive(false);
    }

    // 場所合わせ
    var y = startPos - index * (height + 20) - 80;
    // Entries step down by height plus a 20-unit gap, offset 80 below startPos. Example: startPos
    // 0, height 100, index 2 gives 0 - 240 - 80 = -320.
    CustomGameObject.SetPositionY(gameObject, y);
  }

  // ボタン押した時の動作
  public void Action() {
  }


  // 2016 04 09 ここから

  public void Setting(MasterMissionModel masterMission, int index) {
    // Shares the index field with the order overload, so either path sets the same slot.
    this.masterMission = masterMission;
    this.index = index;
  }





  /// <summary>ランク表示</summary>
  [SerializeField]
  UISprite rankSprite;
  UISprite RankSprite {
    get {
      if (rankSprite == null) {
        rankSprite = CustomGameObject.FindComponent<UISprite>(gameObject, "Rank");
      }
      return rankSprite;
    }
  }

  [SerializeField]
  UISprite elementSprite;
  UISprite ElementSprite {
    get {
      if (elementSprite == null) {
        elementSprite = CustomGameObject.FindComponent<UISprite>(gameObject, "Element");
      }
      return elementSprite;
    }
  }

  /// <summary>期限リミット表示</summary>
  [SerializeField]
  UILabel _timeLabel;
  UILabel timeLabel {
    get {
      if (_timeLabel == null) {
        _timeLabel = CustomGameObject.FindComponent<UILabel>(gameObject, "Deadline");
      }
      return _timeLabel;

    }
  }



  /// <summary>説明文画像バー</summary>
  [SerializeField]
  UISprite _barSprite;
  UISprite BarSprite {
    get {
      if (_barSprite == null) {
        _barSprite = CustomGameObject.FindComponent<UISprite>(gameObject, "Percent/Bar");
      }
      return _barSprite;
    }
  }

  /// <summary>説明文画像バー数値</summary>
  [SerializeField]
  UILabel _barNumLabel;
  UILabel BarNumLabel {
    get {
      if (_barNumLabel == null) {
        _barNumLabel = CustomGameObject.FindComponent<UILabel>(gameObject, "Percent/Num");
      }
      return _barNumLabel;
    }
  }

  /// <summary>受け取り済み 表示物</summary>
  [SerializeField]
  GameObject recieveCompleteObj;
  GameObject RecieveComplete {
    get {
      if (recieveCompleteObj == null) {
        recieveCompleteObj = CustomGameObject.FindChild(gameObject, "RecieveComplete");
      }
      return recieveCompleteObj;
    }
  }

  /// <summary>ユニット表示用</summary>
  [SerializeField]
  UISprite unitSprite;
  UISprite UnitSprite{
    get {
      if (unitSprite == null) {
        unitSprite = CustomGameObject.FindComponent<UISprite>(gameObject, "Unit");
      }
      return unitSprite;
    }
  }



  public void UpdateUI(MasterMissionModel mission) {
    // Unlike UpdateUI(), this path sets neither depth nor position.
    OrderName.text = mission.name;

    var reward = mission.rewardInfo;

    RewardLabel.text = reward.displayName;
    // Both icons are reset first so the widgets match this reward; unit rewards switch to
    // UnitSprite at its native pixel size and hide the regular icon.
    RewardIcon.gameObject.SetActive(true);
    UnitSprite.gameObject.SetActive(false);
    // ユニット処理か別処理
    if(reward.IsUnitReward) {
 
      reward.ChangeIconSprite2(UnitSprite);
      UnitSprite.MakePixelPerfect();
      UnitSprite.gameObject.SetActive(true);
      RewardIcon.gameObject.SetActive(false);

    } else {
      reward.ChangeIconSprite2(RewardIcon);
    }


    NumberLabel.text = string.Empty;
    RankSprite.spriteName = reward.rareSpriteName;
    timeLabel.text = mission.GetTimeLeftText();
    // The deadline label is hidden whenever the text is null or empty.
    if (string.IsNullOrEmpty(timeLabel.text)) {
      timeLabel.gameObject.SetActive(false);
    } else {
      timeLabel.gameObject.SetActive(true);
    }
    ElementSprite.spriteName = reward.ElementName;
    // 進捗数値
    GameView.UpdateSpriteSlider(BarSprite, mission.achivementRate);

    BarNumLabel.text = mission.achivementText;
    // 受け取った時の上書き
    RecieveComplete.SetActive(false);

    // receiveLabel has no lookup fallback, so it must be assigned on the prefab before this runs.
    receiveLabel.text = "受け取る";
    // Three display states: not cleared hides the clear mark; cleared shows it with 受け取る; cleared
    // and received also shows the complete overlay and 受け取り済.
    if (mission.isClear) {
      Clear.SetActive(true);
      if (mission.isRecieve) {
        // ここ受け取り済みにする処理
        RecieveComplete.SetActive(true);
        receiveLabel.text = "受け取り済";
      }
    } else {
      Clear.SetActive(false);
    }

    // どんな状態でもタッチ処理を記述可能にする
    GameView.UpdateButtonAction(Button, OnPush);
  }

  /// <summary>受け取るボタン名</summary>
  [SerializeField]
  UILabel receiveLabel;




  /// <summary>
  /// Returns early for entries built through the order path, where masterMission is null, and when
  /// no user record exists. It checks the user record's clear and received flags, not the mission
  /// fields used for drawing.
  /// </summary>
  public void OnPush() {

    // 例外処理はじめ
    if (masterMission == null) {
      return;
    }
    var userMission = masterMission.userMissionToId;

    if (userMission == null) {
      return;
    }
    // マスターデータがあるけど、ミッションクリアには達していない場合は、とばす
    if (!userMission.clear || userMission.isReceive ) {
      return;
    }

      // The claim coroutine runs on GameCore's instance, so it is not stopped if this button is
      // destroyed during the claim.
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MissionRecieveReward(userMission));

  }






}
