/*
 * Builds one gacha entry in the gacha menu and fills in its buttons. Generate picks the GachaForm2
 * prefab when another gacha names this one as its parent, and GachaForm1 otherwise. It then adds
 * this component and calls Setting before UpdateUI, which reads the fields Setting stores.
 * UpdateUI sets labels, cost texts and click actions for the single, ten-pull, child and detail
 * buttons, and grays out buttons whose cost or count checks fail.
 */
using UnityEngine;
using System.Collections;


public class GachaFormAction : BaseGachaFormAction
{
	public static GameObject Generate(GameObject parent,InfoGachaModel infoGacha,int line, int posY)
	{
		// 子ガチャがある場合は子ガチャ用のフォームを使う
		InfoGachaModel child = InfoGachaModel.Find(x => x.parentId == infoGacha.id);
		GameObject gen = null;
		if(child == null)
		{
			gen = GameView.CreateParts("Gacha/GachaForm1",parent);
		}
		else
		{
			gen = GameView.CreateParts("Gacha/GachaForm2",parent);
		}
		gen.AddComponent<GachaFormAction>();
		gen.GetComponent<GachaFormAction>().Setting(infoGacha,line,posY);
		gen.GetComponent<GachaFormAction>().UpdateUI();

		return gen;
	}
	
	public void Setting(InfoGachaModel infoGacha,int line,int posY)
	{
		this.infoGacha = infoGacha;
		this.line = line;
		// Repeats the child lookup from Generate: the first gacha whose parentId equals this id
		// feeds the child button, or the field stays null.
		childInfoGacha = InfoGachaModel.Find(x => x.parentId == this.infoGacha.id);
		this.posY = posY;
	}

	InfoGachaModel childInfoGacha;
	int posY = -1;

	public void UpdateUI()
	{
		SetPositionY(gameObject,posY);

		// 説明
		FindChild(gameObject,"Detail").GetComponent<UILabel>().text = infoGachaUi.detail;
		
		// 1回ボタン
		FindChild(gameObject,"Button1").SetActive(infoGachaUi.showSingleBtn);
		FindChild(gameObject,"Button1/Label").GetComponent<UILabel>().text = "1回ガチャ";
		// Limited gachas replace the label with the period name, the count and "回限定".
		if(!infoGacha.isInfiniteGacha)
		{
			FindChild(gameObject,"Button1/Label").GetComponent<UILabel>().text = infoGacha.PeriodTypeName + infoGacha.count + "回限定";
		}
		// The [ffff00]...[-] markup colors the cost number yellow, followed by the currency name.
		FindChild(gameObject,"Button1/Consume/Num").GetComponent<UILabel>().text = "[ffff00]"+infoGacha.consume.ToString()+"[-]"+infoGacha.GetIconCountName();
		infoGacha.ChangeIconSprite(FindChild(gameObject,"Button1/Consume/Icon").GetComponent<UISprite>());
		GameView.UpdateButtonAction(FindChild(gameObject,"Button1"),ActionSingle,infoGacha);
		// The button is grayed when either the cost check or the count check fails; its click
		// action is still assigned above.
		if(!infoGacha.checkConsume || !infoGacha.checkCount)
		{
			GameView.UpdateAllColor(FindChild(gameObject,"Button1"),Color.gray,false);
		}
		
		// 10回ボタン
		FindChild(gameObject,"Button2").SetActive(infoGachaUi.showMultiBtn);
		FindChild(gameObject,"Button2/Label").GetComponent<UILabel>().text = "10連ガチャ";
		// The ten-pull cost is ten times the single cost, so consume 300 shows 3000.
		FindChild(gameObject,"Button2/Consume/Num").GetComponent<UILabel>().text = "[ffff00]"+(infoGacha.consume*10).ToString()+"[-]"+infoGacha.GetIconCountName();
		infoGacha.ChangeIconSprite(FindChild(gameObject,"Button2/Consume/Icon").GetComponent<UISprite>());
		GameView.UpdateButtonAction(FindChild(gameObject,"Button2"),ActionMulti,infoGacha);
		if(!infoGacha.checkMultiConsume || !infoGacha.checkMultiCount)
		{
			GameView.UpdateAllColor(FindChild(gameObject,"Button2"),Color.gray,false);
		}
		
		// Button4 and the Detail2 label are filled only when a child gacha exists; otherwise
		// Button4 keeps its prefab state.
		if(childInfoGacha != null)
		{
			// 子ガチャボタン
			FindChild(gameObject,"Button4/Label").GetComponent<UILabel>().text = "1回ガチャ";
			if(!childInfoGacha.isInfiniteGacha)
			{
				FindChild(gameObject,"Button4/Label").GetComponent<UILabel>().text = childInfoGacha.PeriodTypeName + childInfoGacha.count + "回限定";
			}
			FindChild(gameObject,"Button4/Consume/Num").GetComponent<UILabel>().text = "[ffff00]"+childInfoGacha.consume.ToString()+"[-]"+childInfoGacha.GetIconCountName();
			childInfoGacha.ChangeIconSprite(FindChild(gameObject,"Button4/Consume/Icon").GetComponent<UISprite>());
			FindChild(gameObject,"Button4").SetActive(true);
			GameView.UpdateButtonAction(FindChild(gameObject,"Button4"),ActionChild,childInfoGacha);

			FindChild(gameObject,"Detail2").GetComponent<UILabel>().text = childInfoGacha.name;
			if(!childInfoGacha.checkConsume || !childInfoGacha.checkCount)
			{
				GameView.UpdateAllColor(FindChild(gameObject,"Button4"),Color.gray,false);
			}
			
		}
		
		// 詳細情報
		FindChild(gameObject,"Button3").SetActive(infoGachaUi.showLineup);
		GameView.UpdateButtonAction(FindChild(gameObject,"Button3"),()=>
			           {
			// The detail URL is the GACHA_DETAIL_URL master value with the gacha id placed into
			// its format slot.
			WebViewWindowAction.Create(GameCore.instance.Main,"ガチャ詳細",string.Empty,string.Format(MasterDefineModel.GetValueToString("GACHA_DETAIL_URL"),infoGacha.id.ToString()),30000);
		});
		
		// 説明
		FindChild(gameObject,"Detail").GetComponent<UILabel>().text = infoGachaUi.detail;

	}

	IEnumerator Play2()
	{
		FindChild(gameObject,"Banners/Banner2").GetComponent<TweenAlpha>().ResetToBeginning();
		yield return null;
		FindChild(gameObject,"Banners/Banner2").GetComponent<TweenAlpha>().PlayForward();
	}
}
