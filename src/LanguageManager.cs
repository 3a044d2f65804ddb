/*
 * Builds a table from keys to texts out of the Strings resource on first use, and looks texts up
 * by key.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Texts by key from the strings file (one "key=value" a line).</summary>
public class LanguageManager
{
	private static LanguageManager instance;
	public static LanguageManager Instance { get { if (instance == null) instance = new LanguageManager(); return instance; } }

	private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

	private LanguageManager()
	{
		foreach (string line in Resources.Load<TextAsset>("Strings").text.Split('\n')) {
			int split = line.IndexOf('=');
			// A line with no '=', or one that begins with '=', is skipped. A later duplicate key
			// overwrites the earlier one.
			if (split > 0)
				texts[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
		}
	}

	public string GetText(string _key)
	{
		string text;
		// An unknown key comes back as it is: GetText("ok") returns "ok" when the file has no such
		// key.
		return texts.TryGetValue(_key, out text) ? text : _key;
	}
}
