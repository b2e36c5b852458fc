/*
 * Confirms turning a unit into a crystal, showing its doll, its element crystal sprite, its stat
 * changes and its job skills. Create hands the UserUnitModel to Init(userUnit), which stores it
 * before the base Init. UpdateUI then reads the unit's current job data, and ActionOK starts
 * CrystalController.Execute with the same unit and closes the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalConfirmAction : CommonWindowAction
{
    UserUnitModel userUnit;

    public static GameObject Create(GameObject parent, int depth, UserUnitModel userUnit)
    {
        GameObject obj = GameView.CreatePanel("Crystal/Confirm", parent, depth);
        obj.AddComponent<CrystalConfirmAction>();
        obj.GetComponent<CrystalConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        obj.GetComponent<CrystalConfirmAction>().Init(userUnit);
        obj.GetComponent<CrystalConfirmAction>().UpdateUI();
        obj.GetComponent<CrystalConfirmAction>().PlayWindow();
        return obj;
    }

    protected override string title
    {
        get { return "クリスタル化"; }
    }

    protected override string detail
    {
        get { return "※クリスタル化したユニットは元に戻せません\nクリスタル化しますか？"; }
    }

    public void Init(UserUnitModel userUnit)
    {
        this.userUnit = userUnit;
        Init();
    }

    public void UpdateUI()
    {
        // The doll is placed at the fixed offset (-173, 135) inside Window.
        DefaultDollAction.Create(Window, userUnit.id, -173, 135);
        GameView.UpdateAllSprite(CustomGameObject.FindChild(Window, "Crystal"), userUnit.elementDollSpriteName());
        // Each signed stat from masterJobChara is drawn as up to three icons under St/<name>.
        UpdateSt(userUnit.nowMasterJob.masterJobChara.hp, "StHp");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.mp, "StMp");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.atk, "StAtk");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.def, "StDef");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.mat, "StMat");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.mdf, "StMdf");
        UpdateSt(userUnit.nowMasterJob.masterJobChara.spd, "StSpd");
        List<string> list = new List<string>();
        // Skill names are joined one per line; an empty skill list gives an empty label.
        foreach (MasterSkillModel test in userUnit.jobSkills)
        {
            list.Add(test.name);
        }
        CustomGameObject.FindChild(Window, "SkillDetail").GetComponent<UILabel>().text = string.Join("\n", list.ToArray());
    }

    /// <summary>
    /// Renders a signed stat value as icons at St/path/1 to 3. All three are activated first so
    /// that hiding from an earlier call does not linger. Positive values use the up sprite and
    /// negative values the down sprite. A magnitude of 1 shows only icon 2, a magnitude of 2 shows
    /// icons 1 and 2, and 3 shows all three. Zero shows only icon 2 with the same sprite. For
    /// example, -2 gives num 2, sets all three to down, then hides /3.
    /// </summary>
    void UpdateSt(int value, string path)
    {
        CustomGameObject.FindChild(Window, "St/" + path + "/1").SetActive(true);
        CustomGameObject.FindChild(Window, "St/" + path + "/2").SetActive(true);
        CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(true);
        if (value != 0)
        {
            int num = Mathf.Abs(value);
            CustomGameObject.FindChild(Window, "St/" + path + "/1").GetComponent<UISprite>().spriteName = value <= 0 ? "crystal_states_down" : "crystal_states_up";
            CustomGameObject.FindChild(Window, "St/" + path + "/2").GetComponent<UISprite>().spriteName = value <= 0 ? "crystal_states_down" : "crystal_states_up";
            CustomGameObject.FindChild(Window, "St/" + path + "/3").GetComponent<UISprite>().spriteName = value <= 0 ? "crystal_states_down" : "crystal_states_up";
            // Magnitudes above 3 match neither branch and keep all three icons.
            if (num == 2)
            {
                CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(false);
            }
            else if (num == 1)
            {
                CustomGameObject.FindChild(Window, "St/" + path + "/1").SetActive(false);
                CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(false);
            }
        }
        else
        {
            CustomGameObject.FindChild(Window, "St/" + path + "/2").GetComponent<UISprite>().spriteName = "crystal_states_same";
            CustomGameObject.FindChild(Window, "St/" + path + "/1").SetActive(false);
            CustomGameObject.FindChild(Window, "St/" + path + "/3").SetActive(false);
        }
    }

    public override void ActionOK()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Execute(userUnit));
        // The coroutine is hosted on GameCore.instance, so it continues after this window is
        // destroyed.
        Destroy(gameObject);
    }
}
