/*
 * A lazy singleton: the first GetInstance call parses the strings resource into a table once, and
 * GetString only reads that table afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the resource "strings", KEY=value lines; an unknown key answers itself.
/// </summary>
public class DNStringManager
{
	private static DNStringManager instance;
	private Dictionary<string, string> strings = new Dictionary<string, string>();

	public static DNStringManager GetInstance()
	{
		if(instance == null)
		{
			instance = new DNStringManager();
			foreach(string line in Resources.Load<TextAsset>("strings").text.Split('\n'))
			{
				// With a limit of two parts, "A=b=c" keeps "b=c" as the value; lines with no '='
				// are skipped, and a repeated key keeps its last value.
				string[] pair = line.Split('=', 2);
				if(pair.Length == 2)
					instance.strings[pair[0].Trim()] = pair[1].Trim();
			}
		}
		return instance;
	}

	public string GetString(string key)
	{
		return strings.TryGetValue(key, out string value) ? value : key;
	}
}
