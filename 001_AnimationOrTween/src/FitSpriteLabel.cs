/*
 * On start, and whenever SetFit is called again, hands the sprite, the label and the margins to
 * UISpriteCustom to adjust the sprite's height and width; nothing happens when no sprite is
 * assigned.
 */
using UnityEngine;

public class FitSpriteLabel : MonoBehaviour {
	
	[SerializeField]
	private UISprite sprite;
	
	[SerializeField]
	private UILabel label;
	
	[SerializeField]
	private int marginH = 10;

	[SerializeField]
	private int marginW = 10;


	// Use this for initialization
	void Start () {
		SetFit();
	}
	
	public void SetFit()
	{
		if(sprite != null)
	    {		
			UISpriteCustom.AdjustHeight ( sprite, label, marginH );
			UISpriteCustom.AdjustWidth ( sprite, label, marginW );
	    }
	}
}
