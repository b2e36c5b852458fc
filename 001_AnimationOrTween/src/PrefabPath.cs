/// <summary>
/// アセットバンドルのパスを定義
/// </summary>
public static class PrefabPath
{
	/// <summary>
	/// ConstGenerator_PrefabPathにより、定数値が自動生成されます。
	/// 数が多くややこしいため、各自で対応が必要になったら使えばよしなす。
	/// </summary>
	public const string EffTap_kira_once = "Eff/Tap_kira_once";
	/// <summary>
	/// Each value is a slash-separated path with no file extension. Each name joins that path's
	/// segments with the slashes dropped, so "Eff/Atlas/Gacha" gives EffAtlasGacha.
	/// </summary>
	public const string EffAtlasGacha = "Eff/Atlas/Gacha";
	/// <summary>
	/// These are C# const strings, so the compiler copies each value into every assembly that reads
	/// it. A changed path only reaches another assembly once that assembly is rebuilt.
	/// </summary>
	public const string EffBattleEffBgReaf = "Eff/Battle/EffBgReaf";
	public const string EffBattleLight = "Eff/Battle/Light";
	public const string EffBattleSpFlash = "Eff/Battle/SpFlash";
	public const string EffBattleSpStar = "Eff/Battle/SpStar";
	/// <summary>
	/// Names keep each folder's letter case, so the lower-case "battleend" and "win" give
	/// Effbattleendwin rather than a capitalised form.
	/// </summary>
	public const string Effbattleendwin = "Eff/battleend/win";
	/// <summary>
	/// Joining the segments runs digits together. Folder rare1 and file 01_particle give
	/// rare101_particle, so the first digit after "rare" is the folder's number and the next two
	/// begin the file name.
	/// </summary>
	public const string EffGacharare101_particle = "Eff/Gacha/rare1/01_particle";
	public const string EffGacharare102_kira01 = "Eff/Gacha/rare1/02_kira01";
	public const string EffGacharare102_kira02 = "Eff/Gacha/rare1/02_kira02";
	public const string EffGacharare103_light01 = "Eff/Gacha/rare1/03_light01";
	public const string EffGacharare103_light02 = "Eff/Gacha/rare1/03_light02";
	public const string EffGacharare103_snow = "Eff/Gacha/rare1/03_snow";
	public const string EffGacharare201_particle = "Eff/Gacha/rare2/01_particle";
	public const string EffGacharare202_kira01 = "Eff/Gacha/rare2/02_kira01";
	public const string EffGacharare202_kira02 = "Eff/Gacha/rare2/02_kira02";
	public const string EffGacharare203_light01 = "Eff/Gacha/rare2/03_light01";
	public const string EffGacharare203_light02 = "Eff/Gacha/rare2/03_light02";
	public const string EffGacharare203_snow = "Eff/Gacha/rare2/03_snow";
	public const string EffGacharare301_particle = "Eff/Gacha/rare3/01_particle";
	public const string EffGacharare302_kira01 = "Eff/Gacha/rare3/02_kira01";
	public const string EffGacharare302_kira02 = "Eff/Gacha/rare3/02_kira02";
	public const string EffGacharare303_light01 = "Eff/Gacha/rare3/03_light01";
	public const string EffGacharare303_light02 = "Eff/Gacha/rare3/03_light02";
	public const string EffGacharare303_snow = "Eff/Gacha/rare3/03_snow";
	public const string EffGacharare401_particle = "Eff/Gacha/rare4/01_particle";
	public const string EffGacharare402_kira01 = "Eff/Gacha/rare4/02_kira01";
	public const string EffGacharare402_kira02 = "Eff/Gacha/rare4/02_kira02";
	public const string EffGacharare403_light01 = "Eff/Gacha/rare4/03_light01";
	public const string EffGacharare403_light02 = "Eff/Gacha/rare4/03_light02";
	public const string EffGacharare403_snow = "Eff/Gacha/rare4/03_snow";
	/// <summary>
	/// Each of rare1 to rare5 holds the same six files: 01_particle, 02_kira01, 02_kira02,
	/// 03_light01, 03_light02 and 03_snow. One set differs from another only in the folder digit;
	/// for example, the snow file in rare5 is "Eff/Gacha/rare5/03_snow".
	/// </summary>
	public const string EffGacharare501_particle = "Eff/Gacha/rare5/01_particle";
	public const string EffGacharare502_kira01 = "Eff/Gacha/rare5/02_kira01";
	public const string EffGacharare502_kira02 = "Eff/Gacha/rare5/02_kira02";
	public const string EffGacharare503_light01 = "Eff/Gacha/rare5/03_light01";
	public const string EffGacharare503_light02 = "Eff/Gacha/rare5/03_light02";
	public const string EffGacharare503_snow = "Eff/Gacha/rare5/03_snow";
	/// <summary>
	/// The Unit effects use the same numbered-prefix file names as the gacha ones, but each folder
	/// has its own set: Crystal has two files, kyoka four and shinka five.
	/// </summary>
	public const string EffUnitCrystal01_bg = "Eff/Unit/Crystal/01_bg";
	public const string EffUnitCrystal02_kira = "Eff/Unit/Crystal/02_kira";
	public const string EffUnitkyoka01_bg01 = "Eff/Unit/kyoka/01_bg01";
	public const string EffUnitkyoka01_bg02 = "Eff/Unit/kyoka/01_bg02";
	public const string EffUnitkyoka02_kira = "Eff/Unit/kyoka/02_kira";
	public const string EffUnitkyoka03_snow = "Eff/Unit/kyoka/03_snow";
	public const string EffUnitshinka01_bg = "Eff/Unit/shinka/01_bg";
	public const string EffUnitshinka02_kira = "Eff/Unit/shinka/02_kira";
	public const string EffUnitshinka03_light01 = "Eff/Unit/shinka/03_light01";
	public const string EffUnitshinka03_light02 = "Eff/Unit/shinka/03_light02";
	public const string EffUnitshinka03_snow = "Eff/Unit/shinka/03_snow";
	/// <summary>
	/// The only constant under the Other folder.
	/// </summary>
	public const string OtherAtlasBaseAtlas = "Other/AtlasBase/Atlas";
	public const string PartsAnimAnime = "Parts/Anim/Anime";
	public const string PartsArenaButtonRival = "Parts/Arena/ButtonRival";
	/// <summary>
	/// This path differs from PartsArenaButtonRival only by the trailing underscore in the file
	/// name. The name keeps that underscore, so the two constants hold different paths.
	/// </summary>
	public const string PartsArenaButtonRival_ = "Parts/Arena/ButtonRival_";
	public const string PartsArenaButtonTradeItem = "Parts/Arena/ButtonTradeItem";
	public const string PartsArenaButtonTradeUnit = "Parts/Arena/ButtonTradeUnit";
	/// <summary>
	/// The Battle parts follow the same rule as the rest: "Parts/Battle/SkillBaloonLeft" gives
	/// PartsBattleSkillBaloonLeft, keeping the spelling Baloon from the file name.
	/// </summary>
	public const string PartsBattleBattleTurnUnit = "Parts/Battle/BattleTurnUnit";
	public const string PartsBattleEnemy = "Parts/Battle/Enemy";
	public const string PartsBattleGoldDrop = "Parts/Battle/GoldDrop";
	public const string PartsBattleItemDrop = "Parts/Battle/ItemDrop";
	public const string PartsBattleSkillBaloonCenter = "Parts/Battle/SkillBaloonCenter";
	public const string PartsBattleSkillBaloonLeft = "Parts/Battle/SkillBaloonLeft";
	public const string PartsBattleSkillBaloonRight = "Parts/Battle/SkillBaloonRight";
	public const string PartsBattleSkillPanel = "Parts/Battle/SkillPanel";
	public const string PartsBattleSkillSelect = "Parts/Battle/SkillSelect";
	public const string PartsBattleUnitDrop = "Parts/Battle/UnitDrop";
	public const string PartsButtonBannerPointer = "Parts/Button/BannerPointer";
	public const string PartsButtonHomeBanner = "Parts/Button/HomeBanner";
	public const string PartsButtonMenuButton = "Parts/Button/MenuButton";
	public const string PartsCoinButton = "Parts/Coin/Button";
	public const string PartsCommonBg = "Parts/Common/Bg";
	public const string PartsCommonFooterAnchor = "Parts/Common/FooterAnchor";
	public const string PartsCommonHeaderAnchor = "Parts/Common/HeaderAnchor";
	/// <summary>
	/// A space in a file name is dropped from the name but kept in the value. "Input 1" becomes
	/// PartsCommonInput1, and "Input" stays PartsCommonInput.
	/// </summary>
	public const string PartsCommonInput1 = "Parts/Common/Input 1";
	public const string PartsCommonInput = "Parts/Common/Input";
	public const string PartsCommonLabel = "Parts/Common/Label";
	public const string PartsCoopButton1 = "Parts/Coop/Button1";
	public const string PartsCoopButton2 = "Parts/Coop/Button2";
	public const string PartsCoopLog = "Parts/Coop/Log";
	/// <summary>
	/// Log, Log1, Log2 and Log3 are four separate paths in the Coop folder, each with its own
	/// constant.
	/// </summary>
	public const string PartsCoopLog1 = "Parts/Coop/Log1";
	public const string PartsCoopLog2 = "Parts/Coop/Log2";
	public const string PartsCoopLog3 = "Parts/Coop/Log3";
	public const string PartsCrystalButtonEquip = "Parts/Crystal/ButtonEquip";
	public const string PartsDungeonBoss = "Parts/Dungeon/Boss";
	public const string PartsDungeonBox = "Parts/Dungeon/Box";
	public const string PartsDungeonRootBossLeft = "Parts/Dungeon/RootBossLeft";
	public const string PartsDungeonRootBossRight = "Parts/Dungeon/RootBossRight";
	public const string PartsDungeonRootFirst = "Parts/Dungeon/RootFirst";
	public const string PartsDungeonRootLeft = "Parts/Dungeon/RootLeft";
	public const string PartsDungeonRootRight = "Parts/Dungeon/RootRight";
	public const string PartsEffectDamage = "Parts/Effect/Damage";
	/// <summary>
	/// As with the Arena rival button, a trailing underscore in the file name gives a second
	/// constant, next to PartsEffectDamage.
	/// </summary>
	public const string PartsEffectDamage_ = "Parts/Effect/Damage_";
	public const string PartsEffectEffect = "Parts/Effect/Effect";
	public const string PartsEffectLevelUp = "Parts/Effect/LevelUp";
	/// <summary>
	/// Three effects come in pairs whose second file adds "Non": LevelUp and LevelUpNon, RankUp and
	/// RankUpNon, SkillLearn and SkillLearnNon.
	/// </summary>
	public const string PartsEffectLevelUpNon = "Parts/Effect/LevelUpNon";
	public const string PartsEffectRankUp = "Parts/Effect/RankUp";
	public const string PartsEffectRankUpNon = "Parts/Effect/RankUpNon";
	public const string PartsEffectScoreAdd = "Parts/Effect/ScoreAdd";
	public const string PartsEffectScoreAddType2 = "Parts/Effect/ScoreAddType2";
	public const string PartsEffectSkillLearn = "Parts/Effect/SkillLearn";
	public const string PartsEffectSkillLearnNon = "Parts/Effect/SkillLearnNon";
	public const string PartsEffectStEffect = "Parts/Effect/StEffect";
	/// <summary>
	/// The gacha buttons are numbered 1 to 4 and the gacha forms 1 to 3. The digit in each name is
	/// the digit in the file name.
	/// </summary>
	public const string PartsGachaButtonGacha1 = "Parts/Gacha/ButtonGacha1";
	public const string PartsGachaButtonGacha2 = "Parts/Gacha/ButtonGacha2";
	public const string PartsGachaButtonGacha3 = "Parts/Gacha/ButtonGacha3";
	public const string PartsGachaButtonGacha4 = "Parts/Gacha/ButtonGacha4";
	public const string PartsGachaGachaForm1 = "Parts/Gacha/GachaForm1";
	public const string PartsGachaGachaForm2 = "Parts/Gacha/GachaForm2";
	public const string PartsGachaGachaForm3 = "Parts/Gacha/GachaForm3";
	public const string PartsGachaGachaFrame = "Parts/Gacha/GachaFrame";
	public const string PartsItemButtonDrop = "Parts/Item/ButtonDrop";
	public const string PartsItemButtonDungeon = "Parts/Item/ButtonDungeon";
	public const string PartsItemButtonEquip = "Parts/Item/ButtonEquip";
	public const string PartsItemButtonEquipNew = "Parts/Item/ButtonEquipNew";
	public const string PartsItemButtonMenu = "Parts/Item/ButtonMenu";
	public const string PartsItemButtonShop = "Parts/Item/ButtonShop";
	public const string PartsItemButtonUnit = "Parts/Item/ButtonUnit";
	public const string PartsMailButton = "Parts/Mail/Button";
	public const string PartsOrderButtonOrder = "Parts/Order/ButtonOrder";
	/// <summary>
	/// The _del suffix is part of these three file names in Parts/Skill, so it carries into the
	/// names.
	/// </summary>
	public const string PartsSkillSkillButtonMenu_del = "Parts/Skill/SkillButtonMenu_del";
	public const string PartsSkillSkillButtonMini_del = "Parts/Skill/SkillButtonMini_del";
	public const string PartsSkillSkillButton_del = "Parts/Skill/SkillButton_del";
	public const string PartsTitleTitle1 = "Parts/Title/Title1";
	public const string PartsTownComposeItemButton = "Parts/Town/ComposeItemButton";
	public const string PartsTownGoodsButton = "Parts/Town/GoodsButton";
	public const string PartsTownGoodsButton2 = "Parts/Town/GoodsButton2";
	public const string PartsTownShopButton = "Parts/Town/ShopButton";
	public const string PartsUnitUnitDoll = "Parts/Unit/UnitDoll";
	/// <summary>
	/// UnitDollTest and UnitDollTest2 are separate paths beside UnitDoll, each with its own
	/// constant.
	/// </summary>
	public const string PartsUnitUnitDollTest = "Parts/Unit/UnitDollTest";
	public const string PartsUnitUnitDollTest2 = "Parts/Unit/UnitDollTest2";
	public const string PartsUnitUnitFrame = "Parts/Unit/UnitFrame";
	/// <summary>
	/// UnitFrame, UnitFrameVer2 and UnitFrameVer3 are three distinct files in Parts/Unit.
	/// </summary>
	public const string PartsUnitUnitFrameVer2 = "Parts/Unit/UnitFrameVer2";
	public const string PartsUnitUnitFrameVer3 = "Parts/Unit/UnitFrameVer3";
	public const string PartsWorldBlock = "Parts/World/Block";
	public const string PartsWorldButtonDungeon = "Parts/World/ButtonDungeon";
	public const string PartsWorldButtonEvent = "Parts/World/ButtonEvent";
	public const string PartsWorldButtonHelper = "Parts/World/ButtonHelper";
	public const string PartsWorldButtonQuest = "Parts/World/ButtonQuest";
	public const string PartsWorldButtonWorld = "Parts/World/ButtonWorld";
	public const string PartsWorldDungeon = "Parts/World/Dungeon";
	/// <summary>
	/// This constant is in the UI/Arena folder, the same as the constants after the arena heading
	/// below it.
	/// </summary>
	public const string UIArenaArenaBattleStart = "UI/Arena/ArenaBattleStart";

	/// <summary>
	/// アリーナ
	/// </summary>
	public const string UIArenaArenaChallengeInfo = "UI/Arena/ArenaChallengeInfo";
	/// <summary>
	/// When a file name repeats its folder's name, the folder word appears twice in the constant.
	/// "UI/Arena/ArenaList" gives UIArenaArenaList, while "UI/Arena/List" gives UIArenaList, a
	/// different path.
	/// </summary>
	public const string UIArenaArenaList = "UI/Arena/ArenaList";
	public const string UIArenaArenaMedal = "UI/Arena/ArenaMedal";
	public const string UIArenaArenaRankUp = "UI/Arena/ArenaRankUp";
	public const string UIArenaArenaResult = "UI/Arena/ArenaResult";
	public const string UIArenaArenaTop = "UI/Arena/ArenaTop";
	public const string UIArenaArenaUnitConfirm = "UI/Arena/ArenaUnitConfirm";
	public const string UIArenaChallengeInfo = "UI/Arena/ChallengeInfo";
	public const string UIArenaList = "UI/Arena/List";
	public const string UIArenaMedal = "UI/Arena/Medal";
	public const string UIArenaTop = "UI/Arena/Top";

	/// <summary>
	/// バトル
	/// </summary>
	public const string UIBattleBattle = "UI/Battle/Battle";
	/// <summary>
	/// Battle_ and Battle_Pre are separate files beside Battle in UI/Battle. The underscore is kept
	/// in both names.
	/// </summary>
	public const string UIBattleBattle_ = "UI/Battle/Battle_";
	public const string UIBattleBattle_Pre = "UI/Battle/Battle_Pre";
	public const string UIBattleDetail = "UI/Battle/Detail";
	public const string UIBattleEndWindow = "UI/Battle/EndWindow";
	public const string UIBattleNormal = "UI/Battle/Normal";
	public const string UIBattleResult = "UI/Battle/Result";
	public const string UIBattleResultType1 = "UI/Battle/ResultType1";
	public const string UIBattleTreasureWindow = "UI/Battle/TreasureWindow";
	/// <summary>
	/// The only constant under UI/Book. The folder word doubles because the file name begins with
	/// Book.
	/// </summary>
	public const string UIBookBookUnitConfirm = "UI/Book/BookUnitConfirm";

	/// <summary>
	/// コイン重ね
	/// </summary>
	public const string UICoinList = "UI/Coin/List";

	/// <summary>
	/// コインショップ
	/// </summary>
	public const string UICoinShopTrade = "UI/CoinShop/Trade";

	/// <summary>
	/// UI共通
	/// </summary>
	public const string UICommonBaseUI = "UI/Common/BaseUI";
	/// <summary>
	/// Common also holds FrontView_ and FrontView_test next to FrontView. Each suffix is kept as
	/// written in the name.
	/// </summary>
	public const string UICommonButtonBase = "UI/Common/ButtonBase";
	public const string UICommonFrontView = "UI/Common/FrontView";
	public const string UICommonFrontView_ = "UI/Common/FrontView_";
	public const string UICommonFrontView_test = "UI/Common/FrontView_test";
	public const string UICommonPanel = "UI/Common/Panel";
	/// <summary>
	/// Here too the space in "ScrollPanel 1" is dropped from the name but kept in the value. This
	/// sets it apart from UICommonScrollPanel.
	/// </summary>
	public const string UICommonScrollPanel1 = "UI/Common/ScrollPanel 1";
	public const string UICommonScrollPanel = "UI/Common/ScrollPanel";
	public const string UIComposeExecute = "UI/Compose/Execute";
	public const string UIComposeInfo = "UI/Compose/Info";
	public const string UIComposeResult = "UI/Compose/Result";
	public const string UICoopCoopCodeWindow = "UI/Coop/CoopCodeWindow";
	public const string UICoopCoopHelpWindow = "UI/Coop/CoopHelpWindow";
	public const string UICoopList = "UI/Coop/List";
	public const string UICoopResult = "UI/Coop/Result";
	public const string UICrystalConfirm = "UI/Crystal/Confirm";
	public const string UICrystalInfo = "UI/Crystal/Info";

	/// <summary>
	/// デバッグ用
	/// </summary>
	public const string UIDebugEffectEdit = "UI/Debug/EffectEdit";
	/// <summary>
	/// The Debug constants are ordinary paths under UI/Debug, named by the same joining rule.
	/// </summary>
	public const string UIDebugIPTest = "UI/Debug/IPTest";
	public const string UIDebugPlaySound = "UI/Debug/PlaySound";
	public const string UIDebugSample = "UI/Debug/Sample";
	public const string UIDebugUnitEdit = "UI/Debug/UnitEdit";
	public const string UIDungeonLobby = "UI/Dungeon/Lobby";
	public const string UIDungeonResult = "UI/Dungeon/Result";
	public const string UIEquipInfo = "UI/Equip/Info";
	public const string UIEvolutionExecute = "UI/Evolution/Execute";
	public const string UIEvolutionInfo = "UI/Evolution/Info";

	/// <summary>
	/// フェード
	/// </summary>
	public const string UIFadeFade = "UI/Fade/Fade";
	/// <summary>
	/// Fade, FadeBattle and FadeW are three distinct files in UI/Fade.
	/// </summary>
	public const string UIFadeFadeBattle = "UI/Fade/FadeBattle";
	public const string UIFadeFadeW = "UI/Fade/FadeW";

	/// <summary>
	/// フッター
	/// </summary>
	public const string UIFooterFooter = "UI/Footer/Footer";
	/// <summary>
	/// UIFriendFriendListPage and UIFriendListPage hold the separate paths
	/// "UI/Friend/FriendListPage" and "UI/Friend/ListPage".
	/// </summary>
	public const string UIFriendFriendListPage = "UI/Friend/FriendListPage";
	public const string UIFriendList = "UI/Friend/List";
	public const string UIFriendListPage = "UI/Friend/ListPage";
	public const string UIGachaGachaExecute = "UI/Gacha/GachaExecute";
	public const string UIGachaGachaTop = "UI/Gacha/GachaTop";
	public const string UIGachaList = "UI/Gacha/List";
	public const string UIGachaTop = "UI/Gacha/Top";

	/// <summary>
	/// ヘッダー
	/// </summary>
	public const string UIHeaderArenaHeader = "UI/Header/ArenaHeader";
	/// <summary>
	/// Each header constant here points into UI/Header. Every file except the plain "Header" puts a
	/// screen word before Header, which gives names such as UIHeaderCoopHeader.
	/// </summary>
	public const string UIHeaderCoopHeader = "UI/Header/CoopHeader";
	public const string UIHeaderGachaHeader = "UI/Header/GachaHeader";
	public const string UIHeaderHeader = "UI/Header/Header";
	public const string UIHeaderHomeHeader = "UI/Header/HomeHeader";
	public const string UIHeaderMedalHeader = "UI/Header/MedalHeader";
	public const string UIHeaderUnitDetailHeader = "UI/Header/UnitDetailHeader";
	public const string UIHeaderUnitHeader = "UI/Header/UnitHeader";
	public const string UIHeaderWorldHeader = "UI/Header/WorldHeader";
	public const string UIHomeMain = "UI/Home/Main";
	/// <summary>
	/// Main_New is a separate file from Main in UI/Home.
	/// </summary>
	public const string UIHomeMain_New = "UI/Home/Main_New";

	/// <summary>
	/// メール
	/// </summary>
	public const string UIMailList = "UI/Mail/List";
	/// <summary>
	/// UIMailList and UIMailMailList are different paths, "UI/Mail/List" and "UI/Mail/MailList".
	/// </summary>
	public const string UIMailMailDetail = "UI/Mail/MailDetail";
	public const string UIMailMailList = "UI/Mail/MailList";
	public const string UIMailMailSendWindow = "UI/Mail/MailSendWindow";

	/// <summary>
	/// メニュー
	/// </summary>
	public const string UIMenuList = "UI/Menu/List";
	public const string UIMenuMenuList = "UI/Menu/MenuList";
	/// <summary>
	/// The Network constants are Download, Info and NowLoad under UI/Network.
	/// </summary>
	public const string UINetworkDownload = "UI/Network/Download";
	public const string UINetworkInfo = "UI/Network/Info";
	public const string UINetworkNowLoad = "UI/Network/NowLoad";

	/// <summary>
	/// 受注所
	/// </summary>
	public const string UIOrderOrderList = "UI/Order/OrderList";
	/// <summary>
	/// This path is in UI/Skill, the same folder as the constants after the skill heading below it.
	/// </summary>
	public const string UISkillInfo = "UI/Skill/Info";

	/// <summary>
	/// スキル系
	/// </summary>
	public const string UISkillList = "UI/Skill/List";
	public const string UISkillSkillDetail = "UI/Skill/SkillDetail";
	public const string UISkillSkillExtendInfo = "UI/Skill/SkillExtendInfo";
	public const string UISkillSkillStatus = "UI/Skill/SkillStatus";
	/// <summary>
	/// The only constant under UI/Tap. The folder word doubles because the file name begins with
	/// Tap.
	/// </summary>
	public const string UITapTapEffect = "UI/Tap/TapEffect";

	/// <summary>
	/// タイトル
	/// </summary>
	public const string UITitleTitle = "UI/Title/Title";
	public const string UITitleTitleConfirm = "UI/Title/TitleConfirm";

	/// <summary>
	/// 街
	/// </summary>
	public const string UITownComposeConfirm = "UI/Town/ComposeConfirm";
	public const string UITownItemConfirm = "UI/Town/ItemConfirm";
	public const string UITownItemDetail = "UI/Town/ItemDetail";
	public const string UITownItemEquipConfirm = "UI/Town/ItemEquipConfirm";
	public const string UITownItemEquipConfirmInfo = "UI/Town/ItemEquipConfirmInfo";
	public const string UITownList = "UI/Town/List";
	public const string UITownPage = "UI/Town/Page";
	/// <summary>
	/// The trailing underscore of ShopConfirm_ is kept in the name.
	/// </summary>
	public const string UITownShopConfirm_ = "UI/Town/ShopConfirm_";
	public const string UITownTop = "UI/Town/Top";

	/// <summary>
	/// チュートリアル
	/// </summary>
	public const string UITutorialArrow = "UI/Tutorial/Arrow";
	public const string UITutorialFirstAccess = "UI/Tutorial/FirstAccess";
	public const string UITutorialGuide = "UI/Tutorial/Guide";
	public const string UITutorialName = "UI/Tutorial/Name";
	/// <summary>
	/// UIUnitDetail ("UI/Unit/Detail") and UIUnitUnitDetail ("UI/Unit/UnitDetail") hold different
	/// paths. List, Page and Top pair up the same way.
	/// </summary>
	public const string UIUnitDetail = "UI/Unit/Detail";
	public const string UIUnitEquip = "UI/Unit/Equip";
	public const string UIUnitList = "UI/Unit/List";
	public const string UIUnitPage = "UI/Unit/Page";
	public const string UIUnitTop = "UI/Unit/Top";

	/// <summary>
	/// ユニット
	/// </summary>
	public const string UIUnitUnitConfirm = "UI/Unit/UnitConfirm";
	public const string UIUnitUnitDetail = "UI/Unit/UnitDetail";
	public const string UIUnitUnitList = "UI/Unit/UnitList";
	public const string UIUnitUnitPage = "UI/Unit/UnitPage";
	public const string UIUnitUnitRenameWindow = "UI/Unit/UnitRenameWindow";
	public const string UIUnitUnitTop = "UI/Unit/UnitTop";

	/// <summary>
	/// ユニット一覧
	/// </summary>
	public const string UIUnitoldDetail_ = "UI/Unit/old/Detail_";
	/// <summary>
	/// The old subfolder joins straight into the name as "old", and repeated trailing underscores
	/// are kept. So Detail_ and Detail__ give two constants for two paths.
	/// </summary>
	public const string UIUnitoldDetail__ = "UI/Unit/old/Detail__";
	public const string UIUnitoldList_ = "UI/Unit/old/List_";
	public const string UIUnitoldMultiUnitConfirm = "UI/Unit/old/MultiUnitConfirm";
	public const string UIUnitoldPartyConfirm = "UI/Unit/old/PartyConfirm";
	/// <summary>
	/// The UI/Window constants run on past the window heading below them. All of them, to Warning4,
	/// share that one folder.
	/// </summary>
	public const string UIWindowArenaChallengeConfirm = "UI/Window/ArenaChallengeConfirm";
	public const string UIWindowArenaConfirm = "UI/Window/ArenaConfirm";
	public const string UIWindowArenaRankUpInfo = "UI/Window/ArenaRankUpInfo";
	public const string UIWindowAutoEquip = "UI/Window/AutoEquip";
	public const string UIWindowBattleWarning = "UI/Window/BattleWarning";
	public const string UIWindowCheckStoneWarning = "UI/Window/CheckStoneWarning";
	public const string UIWindowCodeWindow = "UI/Window/CodeWindow";
	public const string UIWindowConsumeStoneWarning = "UI/Window/ConsumeStoneWarning";
	public const string UIWindowConvertWindow = "UI/Window/ConvertWindow";
	public const string UIWindowCqWindow = "UI/Window/CqWindow";
	public const string UIWindowDungeonConfirm = "UI/Window/DungeonConfirm";
	public const string UIWindowDungeonWarning = "UI/Window/DungeonWarning";
	public const string UIWindowEquipAuto = "UI/Window/EquipAuto";
	public const string UIWindowMailWindow = "UI/Window/MailWindow";

	/// <summary>
	/// ウィンドウ
	/// </summary>
	public const string UIWindowShopWindow = "UI/Window/ShopWindow";
	public const string UIWindowSortWindow = "UI/Window/SortWindow";
	public const string UIWindowUserInfoWindow = "UI/Window/UserInfoWindow";
	public const string UIWindowWarning = "UI/Window/Warning";
	/// <summary>
	/// Warning, Warning2, Warning3 and Warning4 are four separate window files, and each name ends
	/// with its file's digit.
	/// </summary>
	public const string UIWindowWarning2 = "UI/Window/Warning2";
	public const string UIWindowWarning3 = "UI/Window/Warning3";
	public const string UIWindowWarning4 = "UI/Window/Warning4";
	public const string UIWorldList = "UI/World/List";
	/// <summary>
	/// WorldList_New keeps its underscore, giving UIWorldWorldList_New. It and UIWorldList hold
	/// separate paths.
	/// </summary>
	public const string UIWorldWorldList_New = "UI/World/WorldList_New";
}
