/*
 * Declares an empty subclass of the Prime31 GUI behaviour base, adding nothing.
 */
using UnityEngine;
using Prime31;


public class StoreKitGUIManager : MonoBehaviourGUI
{
}
