/*
 * Shows the tutorial's name-entry panel and holds the newest panel in a static field, so other
 * code, such as the guide dialog, can reach its window. OK confirms the name only when
 * GameValue.tempString is not empty, starting the tutorial controller's NameConfirm coroutine on
 * GameCore.
 */
using UnityEngine;

public class TutorialNameAction : CommonAction 
{
    public static TutorialNameAction instance = null;
    
    public static GameObject Create(GameObject parent, int depth) 
    { 
        // Drops the previous panel so the static instance refers to the newest name panel.
        if (instance != null) GameObject.DestroyImmediate(instance.gameObject);
        GameObject panel = GameView.CreatePanel("Tutorial/Name", parent, depth);
        instance = panel.AddComponent<TutorialNameAction>();
        panel.GetComponent<TutorialNameAction>().Init();
        panel.GetComponent<TutorialNameAction>().UpdateUI();
        
        return panel; 
    }
    
    /// <summary>
    /// Found again on each access, not cached.
    /// </summary>
    public GameObject Window { get {  return CustomGameObject.FindChild(gameObject, "Window"); }}
    
    GameObject InputObject { get { return CustomGameObject.FindChild(Window, "Input"); } }
    
    public void Init() 
    {
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Buttons/ButtonOK"), ActionDecide);
    } 
    
    public void UpdateUI()
    {
    }
    
    void ActionDecide()
    {
        // An empty entry leaves the panel open and does nothing.
        if(GameValue.tempString == string.Empty)
        {
            return;
        }
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().NameConfirm());
    }

}
