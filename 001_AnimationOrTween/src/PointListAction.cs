/*
 * Builds the coin shop top screen: two menu buttons, the player's coin totals, and a banner
 * carousel with page-indicator dots. Create keeps one live instance in the static field by
 * destroying any previous one. It then fills the UI and sets up scrolling. InitBanners creates a
 * banner and a pointer for each non-null banner model, and a coroutine lays out both grids on
 * later frames. Every frame, Update drives UpdateHomeBanner, which moves the carousel on after
 * three seconds, while FinishedForBanner resets that timer and lights the pointer of the centred
 * banner.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class PointListAction : CommonUIAction
{
    /// <summary>
    /// Set by Create. It is static so that the next Create can find and remove the previous screen.
    /// </summary>
    public static PointListAction instance;

    /// <summary>
    /// Cached lookups, filled lazily by the Banners, Grid, Pointers and GridP properties. If a
    /// field is already set in the inspector, the child search is skipped.
    /// </summary>
    [SerializeField]
    private GameObject bannersObject;
    [SerializeField]
    private GameObject gridObject;

    [SerializeField]
    private GameObject bannarsPointsObject;
    [SerializeField]
    private GameObject gridPointObject;

    /// <summary>
    /// Backing list for the banners property, loaded once from InfoHomeBannerModel.Opens(2).
    /// </summary>
    List<InfoHomeBannerModel> banners_;

    public static GameObject Create(GameObject parent, int depth)
    {
        // DestroyImmediate is used rather than Destroy so the old panel is gone before the new one
        // is built in the same frame.
        if (instance != null) DestroyImmediate(instance.gameObject);
        var obj = GameView.CreateUIPanel<PointListAction>("CoinShop/CoinShopTop", parent, depth);
        instance = obj.GetComponent<PointListAction>();
        // Depth is set first, then UpdateUI fills the labels and banners, and SettingScroll runs
        // last.
        instance.InitDepth();
        instance.UpdateUI();
        instance.SettingScroll();
        return obj;
    }

    protected override GameObject Header
    {
        get
        {
            return CustomGameObject.FindChild(TopAnchor, "TopPanel/Header");
        }
    }

    public override void Update()
    {
        // Runs every frame; the whole banner timer lives in this call.
        UpdateHomeBanner();
    }

    public void UpdateUI()
    {
        UpdateListUI();
        UpdateInfoUI();

        InitBanners();
    }



    private GameObject StoneBuyObj
    {
        get
        {
            return CustomGameObject.FindChild(Objects, "Button1");
        }
    }

    private GameObject ItemShopObj
    {
        get
        {
            return CustomGameObject.FindChild(Objects, "Button2");
        }
    }

    void UpdateListUI()
    {
        GameView.UpdateButtonAction(StoneBuyObj, ActionStoneBuy, 1);
        GameView.UpdateButtonAction(ItemShopObj, ActionItemShop, 1);

        // Lays the scroll grid out again after the buttons are updated; skipped when the screen
        // has no grid.
        var grid = ScrollGrid;
        if (grid != null)
        {
            grid.Reposition();
        }
    }

    private GameObject InfoObj
    {
        get
        {
            return CustomGameObject.FindChild(BottomAnchor, "BottomPanel/Info");
        }
    }

    private UILabel StoneValue
    {
        get
        {
            return CustomGameObject.FindComponent<UILabel>(InfoObj, "StoneAll/Value");
        }
    }

    private UILabel StonePayValue
    {
        get
        {
            return CustomGameObject.FindComponent<UILabel>(InfoObj, "StoneDetail01/Value");
        }
    }

    private UILabel StoneBonusValue
    {
        get
        {
            return CustomGameObject.FindComponent<UILabel>(InfoObj, "StoneDetail02/Value");
        }
    }

    public void UpdateInfoUI()
    {
        var user = UserModel.myUser;
        // Concatenating with an empty string turns the numbers into label text. gameCoin fills the
        // total label, and the paid and free amounts fill the two detail labels.
        StoneValue.text = user.gameCoin + "";
        StonePayValue.text = user.gamePayCoin + "";
        StoneBonusValue.text = user.gameFreeCoin + "";
    }

    public void GenerateButton(string name, string action, string param, int i)
    {
        var obj = MenuButtonAction.Generate(Objects, name, action, param, i);
        obj.name = "List" + i;
        // The drag helper points at the screen's scroll view, so dragging a button scrolls the
        // list instead of being swallowed by the button.
        obj.AddComponent<UIDragScrollView>();
        obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
    }

    void ActionStoneBuy()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().DataLoad());
    }

    void ActionItemShop()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().DataLoad());
    }

    GameObject Banners
    {
        get
        {
            // The child is searched only while the cached field is null; later reads reuse it.
            if (bannersObject == null)
            {
                bannersObject = CustomGameObject.FindChild(TopAnchor, "Banners");
            }
            return bannersObject;
        }
    }

    GameObject Grid
    {
        get
        {
            if (gridObject == null)
            {
                gridObject = CustomGameObject.FindChild(Banners, "Grid");
            }
            return gridObject;
        }
    }

    GameObject Pointers
    {
        get
        {
            if (bannarsPointsObject == null)
            {
                bannarsPointsObject = CustomGameObject.FindChild(TopAnchor, "BannerPointers");
            }
            return bannarsPointsObject;
        }
    }

    GameObject GridP
    {
        get
        {
            if (gridPointObject == null)
            {
                gridPointObject = CustomGameObject.FindChild(Pointers, "Grid");
            }
            return gridPointObject;
        }
    }

    List<InfoHomeBannerModel> banners
    {
        get
        {
            if (banners_ == null)
            {
                banners_ = InfoHomeBannerModel.Opens(2);
            }
            // Sorted ascending by priority on every read, so a lower value comes first. For
            // example, priorities 3, 1, 2 come out as 1, 2, 3.
            banners_.Sort((x, y) => x.priority - y.priority);
            return banners_;
        }
    }

    void InitBanners()
    {
        int i = 0;

        foreach (var banner in banners)
        {
            // Null entries are skipped without using up an index, so i stays contiguous for the
            // banners actually created.
            if (banner == null)
            {
                continue;
            }

            var obj = HomeBannerAction.GenerateShop(Grid, banner, i);
            // Each banner gets its own pointer dot in GridP, in the same order as the banners.
            obj.GetComponent<HomeBannerAction>().Pointer = HomeBannerAction.GenerateForPointer(GridP);

            i++;
        }

        StartCoroutine(SettingScrollForBanners());
    }
    private IEnumerator SettingScrollForBanners()
    {
        // The callback is attached before the first Recenter below.
        Grid.GetComponent<UICenterOnChildCustom>().onStart = FinishedForBanner;
        // Waits one frame so the banners and pointers made in InitBanners exist before the grids
        // lay them out. Another frame passes before the scroll view is reset to the new content.
        yield return null;
        GridP.GetComponent<UIGrid>().Reposition();
        Grid.GetComponent<UIGrid>().Reposition();
        Grid.GetComponent<UICenterOnChildCustom>().Recenter();
        yield return null;
        Banners.GetComponent<UIScrollView>().ResetPosition();
    }
    void FinishedForBanner()
    {
        // スクロールが停止したら、3秒後に次のバナーにスクロールさせる
        time = 0;
        // Walks every banner and turns on only the pointer whose banner is the centred child.
        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            var child = Grid.transform.GetChild(i);
            child.gameObject.GetComponent<HomeBannerAction>()
                 .ActivePointer(child == Grid.GetComponent<UICenterOnChildCustom>().centeredObject.transform);
        }
    }
    float time;
    void UpdateHomeBanner()
    {
        // バナー。2個以上あるときのみ
        if (banners.Count < 2)
        {
            return;
        }

        // Without the banner grid there is nothing to scroll, so the timer is not advanced.
        if (Grid == null)
        {
            return;
        }

        // Accumulates the time since the last reset by FinishedForBanner or by the previous
        // auto-scroll.
        time += RealTime.deltaTime;
        if (3 <= time)
        {
            // ドラックしてないときは自動でスライドする
            time = 0;


            // 現在表示しているインデックスを取得する
            int targetIndex = 0;
            // If no child matches the centred object, targetIndex stays 0 and the carousel moves
            // to index 1. With three banners and index 2 centred, the next index wraps to 0.
            for (int i = 0; i < Grid.transform.childCount; i++)
            {
                var child = Grid.transform.GetChild(i);
                if (child == Grid.GetComponent<UICenterOnChildCustom>().centeredObject.transform)
                {
                    targetIndex = i;
                    break;
                }
            }

            // 次のインデックスを取得する
            targetIndex = ((targetIndex + 1) < Grid.transform.childCount) ? (targetIndex + 1) : 0;

            // 次のところにスクロールさせる 
            Grid.GetComponent<UICenterOnChildCustom>().CenterOn(Grid.transform.GetChild(targetIndex));
        }
    }

    public override string GetTitleName() { return "ショップ"; }
    public override int GetFooterType() { return 3; }
}
