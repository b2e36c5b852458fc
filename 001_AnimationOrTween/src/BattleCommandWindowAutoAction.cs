/*
 * Gives read-only access to the battle command window's auto, coop, help, menu and item buttons
 * and its time and item labels. All of these are assigned as serialized fields on the prefab.
 */
using UnityEngine;

public class BattleCommandWindowAutoAction : MonoBehaviour
{
	/// <summary>
	/// The properties below have no setters, so these references come only from serialization. An
	/// unassigned field makes its property return null.
	/// </summary>
	[SerializeField]
	private GameObject autoButton1;

	[SerializeField]
	private GameObject autoButton2;

	[SerializeField]
	private GameObject coopButton2;

	[SerializeField]
	private GameObject helpButton;

	[SerializeField]
	private GameObject timeTextObj;

	[SerializeField]
	private UILabel timeTextLabel;

	[SerializeField]
	private GameObject menuButton;

	[SerializeField]
	private GameObject itemButton;

	[SerializeField]
	private UILabel itemLabel;

	public GameObject AutoButton1
	{
		get
		{
			return autoButton1;
		}
	}

	public GameObject AutoButton2
	{
		get
		{
			return autoButton2;
		}
	}

	public GameObject CoopButton2
	{
		get
		{
			return coopButton2;
		}
	}

	public GameObject HelpButton
	{
		get
		{
			return helpButton;
		}
	}

	public GameObject TimeTextObj
	{
		get
		{
			return timeTextObj;
		}
	}

	public UILabel TimeTextLabel
	{
		get
		{
			return timeTextLabel;
		}
	}

	public GameObject MenuButton
	{
		get
		{
			return menuButton;
		}
	}

	public GameObject ItemButton
	{
		get
		{
			return itemButton;
		}
	}

	public UILabel ItemLabel
	{
		get
		{
			return itemLabel;
		}
	}
}
