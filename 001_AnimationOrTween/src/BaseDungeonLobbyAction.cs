/*
 * Runs the lobby screen of a dungeon on NGUI. It draws a vertical path of section boxes that ends
 * in a boss node, refreshes the five party unit panels, the turn and rank header and the footer,
 * and opens an item, menu or boss overlay on request. Dungeon state (open quests, the dungeon
 * master record, current section, section count) is read from BaseGameBattle statics on every
 * access. Init sets panel depths, hides the item and menu overlays, brings player units in line
 * with saved data and saves. Each overlay opener works the same way: it closes the overlay if it
 * is already open; otherwise a coroutine blocks clicks, rebuilds the overlay a frame later, shows
 * it while hiding the other two, and then allows clicks again. Using an item goes from the pooled
 * item list through the confirm panel to ExecuteUseItem, which applies the effect, records the
 * use, saves and redraws the whole screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BattleUnitModel = GameBattleUnit;

public class BaseDungeonLobbyAction : CommonAction {
    /// <summary>
    /// Each panel accessor below searches the hierarchy by child name on every access and caches
    /// nothing, so these names must match the prefab; Item, Menu and Boss each contain the same
    /// four sub-panels.
    /// </summary>
    protected GameObject HeadLabel { get { return CustomGameObject.FindChild(TopAnchor, "HeadLabel"); } }

    protected GameObject Item { get { return CustomGameObject.FindChild(TopAnchor, "Item"); } }
    protected GameObject ItemFrontPanel { get { return CustomGameObject.FindChild(Item, "FrontPanel"); } }
    protected GameObject ItemScrollPanel { get { return CustomGameObject.FindChild(Item, "ScrollPanel"); } }
    protected GameObject ItemConfirmPanel { get { return CustomGameObject.FindChild(Item, "ConfirmPanel"); } }
    protected GameObject ItemBackPanel { get { return CustomGameObject.FindChild(Item, "BackPanel"); } }

    protected GameObject Menu { get { return CustomGameObject.FindChild(TopAnchor, "Menu"); } }
    protected GameObject MenuFrontPanel { get { return CustomGameObject.FindChild(Menu, "FrontPanel"); } }
    protected GameObject MenuScrollPanel { get { return CustomGameObject.FindChild(Menu, "ScrollPanel"); } }
    protected GameObject MenuConfirmPanel { get { return CustomGameObject.FindChild(Menu, "ConfirmPanel"); } }
    protected GameObject MenuBackPanel { get { return CustomGameObject.FindChild(Menu, "BackPanel"); } }

    protected GameObject Boss { get { return CustomGameObject.FindChild(TopAnchor, "Boss"); } }
    protected GameObject BossFrontPanel { get { return CustomGameObject.FindChild(Boss, "FrontPanel"); } }
    protected GameObject BossScrollPanel { get { return CustomGameObject.FindChild(Boss, "ScrollPanel"); } }
    protected GameObject BossConfirmPanel { get { return CustomGameObject.FindChild(Boss, "ConfirmPanel"); } }
    protected GameObject BossBackPanel { get { return CustomGameObject.FindChild(Boss, "BackPanel"); } }

    /// <summary>
    /// The footer lives under BottomAnchor at the nested path FooterPanel/Footer, not under
    /// TopAnchor like the overlays.
    /// </summary>
    protected override GameObject Footer { get { return CustomGameObject.FindChild(BottomAnchor, "FooterPanel/Footer"); } }
    /// <summary>
    /// Instantiates the prefab at "Dungeon/" plus the given name as a child of Objects, then swaps
    /// its sprite atlas for the current dungeon's atlas, so the prefab root must carry a UISprite.
    /// </summary>
    protected GameObject CreateForObject(string pass) {
        GameObject temp = GameView.CreateParts("Dungeon/" + pass, Objects);
        temp.GetComponent<UISprite>().atlas = masterDungeon.atlas;
        return temp;
    }

    /// <summary>
    /// These four wrappers read BaseGameBattle each time, so they always show the current battle
    /// state and are never a snapshot.
    /// </summary>
    protected List<MasterQuestModel> opens { get { return BaseGameBattle.opens; } }
    protected MasterDungeonModel masterDungeon { get { return BaseGameBattle.masterDungeon; } }
    protected int nowSection { get { return BaseGameBattle.nowSection; } }
    protected int sectionCount { get { return BaseGameBattle.sectionCount; } }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init() {
        // Every depth is an offset from this panel's own depth. For example, with a base of 100,
        // main is 110, scroll is 101, the footer is 150, and each overlay gets front 135, confirm
        // 134, scroll 133 and back 131. The footer stays above the overlays, and the three
        // overlays share the same depths.
        MainPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 10;

        ScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
        CustomGameObject.FindChild(BottomAnchor, "FooterPanel").GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 50;

        ItemFrontPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 35;
        ItemConfirmPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 34;
        ItemScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 33;
        ItemBackPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 31;

        MenuFrontPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 35;
        MenuConfirmPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 34;
        MenuScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 33;
        MenuBackPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 31;

        BossFrontPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 35;
        BossConfirmPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 34;
        BossScrollPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 33;
        BossBackPanel.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 31;

        // Only Item and Menu are hidden here; Boss keeps whatever active state it already has.
        Item.SetActive(false);
        Menu.SetActive(false);
        {
            List<GameBattleUnit> playerUnits = BaseGameBattle.GetUnitByPlayers();

            // Only the first four player units are normalised; if there are fewer than four, the
            // missing indices are skipped through continue.
            for (int i = 0; i < 4; i++) {
                if (playerUnits.Count <= i) { continue; }

                GameBattleUnit unit = playerUnits[i];

                // Expects a saved user unit whose id equals the battle unit's masterId; user_unit
                // is used without a null check.
                UserUnitModel user_unit = UserUnitModel.Find(x => x.id == unit.masterId);

                // The battle unit is only brought up to the saved level, never lowered.
                if (unit.unitLv < user_unit.lv) {
                    unit.UpdateForDungeon(user_unit);
                }
                // Poison and undead are read before RemoveAllEffect and added back afterwards, so
                // those two are the only effects a unit keeps after Init.
                MasterEffectStatusModel poison = unit.GetEffectForMasterEffectStatus(3, GameValue.effectPoison);
                MasterEffectStatusModel undead = unit.GetEffectForMasterEffectStatus(3, GameValue.effectUndead);
                unit.RemoveAllEffect();
                if (poison != null) {
                    unit.AddEffect(poison);
                }
                if (undead != null) {
                    unit.AddEffect(undead);
                }
                poison = unit.GetEffectForMasterEffectStatus(3, GameValue.effectPoison);
                undead = unit.GetEffectForMasterEffectStatus(3, GameValue.effectUndead);
            }
        }
        // Saves the normalised units so the level and effect changes persist.
        BaseGameBattle.Save();
    }

    public void PlayBGM() {
        masterDungeon.PlayBGM();
    }

    /// <summary>
    /// Waits one frame so the scroll view has its content laid out, then sets the vertical drag
    /// amount to 1, the far end of its range; the false argument leaves scrollbars untouched.
    /// </summary>
    override protected IEnumerator _SettingScroll() {
        yield return null;
        scrollView.SetDragAmount(0f, 1f, false);
    }

    /// <summary>
    /// Redraws everything that depends on battle state. Slots 1 to 5 cover players and the helper,
    /// and the Info button is rebound on each call.
    /// </summary>
    public void UpdateUI() {
        UpdateQuestUI();
        UpdateFooter();
        UpdateUnit(1);
        UpdateUnit(2);
        UpdateUnit(3);
        UpdateUnit(4);
        UpdateUnit(5);
        UpdateBg();
        UpdateHeadLabel();

        GameView.UpdateButtonAction(CustomGameObject.FindChild(TopAnchor, "Info"), ActionDungeonInfo);
    }

    public void UpdateHeadLabel() {
        // With zero turns elapsed, the turn label is blank instead of showing "0".
        if (UserModel.myUser.dungeonTurn > 0) {
            CustomGameObject.FindChild(HeadLabel, "NowTurn").GetComponent<UILabel>().text = UserModel.myUser.dungeonTurn + " ターン経過";
        } else {
            CustomGameObject.FindChild(HeadLabel, "NowTurn").GetComponent<UILabel>().text = string.Empty;
        }
        // The S threshold is checked before A. With turnS 20, turnA 30 and turn 12, the label
        // shows 8 turns left for S; at turn 25 it shows 5 left for A; at turn 30 or later it is
        // blank. The bracket codes are NGUI colour and bold markup.
        if (masterDungeon.masterDungeonOption.turnS > UserModel.myUser.dungeonTurn) {
            CustomGameObject.FindChild(HeadLabel, "Rank/Value").GetComponent<UILabel>().text = "残り " + (masterDungeon.masterDungeonOption.turnS - UserModel.myUser.dungeonTurn) + " ターン以内で[ffed54][b]S[/b][-]クリア 魔金貨×1.5倍！";
        } else if (masterDungeon.masterDungeonOption.turnA > UserModel.myUser.dungeonTurn) {
            CustomGameObject.FindChild(HeadLabel, "Rank/Value").GetComponent<UILabel>().text = "残り " + (masterDungeon.masterDungeonOption.turnA - UserModel.myUser.dungeonTurn) + " ターン以内で[bff1ff][b]A[/b][-]クリア";
        } else {
            CustomGameObject.FindChild(HeadLabel, "Rank/Value").GetComponent<UILabel>().text = string.Empty;
        }
    }

    public void ActionDungeonInfo() {
        // The coroutine runs on GameCore.instance, so its lifetime follows that object and not
        // this screen.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Info(masterDungeon.id));
    }

    #region Footer
    public override void UpdateFooter() {
        CustomGameObject.FindChild(Footer, "Title").GetComponent<UILabel>().text = masterDungeon.name;
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Footer, "Item"), ActionItemMenu);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Footer, "Menu"), ActionMenu);
    }
    #endregion
    #region Quest
    /// <summary>
    /// Builds nodes from the highest section (the boss, at the top, y 350) down to section 1,
    /// lowering y each step. alignType starts true for an even section count and flips after each
    /// connector so the boxes zigzag. With 3 sections: boss at y 318, a left boss connector at
    /// (-32, 62), box 2 at (-192, 26), its connector at (-64, -166), box 1 at (192, -234) and the
    /// first root at (192, -394).
    /// </summary>
    private void UpdateQuestUI() {
        int y = 350;
        bool alignType = (sectionCount % 2) == 0; // Rがtrue

        for (int i = sectionCount - 1; 0 <= i; i--) {
            int section = i + 1;
            // Needs an open quest for every section from 1 to sectionCount and an enemy matching
            // that quest's masterEnemyId; neither lookup is checked for null.
            MasterQuestModel masterQuest = opens.Find(x => x.section == section);
            MasterEnemyModel masterEnemy = MasterEnemyModel.Find(x => x.id == masterQuest.masterEnemyId);
            GameObject box;
            // The highest section always gets the boss prefab, even when the dungeon has only one
            // section.
            if (i == (sectionCount - 1)) {
                GameObject bossRootObj = CreateForObject("Boss");
                box = bossRootObj;
                bossRootObj.name = "Section" + (i + 1);
                CustomGameObject.SetPositionY(bossRootObj, y - 32);

                // When the boss is also section 1, no side connector is needed, so RootFirst is
                // used and is placed at x 0, y 126.
                GameObject fristObj = (i != 0) ? CreateForObject(alignType ? "RootBossRight" : "RootBossLeft") : CreateForObject("RootFirst");
                y -= 256;
                // This offset follows the same parity as alignType's starting value: an even count
                // gives 32, an odd count gives -32.
                CustomGameObject.SetPositionX(fristObj, (i != 0) ? ((sectionCount % 2) != 1 ? 32 : -32) : 0);
                CustomGameObject.SetPositionY(fristObj, (i != 0) ? y - 32 : 126);
                alignType = !alignType;

                GameView.UpdateAllSprite(CustomGameObject.FindChild(bossRootObj, "Image"), masterEnemy.fullSptiteName);
                CustomGameObject.FindChild(bossRootObj, "Image").GetComponent<UISprite>().atlas = masterEnemy.uiAtlasFull;
                CustomGameObject.FindChild(bossRootObj, "Image").GetComponent<UISprite>().MakePixelPerfect();
                
                // Only the boss of the current section pulses and gets a button; before or after
                // that, its image is drawn as a black silhouette and the button is hidden.
                if (nowSection == section) {
                    CustomGameObject.FindChild(bossRootObj, "Sprite").GetComponent<TweenScale>().PlayForward();
                    GameView.UpdateButtonAction(CustomGameObject.FindChild(bossRootObj, "Button"), ActionBoss, masterEnemy);
                } else {
                    CustomGameObject.FindChild(bossRootObj, "Image").GetComponent<UISprite>().color = Color.black;
                    CustomGameObject.FindChild(bossRootObj, "Button").SetActive(false);
                }
                CustomGameObject.FindChild(bossRootObj, "Battle/Count").GetComponent<UILabel>().text = masterQuest.battleCount.ToString();

                if (i == 0) {
                    // EndPos marks the scroll end: the connector's y, minus 120, minus half its
                    // sprite height, minus the gap between baseHeight and gameHeight. For example,
                    // a connector at -394 with height 200 gives -614 minus that gap.
                    CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), CustomGameObject.LocalPosition(fristObj).y - 120 - fristObj.GetComponent<UISprite>().height / 2 - (GameValue.baseHeight - GameValue.gameHeight));
                }
            } else if (i == 0) {
                box = CreateForObject("Box");
                box.name = "Section" + (i + 1);
                y = y - 36 - 32;
                CustomGameObject.SetPositionX(box, !alignType ? 192 : -192);
                CustomGameObject.SetPositionY(box, y);

                GameObject root = CreateForObject("RootFirst");
                y = y - 160;
                CustomGameObject.SetPositionX(root, !alignType ? 192 : -192);
                CustomGameObject.SetPositionY(root, y);
                CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), CustomGameObject.LocalPosition(root).y - 120 - root.GetComponent<UISprite>().height / 2 - (GameValue.baseHeight - GameValue.gameHeight));

                // There are three states. The current section animates and shows its battle count.
                // A cleared section (nowSection above it) gets the off icon and the clear label
                // and hides echo and battle. A future section hides echo and shows only the count.
                if (nowSection == section) {
                    CustomGameObject.FindChild(box, "Image").GetComponent<TweenPosition>().PlayForward();
                    CustomGameObject.FindChild(box, "Battle/Count").GetComponent<UILabel>().text = masterQuest.battleCount.ToString();
                } else if (nowSection > section) {
                    CustomGameObject.FindChild(box, "Image").GetComponent<UISprite>().spriteName = "icon_drop_unit_off";
                    CustomGameObject.FindChild(box, "Echo").SetActive(false);
                    CustomGameObject.FindChild(box, "Battle").SetActive(false);
                    CustomGameObject.FindChild(box, "Label").GetComponent<UISprite>().spriteName = "quest_clear";
                    CustomGameObject.FindChild(box, "Label").GetComponent<UISprite>().MakePixelPerfect();
                } else {
                    CustomGameObject.FindChild(box, "Echo").SetActive(false);
                    CustomGameObject.FindChild(box, "Battle/Count").GetComponent<UILabel>().text = masterQuest.battleCount.ToString();
                }
            } else {
                box = CreateForObject("Box");
                box.name = "Section" + (i + 1);
                y = y - 36 - 32;
                CustomGameObject.SetPositionX(box, !alignType ? 192 : -192);
                CustomGameObject.SetPositionY(box, y);

                // The connector side follows alignType, and flipping it afterwards puts the next
                // box lower down on the opposite side.
                GameObject mid = CreateForObject(alignType ? "RootRight" : "RootLeft");
                y = y - 160 - 32;
                CustomGameObject.SetPositionX(mid, !alignType ? 64 : -64);
                CustomGameObject.SetPositionY(mid, y);
                alignType = !alignType;

                if (nowSection == section) {
                    CustomGameObject.FindChild(box, "Image").GetComponent<TweenPosition>().PlayForward();
                    CustomGameObject.FindChild(box, "Battle/Count").GetComponent<UILabel>().text = masterQuest.battleCount.ToString();
                } else if (nowSection > section) {
                    CustomGameObject.FindChild(box, "Image").GetComponent<UISprite>().spriteName = "icon_drop_unit_off";
                    CustomGameObject.FindChild(box, "Echo").SetActive(false);
                    CustomGameObject.FindChild(box, "Battle").SetActive(false);
                    CustomGameObject.FindChild(box, "Label").GetComponent<UISprite>().spriteName = "quest_clear";
                    CustomGameObject.FindChild(box, "Label").GetComponent<UISprite>().MakePixelPerfect();
                } else {
                    CustomGameObject.FindChild(box, "Echo").SetActive(false);
                    CustomGameObject.FindChild(box, "Battle/Count").GetComponent<UILabel>().text = masterQuest.battleCount.ToString();
                }
            }
            // Only the current section's node gets the quest action, and it receives its
            // MasterQuestModel as the parameter.
            if (nowSection == section) {
                GameView.UpdateButtonAction(box, ActionQuest, masterQuest);
            }
        }
    }

    /// <summary>
    /// The cast uses as, so a parameter of any other type arrives as null.
    /// </summary>
    public void ActionQuest(object param) {
        GameCore.instance.StartCoroutine(QuestStart(param as MasterQuestModel));
    }
    /// <summary>
    /// Blocks clicks, plays the sound, spins and scales this screen, fades to white, refreshes
    /// GameCore, fades back, and then starts the battle for the quest on GameCore. The method is
    /// virtual so subclasses can change the transition.
    /// </summary>
    protected virtual IEnumerator QuestStart(MasterQuestModel param) {
        GameCore.instance.ActiveClick(false);
        GameCore.instance.PlaySE(10);
        gameObject.GetComponent<TweenRotation>().PlayForward();
        gameObject.GetComponent<TweenScale>().PlayForward();
        yield return null;
        yield return new WaitForSeconds(0.2f);
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStartForWhite());
        yield return new WaitForSeconds(0.1f);
        GameCore.instance.Refresh(false);
        yield return null;
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Execute(param));
    }

    /// <summary>
    /// A second tap while the boss overlay is open closes it instead of rebuilding it.
    /// </summary>
    public void ActionBoss(object param) {
        if (Boss.activeSelf) {
            Boss.SetActive(false);
            return;
        }
        StartCoroutine(ActiveBoss(param as MasterEnemyModel));
    }
    /// <summary>
    /// Content is filled in a frame before the overlay becomes visible, and clicks stay blocked
    /// across those frames. Only the front and back panels of the boss overlay stay active.
    /// </summary>
    IEnumerator ActiveBoss(MasterEnemyModel masterEnemy) {
        GameCore.instance.ActiveClick(false);
        yield return null;
        UpdateBoss(masterEnemy);
        yield return null;
        Item.SetActive(false);
        Menu.SetActive(false);
        Boss.SetActive(true);
        BossScrollPanel.SetActive(false);
        BossConfirmPanel.SetActive(false);
        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// Boss HP shows as "？？？" until the dungeon has been cleared. The element icon is placed right
    /// of the centred name at half the label width plus 20, so a name 180 wide puts the icon at x
    /// 110.
    /// </summary>
    public void UpdateBoss(MasterEnemyModel masterEnemy) {
        GameView.UpdateButtonAction(CustomGameObject.FindChild(BossFrontPanel, "Header/Close"), ActionBossClose);
        GameView.UpdateAllSprite(CustomGameObject.FindChild(BossFrontPanel, "Info/Image"), masterEnemy.fullSptiteName);
        CustomGameObject.FindChild(BossFrontPanel, "Info/Image").GetComponent<UISprite>().atlas = masterEnemy.uiAtlasFull;
        CustomGameObject.FindChild(BossFrontPanel, "Info/Image").GetComponent<UISprite>().MakePixelPerfect();
        CustomGameObject.FindChild(BossFrontPanel, "Info/Icon").GetComponent<UISprite>().spriteName = masterEnemy.elementSpriteName();
        CustomGameObject.FindChild(BossFrontPanel, "Info/Name").GetComponent<UILabel>().text = masterEnemy.name;
        CustomGameObject.FindChild(BossFrontPanel, "Info/HpValue").GetComponent<UILabel>().text = masterDungeon.isClear ? masterEnemy.fixedHp.ToString() : "？？？";
        CustomGameObject.SetPositionX(CustomGameObject.FindChild(BossFrontPanel, "Info/Icon"), CustomGameObject.FindChild(BossFrontPanel, "Info/Name").GetComponent<UILabel>().width / 2 + 20);

        // Skill names are joined with a newline after each one; an empty list shows "なし".
        string skill = string.Empty;
        foreach (MasterSkillModel item in masterEnemy.useSkills) {
            skill += item.name + "\n";
        }
        CustomGameObject.FindChild(BossFrontPanel, "Info/SkillValue").GetComponent<UILabel>().text = skill != string.Empty ? skill : "なし";
    }

    public void ActionBossClose() {
        Boss.SetActive(false);
    }

    public void ActionMenu() {
        if (Menu.activeSelf) {
            Menu.SetActive(false);
            return;
        }
        StartCoroutine(ActiveMenu());
    }
    /// <summary>
    /// The menu opens with its scroll panel active and its confirm panel hidden, unlike the boss
    /// overlay.
    /// </summary>
    IEnumerator ActiveMenu() {
        GameCore.instance.ActiveClick(false);
        yield return null;
        UpdateMenu();
        yield return null;
        Item.SetActive(false);
        Menu.SetActive(true);
        Boss.SetActive(false);
        MenuScrollPanel.SetActive(true);
        MenuConfirmPanel.SetActive(false);
        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    public void UpdateMenu() {
        // The option settings are refreshed on every open so they match the current values.
        CustomGameObject.FindChild(MenuFrontPanel, "Options").GetComponent<OptionSettingAction>().UpdateUI();
        GameView.UpdateButtonAction(CustomGameObject.FindChild(MenuFrontPanel, "Header/Close"), ActionMenuClose);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(MenuFrontPanel, "Button"), ActionMouKaeruKonnatokokara);
    }

    /// <summary>
    /// The button bound under the menu's front panel starts the dungeon end confirmation on
    /// GameCore.
    /// </summary>
    public void ActionMouKaeruKonnatokokara() {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().EndConfirm());
    }

    public void ActionMenuClose() {
        Menu.SetActive(false);
    }
    #endregion
    #region Item
    public void ActionItemMenu() {
        if (Item.activeSelf) {
            Item.SetActive(false);
            return;
        }
        StartCoroutine(ActiveItemMenu());
    }
    /// <summary>
    /// Rebinds the close button and rebuilds the pooled list before the overlay becomes visible.
    /// </summary>
    IEnumerator ActiveItemMenu() {
        GameCore.instance.ActiveClick(false);
        yield return null;
        UpdateItemUI();
        UpdateItemList();
        yield return null;
        Item.SetActive(true);
        Menu.SetActive(false);
        Boss.SetActive(false);
        ItemScrollPanel.SetActive(true);
        ItemConfirmPanel.SetActive(false);
        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    private void UpdateItemUI() {
        GameView.UpdateButtonAction(CustomGameObject.FindChild(ItemFrontPanel, "Header/Close"), ActionItemClose);
    }

    public void ActionItemClose() {
        Item.SetActive(false);
    }

    /// <summary>
    /// Item rows are pooled as children named "Show" plus the index. count is taken before any new
    /// rows are made, so it covers only rows left from earlier calls.
    /// </summary>
    private void UpdateItemList() {
        // 生成済みの総数
        int count = CustomGameObject.FindChild(ItemScrollPanel, "Objects").transform.childCount;

        List<GameItemModel> gameItems = BaseGameBattle.GetBattleItems();

        // The "None" notice shows only when there are no battle items.
        CustomGameObject.FindChild(ItemFrontPanel, "None").SetActive(gameItems.Count <= 0);

        // Existing rows are reactivated and refilled, and missing ones are generated and hooked to
        // the scroll view for dragging. EndPos is reset after each row, so the last row's endPos
        // is the one that remains.
        for (int i = 0; i < gameItems.Count; i++) {
            GameObject obj = CustomGameObject.FindChild(CustomGameObject.FindChild(ItemScrollPanel, "Objects"), "Show" + i);
            if (obj == null) {
                obj = ItemDungeonAction.Generate(CustomGameObject.FindChild(ItemScrollPanel, "Objects"), gameItems[i], i);
                obj.name = "Show" + i;
                obj.AddComponent<UIDragScrollView>().scrollView = ItemScrollPanel.GetComponent<UIScrollView>();
            } else {
                obj.SetActive(true);
                obj.GetComponent<ItemDungeonAction>().Setting(gameItems[i], i);
                obj.GetComponent<ItemDungeonAction>().UpdateUI();
            }
            CustomGameObject.SetPositionY(CustomGameObject.FindChild(ItemScrollPanel, "EndPos"), obj.GetComponent<ItemDungeonAction>().endPos);
        }

        // Rows beyond the current item count are hidden, not destroyed. If 5 rows existed and 3
        // items remain, Show3 and Show4 are deactivated.
        for (int i = gameItems.Count; i < count; i++) {
            GameObject obj = CustomGameObject.FindChild(CustomGameObject.FindChild(ItemScrollPanel, "Objects"), "Show" + i);
            if (obj != null) {
                obj.SetActive(false);
            }
        }
    }

    public void ActionItem(GameItemModel item) {
        StartCoroutine(ActiveItemConfirm(item));
    }

    /// <summary>
    /// The icon's x is minus half its width minus half the name width, so a 60-wide icon and a
    /// 200-wide name give -130, left of the centred name.
    /// </summary>
    void UpdateConfirm(GameItemModel item) {

        CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Name").GetComponent<UILabel>().text = item.masterItem.name;
        CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Consume").GetComponent<UILabel>().text = "(所持数 " + item.count + ")";
        item.masterItem.ChangeSprite(CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Icon").GetComponent<UISprite>());
        CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/ItemDetail").GetComponent<UILabel>().text = item.masterItem.detail;

        CustomGameObject.SetPositionX(CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Icon"), -CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Icon").GetComponent<UISprite>().width / 2 + -CustomGameObject.FindChild(ItemConfirmPanel, "ItemInfo/Name").GetComponent<UILabel>().width / 2);

        UpdateUnitForConfirm(1, item);
        UpdateUnitForConfirm(2, item);
        UpdateUnitForConfirm(3, item);
        UpdateUnitForConfirm(4, item);
        UpdateUnitForConfirm(5, item);

        GameView.UpdateButtonAction(CustomGameObject.FindChild(ItemConfirmPanel, "Button1"), ActionConfirmClose);
    }
    /// <summary>
    /// UpdateConfirm runs once before the panels are activated and again after, so the layout is
    /// recomputed while they are visible.
    /// </summary>
    IEnumerator ActiveItemConfirm(GameItemModel item) {
        GameCore.instance.ActiveClick(false);
        yield return null;
        UpdateConfirm(item);
        UpdateItemList();
        yield return null;
        ItemConfirmPanel.SetActive(true);
        Item.SetActive(true);
        yield return null;
        UpdateConfirm(item);
        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>
    /// The slot is looked up by partyMember among players and the helper; an empty slot passes null
    /// to SettingUnit.
    /// </summary>
    public void UpdateUnit(int member) {
        BattleUnitModel unit = BaseGameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == member);
        GameObject parent = CustomGameObject.FindChild(BottomAnchor, "Units/Unit" + member);
        parent.GetComponent<BattleUnitAction>().SettingUnit(unit);
        parent.GetComponent<BattleUnitAction>().UpdateNormalUnit();
    }

    /// <summary>
    /// A gray button means this unit fails CheckUseItem, but the button stays clickable because
    /// ExecuteUseItem checks again. Each slot binds its own handler because the callback carries
    /// only the item. The button is aligned to its unit's x position, and empty slots hide it.
    /// </summary>
    public void UpdateUnitForConfirm(int member, GameItemModel item) {
        BattleUnitModel unit = BaseGameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == member);

        GameObject parent = CustomGameObject.FindChild(ItemConfirmPanel, "Units/Unit" + member);
        GameObject button = CustomGameObject.FindChild(ItemConfirmPanel, "Units/Button" + member);
        parent.GetComponent<BattleUnitAction>().SettingUnit(unit);
        parent.GetComponent<BattleUnitAction>().UpdateNormalUnit();

        if (unit != null) {
            button.SetActive(true);
            if (!(unit as GameBattleUnit).CheckUseItem(item)) {
                GameView.UpdateAllColor(button, Color.gray, false);
            } else {
                GameView.UpdateAllColor(button, Color.white, false);
            }
            if (member == 1) {
                GameView.UpdateButtonAction(button, ActionUseItem1, item);
            }
            if (member == 2) {
                GameView.UpdateButtonAction(button, ActionUseItem2, item);
            }
            if (member == 3) {
                GameView.UpdateButtonAction(button, ActionUseItem3, item);
            }
            if (member == 4) {
                GameView.UpdateButtonAction(button, ActionUseItem4, item);
            }
            if (member == 5) {
                GameView.UpdateButtonAction(button, ActionUseItem5, item);
            }
            CustomGameObject.SetPositionX(button, CustomGameObject.LocalPosition(CustomGameObject.FindChild(ItemConfirmPanel, "Units/Unit" + member)).x);
        } else {
            button.SetActive(false);
        }
    }

    public void ActionConfirmClose() {
        ItemConfirmPanel.SetActive(false);
    }

    /// <summary>
    /// These five wrappers only fix the party slot number, because a button callback receives just
    /// the item.
    /// </summary>
    public void ActionUseItem1(object param) {
        StartCoroutine(ExecuteUseItem(1, param as GameItemModel));
    }
    public void ActionUseItem2(object param) {
        StartCoroutine(ExecuteUseItem(2, param as GameItemModel));
    }
    public void ActionUseItem3(object param) {
        StartCoroutine(ExecuteUseItem(3, param as GameItemModel));
    }
    public void ActionUseItem4(object param) {
        StartCoroutine(ExecuteUseItem(4, param as GameItemModel));
    }
    public void ActionUseItem5(object param) {
        StartCoroutine(ExecuteUseItem(5, param as GameItemModel));
    }
    /// <summary>
    /// Handles one use of the item on the chosen slot. It stops early when the item has no saved
    /// user item id (a negative value) and does nothing if the target fails CheckUseItem.
    /// </summary>
    public IEnumerator ExecuteUseItem(int member, GameItemModel item) {
        GameCore.instance.ActiveClick(false);
        yield return null;

        int useId = item.GetSaveUserItemId();
        if (useId < 0) {
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        GameBattleUnit targetUnit = BaseGameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == member) as GameBattleUnit;
        if (targetUnit.CheckUseItem(item)) {
            MasterEffectModel master_effect = item.masterItem.battleEffect;
            List<GameBattleUnit> unitList = new List<GameBattleUnit>();
            // An all-ally effect collects slots 1 to 5 in order; empty slots add null, which the
            // loop below skips.
            if (master_effect.target == GameValue.Target.ALLY_ALL) {
                for (int i = 1; i <= 5; i++) {
                    unitList.Add(BaseGameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == i) as GameBattleUnit);
                }
            } else {
                unitList.Add(targetUnit);
            }
            foreach (GameBattleUnit unit in unitList) {
                if (unit != null && unit.CheckUseItem(item)) {
                    int damage = 0;
                    // A MAGIC item restores HP from value and MP from value2, each computed
                    // through GameBattleCal.Damage with the unit as both source and target.
                    if (master_effect.type == GameValue.Command.MAGIC) {
                        // ステータス回復
                        if (item.masterItem.value > 0) {
                            // A dead unit ends the whole coroutine before the use is recorded, so
                            // the item is not consumed.
                            if (unit.isDead) {
                                GameCore.instance.ActiveClick(true);
                                yield break;
                            }
                            // 与えるダメージを計算
                            damage = GameBattleCal.Damage(unit, unit, item.masterItem.value, item.masterItem.battleEffect, false);
                            // Restoring is done by passing a negated amount; undead units receive
                            // the positive amount, so healing hurts them.
                            if (unit.CheckEffect(GameValue.StatusType.ABNORMAL, GameValue.effectUndead)) {
                                unit.ExecuteDamageHp(damage);
                            } else {
                                unit.ExecuteDamageHp(-1 * damage);
                            }
                        }
                        // MP回復
                        if (item.masterItem.value2 > 0) {
                            if (unit.isDead) {
                                GameCore.instance.ActiveClick(true);
                                yield break;
                            }
                            // 与えるダメージを計算
                            damage = GameBattleCal.Damage(unit, unit, item.masterItem.value2, item.masterItem.battleEffect, false);
                            unit.ExecuteDamageMp(-1 * damage);
                        }
                    } else
                    if (master_effect.type == GameValue.Command.SKILL) {
                        if (!unit.isDead) {
                            // A flat value plus value2 percent of hp, rounded down. For example,
                            // value 50, value2 10 and hp 800 give 50 + 80 = 130 restored. Dead
                            // units are skipped.
                            damage = item.masterItem.value + Mathf.FloorToInt((item.masterItem.value2 / 100f) * (unit as GameBattleUnit).hp);
                            unit.ExecuteDamageHp(-1 * damage);
                        }
                    } else
                    //蘇生薬
                    if (master_effect.type == GameValue.Command.SPECIAL) {
                        if (unit.isDead) {
                            // Revival applies only to dead units and restores value2 percent of
                            // hp; value2 30 with hp 500 gives 150.
                            damage = Mathf.FloorToInt((item.masterItem.value2 / 100f) * unit.hp);
                            unit.ExecuteDamageHp(-1 * damage);
                        }
                    } else {
                        // Any other effect type only logs, and damage stays 0 for the added
                        // effects.
                        Debug.Log(false);
                    }
                    // 付与効果実行
                    if (item.masterItem.battleEffect.addEffect.Count > 0) {
                        foreach (MasterEffectStatusModel masterEffectStatus in item.masterItem.battleEffect.addEffect) {
                            GameBattleEffect.ExcuteEffect(unit, unit, masterEffectStatus, damage, 1f);
                        }
                    }
                }
            }
            // 使用済みに
            item.AddUse(useId);
            // データベースに保存されるように
            BaseGameBattle.AddUseItems(useId);
            //保存
            BaseGameBattle.Save();
            // Waits two frames after saving, then redraws the confirm panel, the list and the
            // whole screen so counts and unit panels match.
            yield return null;
            yield return null;
            UpdateConfirm(item);
            UpdateItemList();
            UpdateUI();
            yield return null;
            // Closes the confirm panel once the last copy of the item has been used.
            if (item.count < 1) {
                ItemConfirmPanel.SetActive(false);
            }
        }
        yield return null;
        GameCore.instance.ActiveClick(true);
    }
    #endregion
    /// <summary>
    /// The background always uses the dungeon's bg atlas with the sprite named "main".
    /// </summary>
    public void UpdateBg() {
        CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().atlas = masterDungeon.bgAtlas;
        CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
    }
}
