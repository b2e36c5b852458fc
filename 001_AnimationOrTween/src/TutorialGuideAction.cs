/*
 * Runs a tutorial dialog that pages through text lines for the user's current tutorial point,
 * pressing OK to move to each next line. Init loads the lines and binds OK to ActionDecide;
 * UpdateUI writes the line at index, with the user's display name put in. On some lines at point
 * 11, and after the last line at points 4 to 6, it places a TutorialArrowAction on a main-screen
 * or battle button, which locks other input until that button is pressed. After the last line, a
 * step chosen by the tutorial point runs and the dialog destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialGuideAction : CommonAction 
{
    /// <summary>
    /// Position of the line shown now; it starts at 0 and only ActionDecide moves it forward.
    /// </summary>
    protected int index; 
    protected List<string> texts = new List<string> {};
    
    protected BaseTextData textData = new BaseTextData();
    /// <summary>
    /// Window's starting local y, kept so the window can be moved relative to it while arrows are
    /// shown.
    /// </summary>
    private float basePosY;
    private TutorialArrowAction guideAct;

    public static GameObject Create(GameObject parent, int depth) 
    { 
        GameObject panel = GameView.CreateUIPanel<TutorialGuideAction>("Tutorial/Guide", parent, -1);
        TutorialGuideAction script = panel.GetComponent<TutorialGuideAction>();
        script.Init();
        script.UpdateUI();
        
        // With no lines, the dialog is hidden and ActionDecide runs at once: index becomes 1,
        // which is not below 0, so the end-of-tutorial step runs straight away.
        if(script.texts.Count <= 0)
        {
            panel.SetActive(false);
            script.ActionDecide();
        }
        
        return panel; 
    }

    public void Init() 
    {
        int type = UserModel.myUser.tutorialPoint ;
        string textKey = "UI/Tutorial/Tutorial_";
        // Point 4 has a second text set once tutorialState is above 0, loaded from the key
        // "UI/Tutorial/Tutorial_4_Next"; any other case, for example point 3, uses
        // "UI/Tutorial/Tutorial_3".
        if(type == 4 && GameManager.Instance.tutorialState > 0)
        {
            textKey += type + "_Next";
        }
        else
        {
            textKey += type;
        }
        
        textData.Init(textKey);
        texts = tutorialTexts(type); 
        GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Window/Buttons/ButtonOK"), ActionDecide);

        // Read after the OK button is bound and before any arrow moves the window.
        basePosY = CustomGameObject.LocalPosition(gameObject).y;
    } 
    
    public void UpdateUI()
    {
        var count = texts.Count;
        if( count == 0){
            return;
        }
        
        string txt = texts[index];
        // The line is used as a format string, so a {0} in it becomes the player's display name.
        txt       = string.Format(texts[index],UserModel.myUser.displayName);//置換
        CustomGameObject.FindChild(gameObject, "Window/Detail").GetComponent<UILabel>().text = txt;
    }

    void ActionDecide()
    {
        // Increments before the bounds check, so calling this on the last line takes the finishing
        // branch below.
        index++;
        //1行が終わっていたら次の行開始
        if(index < texts.Count)
        {
            UpdateUI();

            if(tutorialPoint == 11)
            {
                // At point 11, a line containing ガチャ swaps the arrow to the footer icon and puts
                // the window back at its base height.
                if (texts[index].Contains("ガチャ"))
                {
                    if(guideAct != null)
                    {
                        Destroy(guideAct.gameObject);
                    }
                    GameObject target = CustomGameObject.FindChild(GameCore.instance.Main, "Main_New/FooterAnchor/Footer/Block5/Icon");
                    this.guideAct = TutorialArrowAction.Create(target, 350, 0, 50);
                    CustomGameObject.SetPositionY(gameObject, this.basePosY);
                }
				// Checked separately from the previous test, so a line that has both words ends up
				// with the mission arrow and the window 80 units lower.
				if (texts[index].Contains("ミッション"))
                {
                    if(guideAct != null)
                    {
                        Destroy(guideAct.gameObject);
                    }
                    GameObject target = CustomGameObject.FindChild(GameCore.instance.Main, "Main_New/Main/BottomAnchor/ButtonsNew/Mission/Sprite");
                    this.guideAct = TutorialArrowAction.Create(target, 350, 0, 50);
                    CustomGameObject.SetPositionY(gameObject, this.basePosY - 80);
                }
            }
        }
        else
        {
            //チュートリアルの段階によって次の処理を決める
            GameObject target = null;
            if(tutorialPoint == 1)
            {
                
            }
            else if(tutorialPoint == 2)
            {
                
            }
            else if(tutorialPoint == 3)
            {
                
            }
            else if(tutorialPoint == 4)
            {
                // The arrow made here disables all other main buttons until this skill button is
                // pressed, which then moves the tutorial on.
                target = CustomGameObject.FindChild(GameCore.instance.Main, "BattleBattle/BottomAnchor/FootPanel/Command/WindowA/UnitSkillSet01/SkillSelect01/UnitSkillSimple");
                TutorialArrowAction.Create(target, 350, 0, 150);
            }
            else if(tutorialPoint == 5)
            {
                // Prefers the fourth skill set's second slot; the first set's first slot is used
                // if that object is missing or inactive.
                target = CustomGameObject.FindChild(GameCore.instance.Main, "BattleBattle/BottomAnchor/FootPanel/Command/WindowA/UnitSkillSet04/SkillSelect02/UnitSkillSimple");
                if (target == null)
                {
                    target = CustomGameObject.FindChild(GameCore.instance.Main, "BattleBattle/BottomAnchor/FootPanel/Command/WindowA/UnitSkillSet01/SkillSelect01/UnitSkillSimple");
                }
                else if (target.activeSelf == false)
                {
                    target = CustomGameObject.FindChild(GameCore.instance.Main, "BattleBattle/BottomAnchor/FootPanel/Command/WindowA/UnitSkillSet01/SkillSelect01/UnitSkillSimple");
                }
                TutorialArrowAction.Create(target, 350, 0, 100);
            }
            else if(tutorialPoint == 6)
            {
                target = CustomGameObject.FindChild(GameCore.instance.Main, "BattleBattle/BottomAnchor/StatusPanel/Unit1");
                TutorialArrowAction.Create(target, 350, 0, 150);
            }
            else if(tutorialPoint == 8)
            {
            }
            else if(tutorialPoint == 11)
            {
                // Clears the last arrow placed during point 11's lines.
                if(guideAct != null)
                {
                    Destroy(guideAct.gameObject);
                }

            }
            else if(tutorialPoint == 12)
            {
            }

            //次へ
            switch (tutorialPoint){
                case 1:
                    TutorialNameAction.instance.Window.SetActive(true);
                    break;
                case 7:
                case 11:
                case 1003:
                    GameManager.Instance.TutorialNext();
                    break;
                case 12:
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().End());


                    break;
            }
                
                // The dialog removes itself in all cases once its last line has been confirmed.
                Destroy(gameObject);
		}
    }
    
    protected List<string> tutorialTexts(int type) 
    {
        // The returned lines are the ones loaded by textData.Init.
        return textData.GetList();   
    }

}
