/*
 * Shows the current party's members on the home screen and handles taps on them. Selecting a
 * different member plays a transition tween picked from the previous and new member, animates only
 * the new one, and reports the change through callbackUnitChange. Tapping the member already
 * selected opens its detail screen instead.
 */
using UnityEngine;

using System;

public class HomeMainUnitsAction : MonoBehaviour {

	public Action<int> callbackUnitChange;

	public GameObject[] _playTweens;
	public UIPlayTween _EquipInfoPlayTween;

	private GameObject Units {
		get { return gameObject; }
	}
	private GameObject UnitObj(int i){
		return CustomGameObject.FindChild(Units, "Unit" + i); 
	}

	/// <summary>
	/// Starts at LEADER; UpdateUnits with init true moves it to the first filled slot.
	/// </summary>
	public int prevSelectMember = (int)MEMBER_COUNT.LEADER;// 一番最初は例外とする。

	public void UpdateUI(bool init=true) {
		UpdateUnits (init);
	}

	// ユニットの更新
	public void UpdateUnits(bool init=true) {
		UserPartyModel userPartyModel = UserPartyModel.GetNowSelect ();
		if (userPartyModel == null) {
			Units.SetActive (false);
		} else {

			Units.SetActive (true);
			bool flg=false;
			// メンバー分ループ
			for (int i = 1; i <= UserPartyModel.MaxMember; i++) {
				var unitAct = CustomGameObject.AddComponentSafe<HomeUnitAction>(UnitObj(i));
				UserUnitModel userUnitModel = userPartyModel.GetMemeber (i);

				unitAct.SettingHomeForUserUnit (userUnitModel);


				//init UIの初期化の場合


				if (init && !flg && userUnitModel!=null) {


					// Only the first non-null member, tracked by flg, gets the initial animation
					// and becomes the selection. Empty slots still get their unit set and a button
					// action carrying the slot number.
					PlayAnimUnit(i,false);
					prevSelectMember = i;

					flg = true;
				
				}
					
				// ユニットID保存
				// ボタンにアクション設定

				GameView.UpdateButtonAction (unitAct.ButtonObj, this.ActionUnit, i, COMMON_BUTTON.HOME);
			}

		}
 
	}

	/// <summary>
	/// ユニット情報更新
	/// </summary>
	public void UpdateUnitInfo() {

	}


	private bool PlayAnimUnit(int memberId, bool forcePlay = false){

		if (prevSelectMember != memberId || forcePlay ) {

			// _playTweens is read as rows of four, one row per previous member and one column per
			// new member: previous 2 and new 1 give index 4.
			var index = (prevSelectMember -1) * 4 + (memberId -1);
			// An index outside the array, or a null entry, returns false with no animation change,
			// so ActionUnit treats the tap as a repeat.
			if (index < 0 || index >= _playTweens.Length) {
				return false;
			}
			var _playTween = _playTweens [index] as GameObject;
			if (_playTween != null) {


				var tweenList = _playTween.GetComponents<UIPlayTween>();
				foreach (UIPlayTween t in tweenList) 
				{
					t.Play(true);
				}

				if (_EquipInfoPlayTween != null) {
					_EquipInfoPlayTween.Play(true);
				}

				// メンバー分ループ
				for (int i = 1; i <= UserPartyModel.MaxMember; i++) {
					var unitAct = CustomGameObject.AddComponentSafe<HomeUnitAction>(UnitObj(i));
					if (memberId == i) {
						unitAct.PlayAnimation ();
					} else {
						unitAct.StopAnimation ();
					}
				}

				return true;
			}
		} else {
			// The same member again without forcePlay only replays its animation and reports no
			// change.
			var unitAct = CustomGameObject.AddComponentSafe<HomeUnitAction>(UnitObj(memberId));
			unitAct.PlayAnimation ();
		}
		return false;
	}



	/// <summary>
	/// ユニットをタップした時の挙動
	/// </summary>
	public void ActionUnit(object id)
	{
		if (id == null) {
			return;
		}
		int memberId = (int)id;


		bool change = PlayAnimUnit(memberId,false);
		// The selection is updated even when no tween played.
		prevSelectMember = memberId;


		if (change) {
			if (callbackUnitChange != null) {
				// 処理実行
				callbackUnitChange(memberId);
			}
		} else {

			// ユニット詳しいの情報を開く
			UserUnitModel userUnitModel = UserPartyModel.GetNowSelect().GetMemeber(memberId);
			// No change means the tapped member was already selected or had no tween, so the
			// detail screen opens for that slot of the current party.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnitModel));
		}
	}

}
