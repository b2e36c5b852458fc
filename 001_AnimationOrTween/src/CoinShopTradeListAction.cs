/*
 * Shows the coin shop's exchange list and redraws it after each completed purchase. Create builds
 * the panel, hides the bottom panel and draws the list. It then subscribes UpdateUI and
 * UpdateHeader to the item-shop completion event, and OnDestroy removes both again. UpdateList
 * reuses rows named Show0, Show1 and so on when they exist and creates only the missing ones. Grid
 * layout and scroll setup therefore run only after new rows were added.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CoinShopTradeListAction : CommonUIAction 
{
    public static GameObject Create(GameObject parent, int depth)
    {
        var go = GameView.CreateUIPanel<CoinShopTradeListAction>("CoinShop/CoinShopTrade", parent, -1);
        var action = go.GetComponent<CoinShopTradeListAction>();
        action.Init();
        action.UpdateUI();
        MasterItemShopModel.callbackItemExecuteEnd.AddListener(action.UpdateUI);
        MasterItemShopModel.callbackItemExecuteEnd.AddListener(action.UpdateHeader);
        return go;
    }

    private GameObject BottomPanel { get { return  CustomGameObject.FindChild(BottomAnchor, "BottomPanel"); } }

    ~CoinShopTradeListAction()
    {
        MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateUI);
        MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateHeader);
    }

    void OnDestroy()
    {
        MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateUI);
        MasterItemShopModel.callbackItemExecuteEnd.RemoveListener(UpdateHeader);
    }

    public override GameObject ScrollPanel { get { return CustomGameObject.FindChild(MainPanel, "ScrollPanel"); } }

    /// <summary>
    /// Each read runs the query and sort again. Open coin-shop entries are ordered sellable first,
    /// then higher priority, then lower id. For priorities 5 and 3, ord = 3 - 5 = -2, so the
    /// priority-5 entry comes first.
    /// </summary>
    public List<MasterItemShopModel> shops
    {
        get
        {
			var xs = MasterItemShopModel.FindAll (x => x.isPlaceCoinShop && x.isOpen);
            xs.Sort((x, y) => {
				if (x.checkEnableSell != y.checkEnableSell) {
					return x.checkEnableSell == false ? 1 : -1;
				}
                int ord = y.priority - x.priority;
                return ord == 0 ? x.id - y.id : ord;
            });
            return xs;
        }
    }

    public void Init ()
    {
        SetDepth ();
        BottomPanel.SetActive (false);
    }

    private void SetDepth()
    {
    }

    public void UpdateUI()
    {
        UpdateList ();
        UpdateMainBg();
    }

    public override void UpdateMainBg() {
    }

    public override void UpdateHeader()
    {
        CustomGameObject.FindChild(Header, "NewCoin/Num").GetComponent<UILabel>().text = UserModel.myUser.gameCoin + string.Empty;
    }

    void UpdateList ()
    {
        bool isGenerated = false;

        // Rows are matched by index, so after a re-sort a reused row is given whichever record now
        // sits at that index.
        for (int i = 0; i < shops.Count; i++)
        {
            GameObject go = CustomGameObject.FindChild(Objects, "Show" + i);

            //なかったら交換所を生成する
            if (go == null)
            {
                go = CoinShopButtonAction.Generate(Objects, shops[i]);
                // A failed create is skipped and leaves no Show row for that index, so the next
                // refresh tries to create it again.
                if (go == null)
                {
                    continue;
                }
                go.name = "Show" + i;
                isGenerated = true;
            }
            else
            {
                // Existing rows are reactivated and rebound. Rows at indexes beyond the current
                // count are not touched by this loop.
                go.SetActive(true);
                go.GetComponent<CoinShopButtonAction>().Setting(shops[i]);
                go.GetComponent<CoinShopButtonAction>().UpdateUI();
            }
        }

		// Grid layout and scrolling are recomputed only when at least one row was created in this
		// pass.
		if (isGenerated) {
			UIGrid grid = ScrollGrid;
			if (grid != null) {
				grid.Reposition();
			}
			if (isGenerated) {
				SettingScroll();
			}
		}
    }

    public override string GetTitleName () { return "アイテムショップ"; }

    public override string GetBackContollerName () { return "Point"; }

    public override string GetBackMethodName () { return "List"; }

    public override int GetFooterType () { return 3; }
}
