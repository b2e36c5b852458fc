/*
 * Integer category codes kept as constants; the five equipment codes run from 4 to 8, and
 * EquipTypeMax equals that count of five.
 */
using UnityEngine;

public class ItemCategory {

	public const int Weapon = 4;
	public const int Shield = 5;
	public const int Head = 6;
	public const int Armor = 7;
	public const int Accesory = 8;

	public const int EvolutionMaterial = 2;
	public const int StrengthMaterial = 10;
    public const int MakeMaterial = 11;

	public const int UnitUse = 99;

	public const int EquipTypeMax = 5;
}
