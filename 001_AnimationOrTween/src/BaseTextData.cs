using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseTextData
{
	private Dictionary<string, string> dictionary = new Dictionary<string, string>();

	public void Init(string path)
	{
		dictionary.Clear();
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		if (textAsset == null)
		{
			return;
		}
		System.IO.StringReader stringReader = new System.IO.StringReader(textAsset.text);
		// Peek returns -1 only at end of text, so every line is read, including a last line with
		// no newline.
		while (stringReader.Peek() > -1)
		{
			string text = stringReader.ReadLine();
			// Blank lines are skipped.
			if (!CustomString.IsNullOrEmpty(text))
			{
				// Each line is a tab-separated key and value, with a literal \n in the value
				// turned into a newline. A line with no tab, or a key seen twice, makes Add throw.
				string[] array = text.Split('\t');
				dictionary.Add(array[0], array[1].Replace("\\n", "\n"));
			}
		}
	}

	public string Get(string key)
	{
		if (!IsKey(key))
		{
			// Unknown keys give an empty string rather than an exception.
			return string.Empty;
		}
		return dictionary[key];
	}

	public bool IsKey(string key)
	{
		return dictionary.ContainsKey(key);
	}

	public List<string> GetList()
	{
		List<string> list = new List<string>(dictionary.Values);
		return list;
	}
}
