/*
 * Keeps one global key-to-text dictionary for the current language. LoadLocalizeText pairs a key
 * asset with a language asset entry by entry, and LoadAssetBundleText reads both assets from asset
 * bundles under the persistent data path. GetText looks a key up, turns a literal backslash-n into
 * a newline and fills {n} placeholders. The scene helpers use each tagged component's current text
 * as the key, replace it with the lookup and untag the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FENRARIX.AssetBundles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class TextManager
{
	private static Dictionary<string, string> textList = new Dictionary<string, string>();

	/// <summary>
	/// Mirrors textList's keys. The first load of a key wins, and later duplicates are logged and
	/// skipped.
	/// </summary>
	private static HashSet<string> loadedKey = new HashSet<string>();

	private const string setting_LocalizeTextTag = "LocalizeText";

	private const string setting_LocalizeTMPTag = "LocalizeTMP";

	private const string setting_Untagged = "Untagged";

	/// <summary>
	/// Selects both the bundle file name and the asset name ("th" loads th.asset).
	/// </summary>
	public static string currentLanguage = "th";

	public static void LoadLocalizeText(LocalizationText _key, LocalizationText _value)
	{
		// Entry i of _key pairs with entry i of _value, so _value needs at least as many entries
		// as _key.
		for (int i = 0; i < _key.textList.Length; i++)
		{
			if (!loadedKey.Contains(_key.textList[i]))
			{
				textList.Add(_key.textList[i], _value.textList[i]);
				loadedKey.Add(_key.textList[i]);
			}
			else
			{
				Debug.Log("Duplicate Key : " + _key.textList[i]);
			}
		}
	}

	public static IEnumerator LoadAssetBundleText()
	{
		string assetBundlePath = "file://" + Application.persistentDataPath + "/" + FENRARIXAssetBundleManager.Platform + "/localization/";
		WWW www = new WWW(assetBundlePath + "key");
		yield return www;
		AssetBundle _keyBundle = www.assetBundle;
		LocalizationText _keyAsset = _keyBundle.LoadAsset<LocalizationText>("key.asset");
		// Unload(false) frees the bundle but keeps the already loaded asset usable.
		_keyBundle.Unload(false);
		www.Dispose();
		www = new WWW(assetBundlePath + currentLanguage);
		yield return www;
		AssetBundle _textBundle = www.assetBundle;
		LocalizationText _textAsset = _textBundle.LoadAsset<LocalizationText>(currentLanguage + ".asset");
		_textBundle.Unload(false);
		www.Dispose();
		if (_keyAsset != null)
		{
			LoadLocalizeText(_keyAsset, _textAsset);
		}
	}

	public static string GetText(string _key, string _parameter0 = "", string _parameter1 = "", string _parameter2 = "")
	{
		string value;
		// A missing key is logged and yields an empty string, never null.
		textList.TryGetValue(_key, out value);
		if (value == null)
		{
			Debug.Log("Key : " + _key + " Not Found.");
			return string.Empty;
		}
		value = value.Replace("\\n", "\n");
		value = value.Replace("{0}", _parameter0);
		value = value.Replace("{1}", _parameter1);
		value = value.Replace("{2}", _parameter2);
		return value;
	}

	public static string GetText(string _key, params string[] _parameter)
	{
		textList.TryGetValue(_key, out var value);
		if (value == null)
		{
			Debug.Log("Key : " + _key + " Not Found.");
			return string.Empty;
		}
		value = value.Replace("\\n", "\n");
		int num = 0;
		// Fills {0}, {1} and so on in order and stops at the first missing index. For example,
		// "{0} of {1}" with ("3","5") gives "3 of 5", while a "{2}" with no "{1}" is left as is.
		// Each placeholder reached needs a matching argument.
		while (true)
		{
			string oldValue = "{" + num + "}";
			int num2 = value.IndexOf(oldValue);
			if (num2 >= 0)
			{
				value = value.Replace(oldValue, _parameter[num]);
				num++;
				continue;
			}
			break;
		}
		return value;
	}

	public static void LoadAllSceneText()
	{
		// The component's current text is the lookup key, so an unknown key blanks the label.
		GameObject[] array = GameObject.FindGameObjectsWithTag("LocalizeText");
		for (int i = 0; i < array.Length; i++)
		{
			Text component = array[i].GetComponent<Text>();
			string text = GetText(component.text);
			if (text != null)
			{
				component.text = text.Replace("\\n", "\n");
			}
			// Untagging means a later call skips labels already localized.
			component.gameObject.tag = "Untagged";
		}
		array = GameObject.FindGameObjectsWithTag("LocalizeTMP");
		for (int j = 0; j < array.Length; j++)
		{
			TMP_Text component2 = array[j].GetComponent<TMP_Text>();
			string text2 = GetText(component2.text).Replace("\\n", "\n");
			if (text2 != null)
			{
				component2.text = text2;
			}
			component2.gameObject.tag = "Untagged";
		}
	}

	/// <summary>
	/// Same replace-and-untag step as LoadAllSceneText, for caller-supplied components; either
	/// array may be null.
	/// </summary>
	public static void LoadAllText(Text[] _texts, TMP_Text[] _tmps = null)
	{
		if (_texts != null)
		{
			for (int i = 0; i < _texts.Length; i++)
			{
				Text val = _texts[i];
				string text = GetText(val.text).Replace("\\n", "\n");
				if (text != null)
				{
					val.text = text;
				}
				val.gameObject.tag = "Untagged";
			}
		}
		if (_tmps == null)
		{
			return;
		}
		for (int j = 0; j < _tmps.Length; j++)
		{
			TMP_Text val2 = _tmps[j];
			string text2 = GetText(val2.text).Replace("\\n", "\n");
			if (text2 != null)
			{
				val2.text = text2;
			}
			val2.gameObject.tag = "Untagged";
		}
	}
}
