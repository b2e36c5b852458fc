/*
 * Fetches a list of messages from the server and shows them one page at a time. The object hides
 * itself at Start. ActionMessage shows it fully transparent, blocks clicks, and requests the
 * messages for a scene together with the game key. When messages arrive, it makes the panel
 * visible and shows the first one. Each button press moves to the next message and hides the
 * object after the last one. An empty list re-enables clicks and hides the object at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TopMessageAction : MonoBehaviour
{
    [SerializeField]
    private UILabel labelText;
    [SerializeField]
    private GameObject buttonObj;
    [SerializeField]
    private UIPanel panel;

    private int page = 0;
    /// <summary>
    /// Used by the parameterless ActionMessage; SetSceneApi replaces it.
    /// </summary>
    private string sceneApi = "message/arena";
    private List<string> messages = new List<string>();

    private void Start()
    {
        gameObject.SetActive(false);
    }

    public void SetSceneApi(string text)
    {
        sceneApi = text;
    }

    public void ActionMessage()
    {
        ActionMessage(sceneApi);
    }

    public void ActionMessage(string scene)
    {
        page = 0;
        gameObject.SetActive(true);
        // Kept invisible until the messages are loaded.
        panel.alpha = 0f;
        StartCoroutine(ExecuteMessage(scene));
    }

    IEnumerator ExecuteMessage(string sceneApi)
    {
        messages.Clear();
        // Input is blocked for the whole request and stays blocked until the first message is
        // shown.
        GameCore.instance.ActiveClick(false);

        yield return null;

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", sceneApi);
        gameApi.AddParam("game_key", GameValue.gameKey);
        // ロード中に制御を渡す。
        yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi,false));

        var result = CommonController.CheckErrorStatusAndMaintenance(gameApi);
        if (result == null)
        {
            // Ends the coroutine when the error and maintenance check gives no result.
            yield break;
        }

        messages = result.GetListToString("message");
        if (messages.Count == 0)
        {
            GameCore.instance.ActiveClick(true);
            gameObject.SetActive(false);
            yield break;
        }

        yield return null;

        panel.alpha = 1f;
        UpdateMessage();

        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    void UpdateMessage()
    {
        // ExecuteMessage returns early on an empty list, so page 0 exists here.
        labelText.text = messages[page];
        // The button is rebound on every page; 1 matches CommonUIAction.ClickState.ClickRelease.
        GameView.UpdateButtonAction(buttonObj, this.NextMessage, 1);
    }

    void NextMessage()
    {
        page++;
        // With 3 messages, presses move page to 1 and then 2, and the third press makes page 3,
        // which hides the object.
        if (messages.Count > page)
        {
            UpdateMessage();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
