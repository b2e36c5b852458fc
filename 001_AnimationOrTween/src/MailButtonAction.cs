/*
 * Draws one row of the mail list from the Mail/Button prefab and opens the mail when tapped.
 * Generate stores the mail and its index. UpdateUI then sets the name, short text, New marker, an
 * unopened present's icon, the row position and the tap binding, plus a time-left label and the
 * creation date when those children exist. Child labels and sprites are looked up by name on each
 * access. Action hands the mail to MailController's OpenMail coroutine, run on GameCore.
 */
using System;
using UnityEngine;

public class MailButtonAction : CommonObjectAction {

	UserMailModel mail;
	/// <summary>
	/// Stays −1 until Setting; it drives the row's Y position.
	/// </summary>
	int index = -1;

	public static GameObject Generate(GameObject parent,UserMailModel mail,int index) {
		
		var obj = GameView.CreateParts("Mail/Button",parent);
		obj.AddComponent<MailButtonAction>();
		obj.GetComponent<MailButtonAction>().Setting(mail,index);
		obj.GetComponent<MailButtonAction>().UpdateUI();
		return obj;
	}

	UILabel DeadLineLabel{ 
		get {
			return CustomGameObject.FindComponent<UILabel>(gameObject,"Deadline");		
		}
	} 

	UILabel DateLabel {
		get {
			return CustomGameObject.FindComponent<UILabel>(gameObject,"Date");		
		}	
	} 

	UILabel DateTitleLable {
		get {
			return CustomGameObject.FindComponent<UILabel>(gameObject,"DateTitle");		
		}	
	} 

	UILabel NameLabel {
		get {
			return CustomGameObject.FindComponent<UILabel>(gameObject,"Name");		
		}	
	} 

	UILabel DetailLabel {
		get {
			return CustomGameObject.FindComponent<UILabel>(gameObject,"Detail");		
		}	
	} 

	UISprite RankSprite {
		get {
			return CustomGameObject.FindComponent<UISprite>(gameObject,"Rank");		
		}
	} 

	UISprite PresentSprite {
		get {
			return CustomGameObject.FindComponent<UISprite>(gameObject,"Present");		
		}
	} 

	UISprite UnitSprite {
		get {
			return CustomGameObject.FindComponent<UISprite>(gameObject,"Unit");
		}
	} 
	
	UISprite ElementSprite {
		get {
			return CustomGameObject.FindComponent<UISprite>(gameObject,"Element");
		}
	} 

	public override int startPos {
		get {
			return 250;
		}
	}


	public void Setting(UserMailModel mail,int index) {
		this.mail = mail;
		this.index = index;
	}
	
	//------------------- public (メソッド) ---------------------
	public void UpdateUI() {
		
		NameLabel.text = mail.displayName;
		DetailLabel.text = mail.displayShortText;
		// The present icon shows only for a present mail that has not been opened yet.
		bool enablePresent = mail.isPresentOpen == false
			&& mail.isPresent;
		PresentSprite.gameObject.SetActive(enablePresent);
		// The New marker shows while the mail is unread.
		CustomGameObject.FindChild(gameObject, "New").SetActive(mail.isNew);
		// SetPresentSprite re-enables PresentSprite itself and may then swap it for the unit
		// image.
		if (enablePresent) {
			SetPresentSprite(mail);
		}
				
		// With startPos 250 and height 100, index 2 sits at 250 − 2 × 110 = 30.
		CustomGameObject.SetPositionY(gameObject,startPos - index * (height + 10));
		GameView.UpdateButtonAction(gameObject, new GameCore.Callback(Action), 
		                            (int)GameCore.SEType.ENTER);

		if (DeadLineLabel != null) {
			string text = string.Empty;
			// Time-left text appears only when the master define flag is on; otherwise the label
			// is emptied.
			if( MasterDefineModel.GetDeleteMailTimeFlg() ) {
				DateTime date = mail.DeleteDateLeft();
				// The remaining deadline is converted to Unix time and formatted in hours after
				// the あと prefix.
				text = "あと" + XDate.GetTimeLeftTextHour( XDate.GetUnixTime(date) );
			}
			DeadLineLabel.text = text;
		}
		
		if (DateLabel != null) {
			DateTime date = mail.CreateDate();
			// Year/month/day with no zero padding, so single-digit months and days show one digit.
			DateLabel.text = date.Year + "/" + date.Month + "/" + date.Day;
		}

	}

	public void Action() {

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().OpenMail(mail));
	}

	private void SetPresentSprite(UserMailModel mail) {

		GameRewardModel reward = mail.gameReward;
		UISprite present = PresentSprite;
		UISprite unit = UnitSprite;

		// Starts from the plain present layout, hiding any unit image left from an earlier draw.
		unit.gameObject.SetActive(false);
		present.gameObject.SetActive(true);

		// A unit reward shows the unit image, resized to native size, in place of the present
		// icon.
		if( reward.IsUnitReward ) {
			reward.ChangeIconSprite2( unit );
			unit.MakePixelPerfect();
			
			present.gameObject.SetActive(false);
			unit.gameObject.SetActive(true);
		}
		else {
			// Non-unit rewards also use ChangeIconSprite2 here, whereas ItemIconAction uses
			// ChangeIconSprite for them.
			reward.ChangeIconSprite2( present );
		}
		

		// Rank and element marks are optional and set only when found.
		UISprite sprite = RankSprite;
		if( sprite != null ) {
			sprite.spriteName = reward.rareSpriteName;
		}
		
		sprite = ElementSprite;
		if( sprite != null ) {
			sprite.spriteName = reward.ElementName;
		}

	}


}
