/*
 * Draws one purchasable stone-pack row in the coin list and turns a tap into a purchase
 * confirmation. Generate creates the part, stores the master record and row index through Setting,
 * and then calls UpdateUI. That order matters because every step of UpdateUI reads masterStone and
 * line. UpdateUI fills the text, places the row by its index, shows an end-date notice when one
 * exists, and tints the row by whether the pack can be sold. It then attaches Action to both the
 * inner button and the row itself.
 */
using UnityEngine;

public class CoinButtonAction : CommonObjectAction
{
    MasterStoneModel masterStone;

    public static GameObject Generate(GameObject parent, MasterStoneModel masterStone, int line)
    {
        GameObject go = GameView.CreateParts("Coin/Button", parent);
        go.AddComponent<CoinButtonAction>();
        go.GetComponent<CoinButtonAction>().Setting(masterStone, line);
        go.GetComponent<CoinButtonAction>().UpdateUI();
        return go;
    }
    GameObject BalloonObj { get { return CustomGameObject.FindChild(gameObject, "Balloon"); } }

    UILabel BalloonLabel { get { return CustomGameObject.FindComponent<UILabel>(BalloonObj, "Label"); } }

    UILabel NameLabel { get { return CustomGameObject.FindComponent<UILabel>(gameObject, "Name"); } }

    UILabel DetailLabel { get { return CustomGameObject.FindComponent<UILabel>(gameObject, "Detail"); } }

    UILabel SubLabel { get { return CustomGameObject.FindComponent<UILabel>(gameObject, "Sub"); } }

    GameObject ButtonObj { get { return CustomGameObject.FindChild(gameObject, "Btn"); } }

    GameObject EndInfoObj { get { return CustomGameObject.FindChild(gameObject, "EndInfo"); } }

    UILabel EndInfoLabel { get { return CustomGameObject.FindChild(gameObject, "EndInfo/Text").GetComponent<UILabel>(); } }
	
	UISprite IconSprite { get { return CustomGameObject.FindComponent<UISprite> (gameObject, "Sprite"); } }

    /// <summary>
    /// line is inherited from the base class and drives the vertical position computed in UpdateUI.
    /// </summary>
    public void Setting(MasterStoneModel masterStone, int line)
    {
        this.line = line;
        this.masterStone = masterStone;
    }

    public void UpdateUI()
    {
        string name = masterStone.name;
        // When the record has no name, a fallback name is built from its stone count.
        if (CustomString.IsNullOrEmpty(name))
        {
            NameLabel.text = "魔王石 " + masterStone.num + "個";
        }
        else
        {
            NameLabel.text = name;
        }
        SubLabel.text = masterStone.sellDetailLabel;
        DetailLabel.text = CustomString.ToBlack(masterStone.sell + "円");

        string labelText = masterStone.prDetail;
        if (CustomString.IsNullOrEmpty(labelText))
        {
            BalloonObj.SetActive(false);
        }
        else
        {
            BalloonObj.SetActive(true);
            CustomGameObject.FindComponent<UILabel>(BalloonObj, "Label").text = labelText;
        }
        // Rows stack downward with a 10-unit gap. With height 100, row 0 sits at startPos and row
        // 2 at startPos - 220.
        CustomGameObject.SetPositionY(gameObject, startPos - (line * (height + 10)));

        var endDateText = masterStone.GetEndDateText();
        if (endDateText != string.Empty)
        {
            EndInfoObj.SetActive(true);
            EndInfoLabel.text = endDateText;
        }
        else
        {
            EndInfoObj.SetActive(false);
        }
        SetIcon();

        // Unsellable packs are tinted grey but still get the tap handler; Action itself rejects
        // the tap.
        if (masterStone.checkEnableSell)
        {
            GameView.UpdateAllColor(gameObject, Color.white);
        }
        else
        {
            GameView.UpdateAllColor(gameObject, Color.gray);
        }

        GameView.UpdateButtonAction(ButtonObj, Action);
        GameView.UpdateButtonAction(gameObject, Action);
    }

	/// <summary>
	/// Leaves the prefab's sprite unchanged when the atlas or sprite name is missing, or when the
	/// Sprite child is absent.
	/// </summary>
	void SetIcon()
	{
		var atlas = masterStone.iconAtlas;
		if (atlas == null) {
			return;
		}
		string sprite = masterStone.spriteName;
		if( CustomString.IsNullOrEmpty(sprite) ) {
			return;
		}

		var icon = IconSprite;
		if( icon != null )
		{
			icon.atlas = atlas;
			icon.spriteName = sprite;
		}
	}

    public void Action()
    {
        if (!masterStone.checkEnableSell)
        {
            return;
        }
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ExecuteConfirm(masterStone));
    }
}
