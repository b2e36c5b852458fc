/*
 * Builds the unit top menu. Create resets the selection values to -1, adds the party display, sets
 * up the scroll and fills the buttons. UpdateButtons makes each menu button drag the scroll view,
 * binds it by controller and method name, and moves the EndPos marker to the last button's end
 * position. UpdateUI then shows compose campaign text when GetComposeRate returns any entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitTopAction : UnitCommonAction
{
	public GameObject partyPosition;

	/// <summary>
	/// Each button property runs FindChild on every access instead of caching the result.
	/// </summary>
	private GameObject ComponentButton{
		get{
			return CustomGameObject.FindChild(ScrollPanel, "Objects/Button1");
		}
	}

	private GameObject EvolutionButton{
		get{
			return CustomGameObject.FindChild(ScrollPanel, "Objects/Button2");
		}
	}

	private GameObject SkillExtendButton{
		get{
			return CustomGameObject.FindChild(ScrollPanel, "Objects/Button3");
		}
	}

	private GameObject CrystalButton{
		get{
			return CustomGameObject.FindChild(ScrollPanel, "Objects/Button4");
		}
	}

	private GameObject UnitAllListButton{
		get{
			return CustomGameObject.FindChild(ScrollPanel, "Objects/Button5");
		}
	}

	private GameObject UnitSellButton{
		get{
			return CustomGameObject.FindChild(ScrollPanel, "Objects/Button6");
		}
	}

	private GameObject UnitBookButton{
		get{
			return CustomGameObject.FindChild(ScrollPanel, "Objects/Button7");
		}
	}
	
	private GameObject EditButton{
		get{
			return CustomGameObject.FindChild(ScrollPanel, "Objects/EditButton1");
		}
	}

	public static GameObject Create(
		GameObject parent, 
		int depth)
	{
        GameObject newObject = GameView.CreateUIPanel<UnitTopAction>("Unit/UnitTop", parent, -1);
        UnitTopAction unitTopAction = newObject.GetComponent<UnitTopAction>();
		
		// Both values are reset every time this screen is created, so no earlier selection carries
		// over.
		GameValue.selectValue = -1;
		GameValue.selectHelper = -1;
		
		UnitPartyActionEx unitParty = UnitPartyActionEx.Create(unitTopAction.partyPosition);
		
		unitTopAction.SettingScroll();
		unitTopAction.UpdateUI();
		return newObject;
	}
	
	protected override IEnumerator _SettingScroll()
	{
        yield return null;//Updateを待たないとサイズが確定しない為必須です
		
		scrollView.SetDragAmount(0, 0, false);
	}

	public void UpdateUI(){
		UpdateButtons();
		
		List<InfoCampaignMultiModel> components = InfoCampaignMultiModel.GetComposeRate();
		// With no campaign, the Campaign label keeps its prefab state.
		if(!components.IsEmpty()){
			UILabel campaignLabel = CustomGameObject.FindComponent<UILabel>(ComponentButton, "Campaign");
			foreach(InfoCampaignMultiModel componentCampaign in components){
				// Each campaign overwrites the text, so with two compose campaigns only the second
				// one's detail is shown.
				campaignLabel.text = componentCampaign.detail;
			}
			
			campaignLabel.gameObject.SetActive(true);
		}
	}

	public void UpdateButtons(){
		// UIDragScrollView lets a drag that starts on a button scroll the list instead of stopping
		// at the button.
		ComponentButton.AddComponent<UIDragScrollView>().scrollView = scrollView;
		EvolutionButton.AddComponent<UIDragScrollView>().scrollView = scrollView;
		SkillExtendButton.AddComponent<UIDragScrollView>().scrollView = scrollView;
		CrystalButton.AddComponent<UIDragScrollView>().scrollView = scrollView;
		UnitAllListButton.AddComponent<UIDragScrollView>().scrollView = scrollView;
		UnitSellButton.AddComponent<UIDragScrollView>().scrollView = scrollView;
		UnitBookButton.AddComponent<UIDragScrollView>().scrollView = scrollView;
		EditButton.AddComponent<UIDragScrollView>().scrollView = scrollView;

		GameView.UpdateButtonAction(ComponentButton, "Compose", "Base");
		GameView.UpdateButtonAction(EvolutionButton, "Evolution", "Base");
		GameView.UpdateButtonAction(SkillExtendButton, "Skill", "Base");
		GameView.UpdateButtonAction(CrystalButton, "Crystal", "Base");
		GameView.UpdateButtonAction(UnitAllListButton, "Unit", "List");
		GameView.UpdateButtonAction(UnitSellButton, "UnitSell", "List");
		GameView.UpdateButtonAction(UnitBookButton, "Book", "List");
		GameView.UpdateButtonAction(EditButton, "Party", "Edit");
		
		// スクロールボタンの最後に挿入
		CustomGameObject.SetPositionY
			(CustomGameObject.FindChild(ScrollPanel, "EndPos") 
			,UnitBookButton.GetComponent<ButtonAction> ().endPos);
	}

	public override string GetTitleName() {
		return "ユニット";
	}
}
