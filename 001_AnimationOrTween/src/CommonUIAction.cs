/*
 * A screen base built on CommonAction that finds its main panel, anchors, header and footer by
 * child name on first access and caches them in fields. At Start a coroutine builds the header
 * from headerPrefab, waits for it to finish, then builds the footer from footerPrefab, and only
 * after both runs InitEnd. Each created header or footer gets its UiAction set to this screen. The
 * virtual Get... and Is... methods return defaults that subclasses override to supply title, back
 * destination, sort visibility and footer type. SettingTitle, UpdateHeader and UpdateFooter
 * forward to the header or footer component and do nothing when it is missing.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 共通システムパーツ
/// </summary>
public class CommonUIAction : CommonAction
{
	// ボタンを離したときのSE (GameView.UpdateButtonAction の se)
	public static class ClickState
	{
		public const int ClickRelease = 1;
	}

    /// <summary>
    /// When left empty in the inspector, MainPanel fills this on first access by searching for a
    /// child named "Main" and then "MainPanel".
    /// </summary>
    [Header("Common")]
    [SerializeField]
    private GameObject mainPanelObject;     // メイン

    /// <summary>
    /// When unset, TopAnchor searches for it under MainPanel rather than under the root object.
    /// </summary>
    [SerializeField]
    protected GameObject topAnchorObject;      // Top

    [SerializeField]
    protected GameObject bottomAnchorObject;   // Bottom

    public GameCore.Callback onHeaderBacked;

    private GameObject headerAnchor;
    /// <summary>
    /// A lookup that returns null is not stored, so a missing HeaderAnchor child is searched for
    /// again on every access; the same holds for the other cached lookups here.
    /// </summary>
    protected GameObject HeaderAnchor
    {
        get
        {
            if (headerAnchor == null)
            {
                headerAnchor = CustomGameObject.FindChild(gameObject, "HeaderAnchor");
            }
            return headerAnchor;
        }
    }

    private GameObject footerAnchor;
    protected GameObject FooterAnchor
    {
        get
        {
            if (footerAnchor == null)
            {
                footerAnchor = CustomGameObject.FindChild(gameObject, "FooterAnchor");
            }
            return footerAnchor;
        }
    }

    private UISprite _bgSprite;
    protected UISprite BgSprite
    {
        get
        {
            if (_bgSprite == null)
            {
                // Requires a child named "Bg" that carries a UISprite.
                _bgSprite = CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>();
            }
            return _bgSprite;
        }
    }
    public override GameObject MainPanel                    // Mainパネル
    {
        get
        {
            if (mainPanelObject == null)
            {
                mainPanelObject = CustomGameObject.FindChild(gameObject, "Main");
                // "Main" takes priority; "MainPanel" is only tried when no "Main" child exists.
                if (mainPanelObject == null)
                {
                    mainPanelObject = CustomGameObject.FindChild(gameObject, "MainPanel");
                }
            }
            return mainPanelObject;
        }
    }
    protected override GameObject TopAnchor                 // TopAnchor
    {
        get
        {
            if (topAnchorObject == null)
            {
                // Resolves MainPanel first, so the anchor depends on the main panel lookup
                // succeeding.
                topAnchorObject = CustomGameObject.FindChild(MainPanel, "TopAnchor");
            }
            return topAnchorObject;
        }
    }
    protected override GameObject BottomAnchor              // BottomAnchor
    {
        get
        {
            if (bottomAnchorObject == null)
            {
                bottomAnchorObject = CustomGameObject.FindChild(MainPanel, "BottomAnchor");
            }
            return bottomAnchorObject;
        }
    }

    protected override GameObject Header                    // Header
    {
        get
        {
            if (headerObject == null)
            {
                // Header is searched under HeaderAnchor first and under TopAnchor only when that
                // finds nothing; CreateHeader names its instance "Header" so this lookup finds it.
                headerObject = CustomGameObject.FindChild(HeaderAnchor, "Header");
                if (headerObject == null)
                {
                    headerObject = CustomGameObject.FindChild(TopAnchor, "Header");
                }
            }
            return headerObject;
        }
    }

    protected override GameObject Footer                    // Footer
    {
        get
        {
            if (footerObject == null)
            {
                // Same two-step search as Header: FooterAnchor first, BottomAnchor as the
                // fallback, matching the "Footer" name CreateFooter gives its instance.
                footerObject = CustomGameObject.FindChild(FooterAnchor, "Footer");
                if (footerObject == null)
                {
                    footerObject = CustomGameObject.FindChild(BottomAnchor, "Footer");
                }
            }
            return footerObject;
        }
    }


    /// <summary>
    /// Not cached: each access searches the "Objects" child of ScrollPanel for a UIGrid, and
    /// returns null when there is no ScrollPanel.
    /// </summary>
    protected UIGrid ScrollGrid
    {
        get
        {
            if (ScrollPanel != null)
            {
                return CustomGameObject.FindComponent<UIGrid>(ScrollPanel, "Objects");
            }
            return null;
        }
    }

    protected virtual void Awake()
    {
        // Sets the global mission-clear flag whenever a screen of this type wakes; an override of
        // Awake must call the base to keep this.
        GameManager.Instance.isEnableMissionClear = true;
    }

    // Header Footerの生成は順番あり ※header → footerの順番で行う
    void Start()
    {
        StartCoroutine(StartProcessCoroutine());
    }

    IEnumerator StartProcessCoroutine()
    {
        // Yielding on StartCoroutine waits until CreateHeader has fully finished before
        // CreateFooter starts.
        yield return StartCoroutine(CreateHeader());
        yield return StartCoroutine(CreateFooter());

        // init end
        InitEnd();
    }

    protected CommonHeaderAction CommonHeaderAction
    {
        get
        {
            if (commonHeaderAction == null)
            {
                // Searches HeaderAnchor and all its descendants; the result is stored only once a
                // component is found.
                commonHeaderAction = HeaderAnchor.gameObject.GetComponentInChildren<CommonHeaderAction>();
            }
            return commonHeaderAction;
        }
    }
    private CommonHeaderAction commonHeaderAction;

    protected CommonFooterAction CommonFooterAction
    {
        get
        {
            if (commonFooterAction == null)
            {
                commonFooterAction = FooterAnchor.gameObject.GetComponentInChildren<CommonFooterAction>();
            }
            return commonFooterAction;
        }
    }
    private CommonFooterAction commonFooterAction;

    /////////////////////

    [SerializeField]
    protected GameObject headerPrefab;
    [SerializeField]
    protected GameObject footerPrefab;

    // header
    public IEnumerator CreateHeader()
    {
        // Old header children are cleared first, then one frame passes before the new instance is
        // created.
        AllDeleteHeaderChildren();
        yield return null;

        // prefab化
        var obj = CreateObject(ref headerPrefab, HeaderAnchor);
        if (obj != null)
        {
            obj.name = "Header";

            var headerAct = obj.GetComponent<CommonHeaderAction>();
            if (headerAct != null)
            {
                // Gives the header a reference back to this screen.
                headerAct.UiAction = this;
            }
        }
    }

    public void AllDeleteHeaderChildren()
    {
        if (HeaderAnchor == null)
        {
            return;
        }
        CustomGameObject.AllClearChildImmediate(HeaderAnchor.gameObject);
    }

    // footer
    public IEnumerator CreateFooter()
    {
        // The footer waits one frame before clearing and one more after, so it starts at least a
        // frame after the header was built.
        yield return null;

        AllDeleteFooterChildren();
        yield return null;

        // prefab化
        var obj = CreateObject(ref footerPrefab, FooterAnchor);
        if (obj != null)
        {
            obj.name = "Footer";

            var footerAct = obj.GetComponent<CommonFooterAction>();
            if (footerAct != null)
            {
                // Gives the footer a reference back to this screen.
                footerAct.UiAction = this;
            }
        }
    }

    public void AllDeleteFooterChildren()
    {
        if (FooterAnchor == null)
        {
            return;
        }
        CustomGameObject.AllClearChildImmediate(FooterAnchor.gameObject);
    }

    // object
    public GameObject CreateObject(ref GameObject prefab, GameObject parent)
    {
        // Returns null without instantiating when either argument is missing; callers check for
        // this.
        if (prefab == null || parent == null)
        {
            return null;
        }

        Transform parentTransform = null;
        if (parent != null)
        {
            parentTransform = parent.transform;
        }
        // The prefab's local position and scale are read before instantiating and written onto the
        // instance after it is parented.
        var itemLocalPosition = prefab.transform.localPosition;
        var localScale = prefab.transform.localScale;

        var obj = Instantiate(prefab, parentTransform) as GameObject;
        // Replaces the "(Clone)" suffix Unity adds to instantiated objects with the prefab's own
        // name.
        obj.name = prefab.name;

        obj.transform.localPosition = itemLocalPosition;
        obj.transform.localScale = localScale;

        return obj;
    }

    protected virtual void InitEnd()
    {
        // Runs only after header and footer creation; the coroutine is started on
        // GameCore.instance, so it belongs to that object rather than this screen.
        GameCore.instance.StartCoroutine(OrderDetailWindowAction.CheckMissionClearWindow());
        StoreReviewModel.CheckStartStoreReview();
    }

    /////////////////////

    /// 遷移先言語設定：遷移先が決まっている場合

    // title label name
    public void SettingTitle(string name)
    {
        if (CommonHeaderAction != null)
        {
            CommonHeaderAction.SettingTitle(name);
        }
    }

    // update reload
    public override void UpdateHeader()
    {
        if (CommonHeaderAction == null)
        {
            return;
        }
        // Does nothing when no CommonHeaderAction exists under HeaderAnchor.
        CommonHeaderAction.UpdateHeader();
    }

    public override void UpdateFooter()
    {
        if (CommonFooterAction == null)
        {
            return;
        }
        CommonFooterAction.UpdateFooter();
    }



    /// 遷移先言語設定：遷移先が変わる場合
    public virtual string GetTitleName() // タイトル表示 日本語
    {
        return "その他";
    }

    public virtual string GetCountName()
    {
        return string.Empty;
    }

    /// <summary>
    /// Forms a pair with GetBackMethodName: controller name here, method name there; subclasses
    /// override both together, for example "Unit" and "Top".
    /// </summary>
    public virtual string GetBackContollerName()
    {
        return "Home";
    }

    public virtual string GetBackMethodName()
    {
        return "MainFromNonTitle";
    }

    public virtual string GetActiveTrueName()
    {
        return string.Empty;
    }

    // ボタン

    public virtual void OnHeaderSortButton()
    {
    }

    //ユニット詳細のModel情報を返して画面遷移をさせる
    public virtual object GetUnitDetailModel()
    {
        // Null by default, meaning no unit detail model is offered.
        return null;
    }

    //ユニット詳細のLockの表示。初期設定は非表示
    public virtual bool GetUnitDetailLockShow()
    {
        return false;
    }

    public virtual bool IsHeaderSortShow()
    {
        return true;
    }

    /////////////////////////

    public void SetCountName(string text)
    {
        // Uses the Header lookup and its own component rather than the cached CommonHeaderAction;
        // it is a no-op when either is missing.
        var headerObj = Header;
        if (headerObj != null)
        {
            CommonHeaderAction header = headerObj.GetComponent<CommonHeaderAction>();
            if (header != null)
            {
                header.SetCountLabelText(text);
            }
        }
    }

    public virtual int GetFooterType()
    {
        // Footer type 0 is the default; subclasses return other values.
        return 0;
    }
}
