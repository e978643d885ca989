/*
 * Loads key=value lines from a text resource into a table on first use; GetString and Localize
 * return a key's value, or the key itself when it is missing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// English strings from Resources/Localization.txt, one "key=value" a line.
/// </summary>
public static class Localizator
{
	public static bool isInited;
	static Dictionary<string, string> table;

	static Localizator()
	{
		ForceInit();
	}

	public static void ForceInit()
	{
		table = new Dictionary<string, string>();
		foreach (string line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			// Skips lines without '=' or starting with it; a later line wins for a repeated key,
			// and "a=b=c" maps a to "b=c".
			if (eq > 0)
				table[line.Substring(0, eq)] = line.Substring(eq + 1).TrimEnd('\r');
		}
		isInited = true;
	}

	public static string GetString(string key)
	{
		string value;
		return table.TryGetValue(key, out value) ? value : key;
	}

	public static string Localize(string text)
	{
		return GetString(text);
	}
}
