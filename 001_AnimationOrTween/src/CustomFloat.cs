/*
 * Compares two floats within a tolerance, and the bound itself counts as equal.
 */
using UnityEngine;

/// <summary>
/// float の誤差を考慮した比較
/// </summary>
public static class CustomFloat
{
	public static bool SafeEquals(float a, float b, float tolerance = 0.0001f)
	{
		return Mathf.Abs(a - b) <= tolerance;
	}
}
