/*
 * Attribute that holds the name of a method to call and the label for its button.
 */
using UnityEngine;

/// <summary>
/// インスペクタにボタンを出し、押すと指定の関数を呼ぶ（デバッグ用）
/// </summary>
public class ButtonAttribute : PropertyAttribute
{
	public string function;
	public string name;

	public ButtonAttribute(string function, string name)
	{
		this.function = function;
		this.name = name;
	}
}
