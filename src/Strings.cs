/*
 * Loads localized text and fonts for the system language from Resources, once each, into static
 * fields. Keys are matched lower-cased and trimmed, and a missing key returns itself, so
 * untranslated text shows as written. The font material and font asset fall back to the English
 * resources when the language has none.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Strings
{
	static Material fontMaterial;
	static SpriteFont font;

	public static SystemLanguage GetSystemLanguage()
	{
		return Application.systemLanguage;
	}

	static Dictionary<string, string> localized;

	/// <summary>
	/// The file holds one key=value pair per line. Text after a second '=' is dropped, and a line
	/// without '=' maps to itself. For "Hello = Hi" the key is "hello" and the value " Hi" keeps
	/// its space. Later duplicates overwrite earlier ones, and without a file the dictionary stays
	/// empty.
	/// </summary>
	static Dictionary<string, string> getLocalized()
	{
		if (localized == null)
		{
			localized = new Dictionary<string, string>();

			var textPath = string.Format("strings.{0}", GetSystemLanguage());
			Debug.Log (textPath);
			var textAsset = (TextAsset) Resources.Load(textPath, typeof(TextAsset));

			if (textAsset)
			{
				var strings = textAsset.text.Split(new[] {'\n'});

				foreach (var s in strings)
				{
					var kwp = s.Split(new[] {'='});
					if (kwp.Length >= 2)
					{
						localized[kwp[0].ToLower ().Trim()] = kwp[1];
					} 
					else if (kwp.Length == 1) 
					{
						localized[kwp[0].ToLower ().Trim()] = kwp[0];
					}
				}
			}
		}
		return localized;
	}

	public static string Get(string key)
	{
		// Null or empty keys are returned as they are, without loading the table.
		if (string.IsNullOrEmpty (key))
		{
			return key;
		}

		string result;
		if (getLocalized().TryGetValue(key.ToLower().Trim(), out result))
		{
			return result;
		}
		return key;
	}

	public static Material GetFontMaterial()
	{
		if (!fontMaterial)
		{
			var textPath = string.Format("font.{0}", GetSystemLanguage ());
			fontMaterial = (Material) Resources.Load(textPath, typeof(Material));
			if (!fontMaterial)
			{
				textPath = string.Format("font.{0}", SystemLanguage.English);
				fontMaterial = (Material) Resources.Load(textPath, typeof(Material));
			}
		}
		return fontMaterial;
	}

	public static SpriteFont GetFont()
	{
		if (font == null)
		{
			var textPath = string.Format("fontAsset.{0}", GetSystemLanguage ());
			var textAsset = (TextAsset) Resources.Load(textPath, typeof(TextAsset));
			if (!textAsset)
			{
				textPath = string.Format("fontAsset.{0}", SystemLanguage.English);
				textAsset = (TextAsset) Resources.Load(textPath, typeof(TextAsset));
			}
			font = new SpriteFont(textAsset);
		}
		return font;
	}
}
