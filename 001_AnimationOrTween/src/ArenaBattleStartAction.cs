/*
 * Builds the arena battle start screen. Create instantiates the panel, attaches this component and
 * calls UpdateUI, which sets the background, puts the main panel in front, and fills the name and
 * rank labels, unit dolls and turn-order sprites from UserModel and BaseGameBattle. Play is a
 * separate call that starts the position, alpha and scale tweens found under the object at that
 * moment.
 */
using UnityEngine;

/// <summary>
/// アリーナバトルの開始画面アクション
/// </summary>

public class ArenaBattleStartAction : CommonUIAction{
  /// <summary>
  /// Labels wired in the inspector. Any left empty are found under MainPanel by path the first time
  /// the matching property is read, and then cached here.
  /// </summary>
  [SerializeField]
  UILabel _enemyName;
  [SerializeField]
  UILabel _enemyRank;
  [SerializeField]
  UILabel _playerName;
  [SerializeField]
  UILabel _playerRank;

  /// <summary>
  /// アリーナバトルの開始画面作成
  /// </summary>
  /// <returns>The create.</returns>
  /// <param name="parent">Parent.</param>
  /// <param name="depth">Depth.</param>
  public new static GameObject Create(GameObject parent, int depth){
    GameObject gameObject = GameView.CreateUIPanel<ArenaBattleStartAction>("Arena/ArenaBattleStart", parent, depth);
    ArenaBattleStartAction action = CustomGameObject.AddComponentSafe<ArenaBattleStartAction>(gameObject);
    action.UpdateUI ();
    return gameObject;
  }

  // ***************************************************
  // プロパティ
  // ***************************************************
  UILabel EnemyName{
    get{ 
      if (_enemyName == null) {
        _enemyName = CustomGameObject.FindChild (MainPanel, "EnemyInfo/Name").GetComponent<UILabel> ();
      }
      return _enemyName;
    }
  }

  UILabel EnemyRank{
    get{ 
      if (_enemyRank == null) {
        _enemyRank = CustomGameObject.FindChild (MainPanel, "EnemyInfo/Rank").GetComponent<UILabel> ();
      }
      return _enemyRank;
    }
  }

  UILabel PlayerName{
    get{ 
      if (_playerName == null) {
        _playerName = CustomGameObject.FindChild (MainPanel, "PlayerInfo/Name").GetComponent<UILabel> ();
      }
      return _playerName;
    }
  }

  UILabel PlayerRank{
    get{ 
      if (_playerRank == null) {
        _playerRank = CustomGameObject.FindChild (MainPanel, "PlayerInfo/Rank").GetComponent<UILabel> ();
      }
      return _playerRank;
    }
  }

  /// <summary>
  /// UI情報を更新する
  /// </summary>
  public void UpdateUI(){
    UpdateBg ();

    // 前面にする
    MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;

    // プレイヤー情報
    EnemyName.text = UserModel.myUser.displayName;
    EnemyRank.text = "プレイヤーランク："+ UserModel.myUser.level;

    // 相手情報
    PlayerName.text = BaseGameBattle.enemyDisplayName;
    PlayerRank.text = BaseGameBattle.enemyDisplayRank;

    // There are four slots per side, named 1 to 4. Slot i+1 under Enemy shows the i-th unit from
    // GetUnitByPlayers, and slot i+1 under Player shows the i-th from GetUnitByEnemies. With two
    // units in a list, slots 1 and 2 get dolls and slots 3 and 4 are deactivated.
    for (int i = 0; i < 4; i++) {
      GameObject WaitEnemyParent = CustomGameObject.FindChild (MainPanel, "Enemy/" + (i + 1));
      if (BaseGameBattle.GetUnitByPlayers ().Count > i) {
        BattleStartUnitDollAction.Create (WaitEnemyParent, BaseGameBattle.GetUnitByPlayers () [i], 0, 0);
      } else {
        WaitEnemyParent.SetActive (false);
      }

      GameObject WaitPlayerParent = CustomGameObject.FindChild (MainPanel, "Player/" + (i + 1));
      if (BaseGameBattle.GetUnitByEnemies ().Count > i) {
        BattleStartUnitDollAction.Create (WaitPlayerParent, BaseGameBattle.GetUnitByEnemies () [i], 0, 0);
      } else {
        WaitPlayerParent.SetActive (false);
      }
    }

    // 先攻後攻
    if(BaseGameBattle.isRankBattleLead){
      CustomGameObject.FindComponent<UISprite>(MainPanel, "First01").spriteName = "arena_battle_drawfirst";
      CustomGameObject.FindComponent<UISprite>(MainPanel, "First02").spriteName = "arena_battle_playfirst";
    }else{
      CustomGameObject.FindComponent<UISprite>(MainPanel, "First01").spriteName = "arena_battle_playfirst";
      CustomGameObject.FindComponent<UISprite>(MainPanel, "First02").spriteName = "arena_battle_drawfirst";
    }
  }

  /// <summary>
  /// 演出スタート
  /// </summary>
  public void Play(){
    // GetComponentsInChildren without an argument skips inactive objects, so tweens under slots
    // that UpdateUI deactivated are not started.
    TweenPosition[] tweenPositions = gameObject.GetComponentsInChildren<TweenPosition> ();
    TweenAlpha[] tweenAlphas = gameObject.GetComponentsInChildren<TweenAlpha> ();
    TweenScale[] tweenScales = gameObject.GetComponentsInChildren<TweenScale> ();

    foreach (var tweenPosition in tweenPositions) {
      tweenPosition.PlayForward ();
    }

    foreach (var tweenAlpha in tweenAlphas) {
      tweenAlpha.PlayForward ();
    }

    foreach (var tweenScale in tweenScales) {
      tweenScale.PlayForward ();
    }
  }

  void UpdateBg(){
    // BgSprite is inherited; the bg_30 atlas is created through GameCore and its main sprite is
    // shown.
    BgSprite.atlas = GameCore.instance.CreateAtlas("bg_30", false).GetComponent<UIAtlas>();
    BgSprite.spriteName = "main";
  }
}
