/*
 * Shows the dungeon result screen from a JSON string passed to Create. Init parses that string
 * into the json field, which every flag, count and reward list below reads. UpdateUI then fills in
 * the rank, stone counts and reward boxes, with the reward icons still hidden. Play later opens
 * the boxes one by one on a timer and finally reveals the button. The button runs Action, which
 * picks the next screen. The static masterDungeon is read by UpdateUI and UpdateBg without a null
 * check, so it has to be set before Create is called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DungeonResultAction : CommonAction 
{
	/// <summary>
	/// Shared across instances and set from outside; UpdateUI dereferences it and its masterWorld
	/// directly.
	/// </summary>
	public static MasterDungeonModel masterDungeon;

    private JsonObject json;

    /// <summary>
    /// These can be assigned in the inspector; when they are left empty, the properties below look
    /// the children up by name on first access and cache them.
    /// </summary>
    [SerializeField] private GameObject _selection1;
    [SerializeField] private GameObject _selection2;
    [SerializeField] private GameObject _selection3;
    [SerializeField] private UISprite _sel1RankSprite;

	public static GameObject Create(GameObject parent, int depth, string data)
	{
		GameObject gameObject = GameView.CreatePanel("Dungeon/Result", parent, depth);
		DungeonResultAction action = CustomGameObject.AddComponentSafe<DungeonResultAction>(gameObject);
        action.Init(data);
		action.UpdateUI();

        return gameObject;
	}

	public void Init(string data)
	{
		// Puts MainPanel one depth above this panel's own UIPanel, so it draws on top of it.
		MainPanel.GetComponent<UIPanel>().depth = base.gameObject.GetComponent<UIPanel>().depth + 1;
		json = new JsonObject(data);
        // Publishes first_clear_flag to GameWorld as soon as the data is parsed, before any UI is
        // built.
        GameWorld.isFirstClear = firstClear;
    }

    /** SPストーン使用したかの記録のため */
    private bool IsUsedSpStone()
    {
        // Returns true when use_ap is below the AP cost of the dungeon in replace-user_dungeon,
        // for example use_ap 5 against apNum 10. It returns false when that entry is missing.
        int useApNum = json.GetInt("use_ap");
        MasterDungeonModel config = GetJsonToUserDungeon();
        if (config != null && useApNum < config.apNum)
        {
            return true;
        }

        return false;
    }

    /** SPボタン使った際 */
    private MasterDungeonModel GetJsonToUserDungeon()
    {
        // Returns null when the key is absent. Otherwise it uses only the first list entry,
        // because the loop returns on its first pass. An empty list also yields null.
        object data = json.GetObject("replace-user_dungeon");
        if (data == null)
        {
            return null;
        }

        JsonObject replaceData = new JsonObject(data);
        if (replaceData == null)
        {
            return null;
        }

        var list = replaceData.GetList();
        foreach (var config in list)
        {
            var user = new UserDungeonModel(config);
            // Can be null when no master dungeon has that id, and callers null-check the result.
            var dungeon = MasterDungeonModel.Find(x => x.id == user.masterDungeonId);

            return dungeon;
        }

        return null;
    }

    #region UI用

    bool clearRankS { get { return json.GetBool("s_clear_flag"); } }
    bool clearRankA { get { return json.GetBool("a_clear_flag"); } }
    bool firstClear { get { return json.GetBool("first_clear_flag"); } }
    bool firstClearS { get { return json.GetBool("s_clear_reward_first"); } }
    int addStoneNormal { get { return json.GetInt("normal_add_stone"); } }
    /// <summary>
    /// Fixed at zero, so the total is normal plus first-clear stones, for example 30 + 50 = 80.
    /// </summary>
    int addStoneBoss { get { return 0; } }
    int addStoneFirstClear { get { return json.GetInt("first_clear_stone"); } }
    int useAp { get { return json.GetInt("use_ap"); } }
    int addTotalStone { get { return addStoneNormal + addStoneBoss + addStoneFirstClear; } }

	GameObject Selection1 
    { 
        get 
        {
            if (_selection1 == null)
                _selection1 = CustomGameObject.FindChild(MainPanel, "Selection1");
            return _selection1;
        }
    }
	GameObject Selection2     
    { 
        get 
        {
            if (_selection2 == null)
                _selection2 = CustomGameObject.FindChild(MainPanel, "Selection2");
            return _selection2;
        }
    }
	GameObject Selection3     
    { 
        get 
        {
            if (_selection3 == null)
                _selection3 = CustomGameObject.FindChild(MainPanel, "Selection3");
            return _selection3;
        }
    }

    UISprite Sel1RankSprite
    {
        get 
        {
            if (_sel1RankSprite == null)
                _sel1RankSprite = CustomGameObject.FindComponent<UISprite>(Selection1, "Rank");
            return _sel1RankSprite;
        }
    }

    private void UpdateClearContinue()
    {
        GameObject selection = Selection1;
        CustomGameObject.FindChild(selection, "Label/Check").SetActive(true);
        CustomGameObject.FindComponent<TweenColor>(selection, "Label").enabled = true;
    }

    private void UpdateClearAllPlayerNonDead()
    {
        GameObject selection = Selection1;
        CustomGameObject.FindChild(selection, "Label2/Check").SetActive(true);
        CustomGameObject.FindComponent<TweenColor>(selection, "Label2").enabled = true;
    }

    public void UpdateUI()
    {
		// S outranks A; a result with neither flag shows the B sprite.
		Sel1RankSprite.spriteName = clearRankS ? "rank_s" : (clearRankA) ? "rank_a" : "rank_b";
		// Rank S lights both condition checks. Rank A lights each check only if it held: no
		// continue was used, and the dead-player list is empty.
		if (clearRankS)
        {
            UpdateClearContinue();
            UpdateClearAllPlayerNonDead();
        }
        else if (clearRankA)
        {
            if (!GameBattle.isContinueResult)
            {
                UpdateClearContinue();
            }
            if (BaseGameBattle.GetUnitByDeadPlayers().Count <= 0)
            {
                UpdateClearAllPlayerNonDead();
            }
        }

		GameObject selection2 = Selection2;
		CustomGameObject.FindChild(selection2, "Selection1/Result").GetComponent<UILabel>().text = addStoneNormal + " 個";
		CustomGameObject.FindChild(selection2, "Selection1/Bonus").SetActive(false);
        // The bonus text appears only when sRankRate is above 1; a rate of 1 leaves the label
        // empty, while the multiplier label below always shows the rate.
        CustomGameObject.FindChild(selection2, "Selection1/BonusAdd").GetComponent<UILabel>().text = masterDungeon.masterWorld.sRankRate > 1 ? ("報酬" + masterDungeon.masterWorld.sRankRate + "倍アップ発生中!") : string.Empty;
		CustomGameObject.FindChild(selection2, "Selection1/ApValue").GetComponent<UILabel>().text = useAp.ToString();
		CustomGameObject.FindChild(selection2, "Selection1/ApMagni").GetComponent<UILabel>().text = masterDungeon.masterWorld.sRankRate + "倍";
		// The notice row is shown only when IsUsedSpStone finds that less AP was spent than the
		// dungeon's cost.
		CustomGameObject.FindChild(selection2, "Selection1/Notice").SetActive(IsUsedSpStone());

		CustomGameObject.FindChild(selection2, "Selection3/Result").GetComponent<UILabel>().text = addStoneFirstClear + " 個";
		CustomGameObject.FindChild(selection2, "Selection3/Bonus").SetActive(false);

		CustomGameObject.FindChild(selection2, "Selection4/Result").GetComponent<UILabel>().text = addTotalStone + " 個";
		CustomGameObject.FindChild(selection2, "Selection4/Bonus").SetActive(false);

		GameObject selection3 = Selection3;
		List<GameRewardModel> items = new List<GameRewardModel>();

		// Each reward list uses only its first entry, except treasure_reward, whose second entry
		// fills the Add slot. Icons created here stay hidden until Play opens the box.
		List<object> list = json.GetList("first_clear_reward");

		if (list.Count > 0)
		{
			JsonObject rewardJson = new JsonObject(list[0]);
			var reward = new GameRewardModel(rewardJson.GetInt("type"), rewardJson.GetInt("id"), rewardJson.GetInt("value"), 0, 0, 0);
			items.Add(reward);

			GameObject itemIconPos = CustomGameObject.FindChild(selection3, "First/ItemIconPos");
            SetItemIcon(reward, itemIconPos);

			CustomGameObject.FindChild(selection3, "Drop1").GetComponent<UILabel>().text = reward.displayNameType2;
		}
        else
        {
            // With no first-clear reward and no first clear this run, the box is drawn already
            // opened and labelled as obtained. On a first clear with no reward, the label is
            // simply cleared.
            if (!firstClear)
            {
				CustomGameObject.FindChild(selection3, "First/Light").SetActive(false);
				CustomGameObject.FindChild(selection3, "First/ItemIconPos").SetActive(false);
				CustomGameObject.FindChild(selection3, "First/Box").GetComponent<UISprite>().spriteName = "obj_f_121";
                CustomGameObject.FindChild(selection3, "Drop1").GetComponent<UILabel>().text = "取得済み";
			}
			else
			{
				CustomGameObject.FindChild(selection3, "Drop1").GetComponent<UILabel>().text = string.Empty;
				CustomGameObject.FindChild(selection3, "First/Light").SetActive(false);
				CustomGameObject.FindChild(selection3, "First/ItemIconPos").SetActive(false);
			}
        }

		list = json.GetList("s_clear_reward");
		if (list.Count > 0)
		{
            JsonObject rewardJson = new JsonObject(list[0]);
            var reward = new GameRewardModel(rewardJson.GetInt("type"), rewardJson.GetInt("id"), rewardJson.GetInt("value"), 0, 0, 0);
            items.Add(reward);

			GameObject itemIconPos = CustomGameObject.FindChild(selection3, "RankS/ItemIconPos");
            SetItemIcon(reward, itemIconPos);

			CustomGameObject.FindChild(selection3, "Drop2").GetComponent<UILabel>().text = reward.displayNameType2;
		}
        else
        {
            // A user dungeon record that exists with isClearS false marks the S reward as not
            // obtained. Otherwise the same opened or blank choice as for first clear is made,
            // using s_clear_reward_first.
            var info = UserDungeonModel.Find(x => x.masterDungeonId == masterDungeon.id);
            if (info != null && (UserDungeonModel.Find(x => x.masterDungeonId == masterDungeon.id)).isClearS == false)
            {
				CustomGameObject.FindChild(selection3, "RankS/Light").SetActive(false);
				CustomGameObject.FindChild(selection3, "RankS/ItemIconPos").SetActive(false);
				CustomGameObject.FindChild(selection3, "Drop2").GetComponent<UILabel>().text = "未取得";
			}
			else
			{
				if (!firstClearS)
                {
					CustomGameObject.FindChild(selection3, "RankS/Light").SetActive(false);
					CustomGameObject.FindChild(selection3, "RankS/ItemIconPos").SetActive(false);
					CustomGameObject.FindChild(selection3, "RankS/Box").GetComponent<UISprite>().spriteName = "obj_f_121";
					CustomGameObject.FindChild(selection3, "Drop2").GetComponent<UILabel>().text = "取得済み";
				}
				else
				{
					CustomGameObject.FindChild(selection3, "Drop2").GetComponent<UILabel>().text = string.Empty;
					CustomGameObject.FindChild(selection3, "RankS/Light").SetActive(false);
					CustomGameObject.FindChild(selection3, "RankS/ItemIconPos").SetActive(false);
                }
			}
        }

		// From here, list holds treasure_reward, and the count check further down reads this same
		// list.
		list = json.GetList("treasure_reward");
		if (list.Count > 0)
		{
			JsonObject rewardJson = new JsonObject(list[0]);
			var reward = new GameRewardModel(rewardJson.GetInt("type"), rewardJson.GetInt("id"), rewardJson.GetInt("value"), 0, 0, 0);
			items.Add(reward);

			GameObject itemIconPos = CustomGameObject.FindChild(selection3, "Normal/ItemIconPos");
            SetItemIcon(reward, itemIconPos);

			CustomGameObject.FindChild(selection3, "Drop3").GetComponent<UILabel>().text = reward.displayNameType2;
		}
        else
        {
			CustomGameObject.FindChild(selection3, "Drop3").GetComponent<UILabel>().text = string.Empty;
			CustomGameObject.FindChild(selection3, "Normal/Light").SetActive(false);
			CustomGameObject.FindChild(selection3, "Normal/ItemIconPos").SetActive(false);
        }

		if (list.Count > 1)
		{
			JsonObject rewardJson = new JsonObject(list[1]);
			var reward = new GameRewardModel(rewardJson.GetInt("type"), rewardJson.GetInt("id"), rewardJson.GetInt("value"), 0, 0, 0);
			items.Add(reward);

			GameObject itemIconPos = CustomGameObject.FindChild(selection3, "Add/ItemIconPos");
            SetItemIcon(reward, itemIconPos);

			CustomGameObject.FindChild(selection3, "Drop4").GetComponent<UILabel>().text = reward.displayNameType2;
		}
        else
        {
			CustomGameObject.FindChild(selection3, "Drop4").GetComponent<UILabel>().text = string.Empty;
			CustomGameObject.FindChild(selection3, "Add/Light").SetActive(false);
			CustomGameObject.FindChild(selection3, "Add/ItemIconPos").SetActive(false);
		}

		// The button is wired to Action but hidden; ButtonShow reveals it once the box animations
		// are done.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(MainPanel,"Button"),Action,1);
        CustomGameObject.FindChild(MainPanel, "Button").SetActive(false);

        UpdateBg();
    }

    /// <summary>
    /// Creates the reward icon without its frame under obj and then hides obj; TreasureAnim turns
    /// it back on.
    /// </summary>
    private void SetItemIcon(GameRewardModel reward, GameObject obj)
    {
        ItemIconAction action = ItemIconAction.Create(obj, reward, false);
        action.SetFrameActive(false);
        obj.SetActive(false);
    }

	#endregion

	/// <summary>
	/// Starts one box animation per reward present, using the same lists as UpdateUI, so Init must
	/// have run. The first starts after 1 second and each later one 0.5 seconds after the previous.
	/// With all four rewards, boxes open at 1, 1.5, 2 and 2.5 seconds and the button appears at 3;
	/// with none, the button appears at 1.
	/// </summary>
	public void Play()
    {
        GameObject select = CustomGameObject.FindChild(MainPanel, "Selection3");
        List<object> list1 = json.GetList("first_clear_reward");
        float i = 1;
        if (list1.Count > 0)
        {
            StartCoroutine(TreasureAnim(CustomGameObject.FindChild(select, "First"), i));
            i += 0.5f;
        }
        list1 = json.GetList("s_clear_reward");
        if (list1.Count > 0)
        {
            StartCoroutine(TreasureAnim(CustomGameObject.FindChild(select, "RankS"), i));
            i += 0.5f;
        }
        list1 = json.GetList("treasure_reward");
        if (list1.Count > 0)
        {
            StartCoroutine(TreasureAnim(CustomGameObject.FindChild(select, "Normal"), i));
            i += 0.5f;
        }
        // list1 still holds treasure_reward here, so this checks for a second treasure entry.
        if (list1.Count > 1)
        {
            StartCoroutine(TreasureAnim(CustomGameObject.FindChild(select, "Add"), i));
            i += 0.5f;
        }
        StartCoroutine(ButtonShow(i));
    }

    private IEnumerator TreasureAnim(GameObject treasure,float time)
    {
        // A delay of zero or less opens the box on the first frame.
        if (time > 0) { yield return new WaitForSeconds(time); }
        GameCore.instance.PlaySE(5);
        // Swaps the box to the opened sprite and turns on the glow, icon and light that UpdateUI
        // left hidden.
        CustomGameObject.FindChild(treasure, "Box").GetComponent<UISprite>().spriteName = "obj_f_121";
        CustomGameObject.FindChild(treasure, "BoxLight").SetActive(true);
        CustomGameObject.FindChild(treasure, "ItemIconPos").SetActive(true);
        CustomGameObject.FindChild(treasure, "Light").SetActive(true);
    }
    private IEnumerator ButtonShow(float time)
    {
        yield return new WaitForSeconds(time);
        CustomGameObject.FindChild(MainPanel, "Button").SetActive(true);
        // With the auto-speed debug option on, the screen moves on as soon as the button appears.
        if (UserModel.myUser.isDebugOptionAutoSpeed) { Action(); }
    }

    public void UpdateBg()
    {
        // The background comes from the current dungeon's atlas and always uses the sprite named
        // main.
        CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().atlas = masterDungeon.bgAtlas;
        CustomGameObject.FindChild(this.gameObject, "Bg").GetComponent<UISprite>().spriteName = "main";
    }

	/// <summary>
	/// Returns at once if the tutorial takes the next step. Otherwise it opens the tips window.
	/// Only if that call throws does it go on to a friend battle with the first helper (when the
	/// helper has a user id and is not yet a friend) or to the dungeon route.
	/// </summary>
	public void Action()
	{
		// TipsWin生成
		if (SingletonMonoBehaviour<GameManager>.Instance.TutorialNext())
		{
			return;
		}
		
		try { InfoTipsWindowAction.CreateForWin(GameCore.instance.Main, 500, InfoTipsWindowAction.temp); }
        catch
        {
            List<GameBattleUnit> helpers = BaseGameBattle.GetUnitByHelpers();
            // Takes the first helper, or null when the list is empty.
            GameBattleUnit helper = helpers.Find(x => true);
            if (helper != null && helper.userId > 0 && !UserFriendModel.CheckFriend(helper.userId))
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().Battle(helper.userId));

            }
            else
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
            }

        }
    }
}
