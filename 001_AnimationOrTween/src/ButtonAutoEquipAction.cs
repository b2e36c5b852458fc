/*
 * Wires this object's button to start the equip controller's Auto coroutine on GameCore.
 */
using UnityEngine;

public class ButtonAutoEquipAction : MonoBehaviour 
{
    void Start() 
    { 
        GameView.UpdateButtonAction(gameObject, OnPush);
    }

    void OnPush()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Auto());
    }
}
