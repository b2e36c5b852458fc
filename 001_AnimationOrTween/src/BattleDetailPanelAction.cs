/*
 * Holds serialized references to the battle detail panel's gets, info, menu and sub-info objects
 * and to their labels for item, unit and gold values, phase text and value, and multi and damage
 * text. Read-only properties hand these to other battle code.
 */
using UnityEngine;

public class BattleDetailPanelAction : MonoBehaviour
{
	[SerializeField]
	private GameObject _gets;

	[SerializeField]
	private GameObject _info;

	[SerializeField]
	private GameObject _menu;

	[SerializeField]
	private GameObject _subInfo;

	[SerializeField]
	private UILabel _getsItemValue;

	[SerializeField]
	private UILabel _getsUnitValue;

	[SerializeField]
	private UILabel _getsGoldValue;

	[SerializeField]
	private UILabel _infoPhaseLabel;

	[SerializeField]
	private UILabel _infoPhaseValueLabel;

	[SerializeField]
	private UILabel _subinfoMultiLabel;

	[SerializeField]
	private UILabel _subinfoDamageLabel;

	/// <summary>
	/// None of these properties has a setter, so the references are fixed by the prefab.
	/// </summary>
	public GameObject Gets
	{
		get
		{
			return _gets;
		}
	}

	public GameObject Info
	{
		get
		{
			return _info;
		}
	}

	public GameObject Menu
	{
		get
		{
			return _menu;
		}
	}

	public GameObject SubInfo
	{
		get
		{
			return _subInfo;
		}
	}

	public UILabel GetsItemValue
	{
		get
		{
			return _getsItemValue;
		}
	}

	public UILabel GetsUnitValue
	{
		get
		{
			return _getsUnitValue;
		}
	}

	public UILabel GetsGoldValue
	{
		get
		{
			return _getsGoldValue;
		}
	}

	public UILabel InfoPhaseLabel
	{
		get
		{
			return _infoPhaseLabel;
		}
	}

	public UILabel InfoPhaseValueLabel
	{
		get
		{
			return _infoPhaseValueLabel;
		}
	}

	public UILabel SubinfoMultiLabel
	{
		get
		{
			return _subinfoMultiLabel;
		}
	}

	public UILabel SubinfoDamageLabel
	{
		get
		{
			return _subinfoDamageLabel;
		}
	}
}
