/*
 * Confirms an enhancement compose of the units whose ids are in GameValue.selectList and, on OK,
 * starts ComposeController.Execute and closes the window. The detail text is rebuilt on every read
 * and adds a red warning line when any selected unit has rare 3 or higher.
 */
using UnityEngine;

public class ComposeConfirmAction : CommonWindowAction
{
    public static GameObject Create(int depth)
    {
        GameObject obj = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
        obj.AddComponent<ComposeConfirmAction>();
        obj.GetComponent<ComposeConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        obj.GetComponent<ComposeConfirmAction>().Init();
        obj.GetComponent<ComposeConfirmAction>().UpdateUI();
        obj.GetComponent<ComposeConfirmAction>().PlayWindow();
        return obj;
    }

    protected override string title
    {
        get { return "確認"; }
    }

    protected override string detail
    {
        get
        {
            bool check = false;
            // The loop stops at the first unit with rare >= 3. For example, rares 1, 4, 2 set
            // check on the second unit and skip the third. An empty list gives the plain message.
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit.rare >= 3)
                {
                    check = true;
                    break;
                }
            }
            if (check) return "強化合成します。\nよろしいでしょうか？\n\n[FF0000]B以上のユニットが含まれています！[-]";
            return "強化合成します。\nよろしいでしょうか？";
        }
    }

    protected override string buttonTextOK { get { return "合成する"; } }

    protected override string buttonTextNG { get { return "閉じる"; } }

    public void UpdateUI()
    {

    }

    public override void ActionOK()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Execute());
        // The coroutine is hosted by GameCore.instance, so destroying the window does not end it.
        Destroy(gameObject);
    }

    public override void ActionNG()
    {
        base.ActionNG();
    }
}
