/*
 * Binds this object's button to the Party/Edit target on Start.
 */
using UnityEngine;

public class ButtonPartyEditAction : MonoBehaviour 
{
    void Start() 
    { 
        GameView.UpdateButtonAction(gameObject, "Party", "Edit");
    }
}
