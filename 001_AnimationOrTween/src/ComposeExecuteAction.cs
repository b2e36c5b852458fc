/*
 * Plays the composition-execution effect and then leaves the screen. Create instantiates the
 * ComposeExecute prefab, adds this component, stores the main material id and the material id list
 * through Init, and sets the sprites in UpdateUI; CreateForDebug skips UpdateUI and uses a fixed
 * list. Play starts Execute, which launches one PlayUnit per material 0.2 s apart, gathers their
 * particles in _unitEffects, fades to white, destroys them, shows the success particles and an
 * optional power-up label, then fades back and waits 5 s. Both the end of Execute and a background
 * tap reach CallBackExecute, whose isLoad flag lets only the first one navigate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ComposeExecuteAction : CommonAction
{
    bool isDebug;
    bool isSkip;
    bool isLoad;
    /// <summary>
    /// Particles created by Execute and PlayUnit; they are destroyed together once the white fade
    /// finishes, while the success particles created after that point are not added here.
    /// </summary>
    List<GameObject> _unitEffects = new List<GameObject>();
    int material = 1066;
    List<int> materials = new List<int>();

    public ComposeExecuteAction()
    {
        
    }

    protected void Awake()
    {
        SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
    }

    /// <summary>
    /// Init runs before UpdateUI because UpdateUI reads the material and materials fields that Init
    /// sets.
    /// </summary>
    public static GameObject Create(GameObject parent, int depth, int material, List<int> materials, int successType = 1)
    {
        GameObject obj = GameView.CreateUI("Compose/ComposeExecute", parent);
        var action = CustomGameObject.AddComponentSafe<ComposeExecuteAction>(obj);
        action.Init(depth, material, materials);
        action.UpdateUI();
        return obj;
    }
    public static GameObject CreateForDebug(GameObject parent, int depth)
    {
        GameObject obj = GameView.CreateUI("Compose/ComposeExecute", parent);
        var action = CustomGameObject.AddComponentSafe<ComposeExecuteAction>(obj);
        action.InitForDebug(depth);
        return obj;
    }

    GameObject BackPanel { get { return CustomGameObject.FindChild(gameObject, "BackPanel"); } }
    GameObject Unit { get { return CustomGameObject.FindChild(MainPanel, "Unit"); } }
    GameObject Effects { get { return CustomGameObject.FindChild(MainPanel, "Effects"); } }

    /// <summary>
    /// The pre-composition unit is read from GameValue.tempUnit and the post-composition unit from
    /// the current selection; both are read on every access, and either may be null, which the
    /// power-up count helpers below treat as 0.
    /// </summary>
    UserUnitModel beforeUserUnit { get { return GameValue.tempUnit; } }
    UserUnitModel afterUserUnit { get { return UserUnitModel.GetSelect(); } }

    int BackQ { get { return 3002; } }
    int FrontQ { get { return 3500; } }

    public void Init(int depth, int material, List<int> materials)
    {
        this.material = material;
        this.materials = materials;
        this.isDebug = false;
        GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), Action, 0);
    }
    public void InitForDebug(int depth)
    {
        // Debug mode sets the panel depths itself, with the main panel 30 above the back panel;
        // Init leaves the depths as they are.
        BackPanel.GetComponent<UIPanel>().depth = depth;
        MainPanel.GetComponent<UIPanel>().depth = depth + 30;

        // Ten identical material ids, so Execute runs PlayUnit ten times; UpdateUI is not called
        // on this path, so the slot sprites keep whatever the prefab holds.
        materials = new List<int>() 
            { 
                1068,1068,1068,1068,1068,
                1068,1068,1068,1068,1068
            };

        isDebug = true;
        GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), Action, 0);
    }

    public void UpdateUI()
    {
        // The large centre sprite shows the job image of the material id at twice its
        // pixel-perfect size; Find must return a unit for this id, because its masterJob is read
        // directly.
        MasterUnitModel masterUnit = MasterUnitModel.Find(x => x.id == material);
        Unit.GetComponent<UISprite>().atlas = masterUnit.masterJob.GetAtlasForFull(-1).GetComponent<UIAtlas>();
        Unit.GetComponent<UISprite>().spriteName = "full_" + masterUnit.masterJob.GetImageJob(-1);
        Unit.GetComponent<UISprite>().MakePixelPerfect();
        CustomGameObject.SetScale(Unit, 2f);

        for (int i = 0; i < materials.Count; i++)
        {
            UpdateUnit(i);
        }
    }

    public void Play()
    {
        StartCoroutine(Execute());
    }

    /// <summary>
    /// The isLoad guard means a background tap during the effect and the end of Execute cause only
    /// one fade removal and one scene load.
    /// </summary>
    void CallBackExecute()
    {
        if (isLoad)
        {
            return;
        }
        isLoad = true;

        GameCore.instance.FadeDelete();

        if (isDebug)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
        }
        else
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Result());
        }
    }
    IEnumerator Execute()
    {
        yield return null;

        GameCore.instance.ActiveClick(true);

        GameObject aura = GameView.CreateParticle("Unit/kyoka/03_snow", Effects);
        _unitEffects.Add(aura);

        yield return null;

        // Each slot's animation starts 0.2 s after the previous one, without waiting for it to
        // finish. With 10 materials the last starts at 1.8 s and the loop ends at 2.0 s, so the 2
        // s wait below leaves every PlayUnit time to add its sparkle, about 0.4 s after it starts,
        // before the effects are destroyed.
        for (int i = 0; i < materials.Count; i++)
        {
            StartCoroutine(PlayUnit(i));
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(2f);

        // Yielding on the fade coroutine blocks until the white fade is done; the fade sits 200
        // above the main panel so that it covers this screen.
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStartForWhite(MainPanel.GetComponent<UIPanel>().depth + 200, isSkip ? 0.2f : 1f));

        foreach (GameObject effect in _unitEffects)
        {
            Destroy(effect);
        }

        yield return new WaitForSeconds(1f);

        //成功演出
        GameObject SuccessLevel1 = GameView.CreateParticle("Unit/kyoka/01_bg02", Effects);

        yield return null;

        // The label appears only when the counts differ. For example, before 2 and after 3 shows 2
        // and 3, while two null units both give 0 and show nothing.
        if (IsDifferencePowerUpCount() == true)
        {
            GameObject ExecuteSuccess = GameView.CreateParticle("Unit/kyoka/GenText", Effects);
            CustomGameObject.FindComponent<UILabel>(ExecuteSuccess, "Before").text = BeforeUnitPowerUpCount() + "";
            CustomGameObject.FindComponent<UILabel>(ExecuteSuccess, "After").text = AfterUnitPowerUpCount() + "";
        }

        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        yield return new WaitForSeconds(5f);

        CallBackExecute();
    }

    public void UpdateUnit(int index)
    {
        // Slot objects are numbered from 1, so index 0 maps to the child Unit1; PlayUnit uses the
        // same mapping.
        GameObject MaterialUnit = CustomGameObject.FindChild(MainPanel, "Unit" + (index + 1));
        MasterUnitModel masterUnit = MasterUnitModel.Find(x => x.id == materials[index]);
        MaterialUnit.GetComponent<UISprite>().atlas = masterUnit.masterJob.GetAtlasForFull(-1).GetComponent<UIAtlas>();
        MaterialUnit.GetComponent<UISprite>().spriteName = "full_" + masterUnit.masterJob.GetImageJob(-1);
        MaterialUnit.GetComponent<UISprite>().MakePixelPerfect();
        CustomGameObject.SetScale(MaterialUnit, 1f);
    }

    IEnumerator PlayUnit(int index)
    {
        GameObject MaterialUnit = CustomGameObject.FindChild(MainPanel, "Unit" + (index + 1));

        yield return null;

        MaterialUnit.GetComponent<TweenPosition>().PlayForward();
        MaterialUnit.GetComponent<TweenAlpha>().PlayForward();

        yield return null;
        yield return new WaitForSeconds(0.4f);

        GameCore.instance.PlaySE(SE_NAME.KIRA1);

        GameObject Effect1 = GameView.CreateParticle("Unit/kyoka/02_kira", Effects);
        _unitEffects.Add(Effect1);
    }

    public void Action()
    {
        CallBackExecute();
    }

    private int BeforeUnitPowerUpCount()
    {
        if (beforeUserUnit == null)
        {
            return 0;
        }
        return beforeUserUnit.powerUpCount;
    }

    private int AfterUnitPowerUpCount()
    {
        if (afterUserUnit == null)
        {
            return 0;
        }
        return afterUserUnit.powerUpCount;
    }

    private bool IsDifferencePowerUpCount()
    {
        return BeforeUnitPowerUpCount() != AfterUnitPowerUpCount();
    }

}
