using System.Collections.Generic;

/// <summary>
/// Texts by language and key; a key with no entry in the current language comes back unchanged.
/// </summary>
public static class XLocalization
{
	public static string language = "en";
	public static readonly Dictionary<string, Dictionary<string, string>> texts = new Dictionary<string, Dictionary<string, string>>();

	public static string Get(string key)
	{
		Dictionary<string, string> table;
		string text;
		if (key != null && texts.TryGetValue(language, out table) && table.TryGetValue(key, out text))
			return text;
		return key;
	}
}
