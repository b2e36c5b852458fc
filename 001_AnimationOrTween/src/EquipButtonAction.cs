using UnityEngine;

/// <summary>
/// Both Start and Update are empty.
/// </summary>
public class EquipButtonAction : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
