using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset holding one LocalizationText per language code.
/// </summary>
public class Local_Localize_Data : ScriptableObject
{
	[SerializeField]
	private List<LocalizeFileData> localizeFiles = new List<LocalizeFileData>();

	/// <summary>
	/// Replaces the file of an existing language or appends a new entry, so each language appears
	/// at most once.
	/// </summary>
	public void Put(LocalizationText _file, string _lang)
	{
		for (int i = 0; i < localizeFiles.Count; i++)
		{
			if (localizeFiles[i].lang == _lang)
			{
				localizeFiles[i].file = _file;
				return;
			}
		}
		localizeFiles.Add(new LocalizeFileData(_file, _lang));
	}

	public LocalizationText Get(string _lang)
	{
		// An asset that no scene filled loads the texts shipped in Resources/Localization.
		if (localizeFiles.Count == 0)
		{
			LoadResourceText();
		}
		for (int i = 0; i < localizeFiles.Count; i++)
		{
			if (localizeFiles[i].lang == _lang)
			{
				return localizeFiles[i].file;
			}
		}
		// Returns null when the language is not stored.
		return null;
	}

	/// <summary>
	/// Reads one "key=text" pair a line, skipping lines that start with # or hold no key, into the
	/// "key" list and the current language's list.
	/// </summary>
	private void LoadResourceText()
	{
		List<string> _keys = new List<string>();
		List<string> _texts = new List<string>();
		foreach (string _line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
		{
			int _split = _line.IndexOf('=');
			if (_line.StartsWith("#") || _split < 1)
			{
				continue;
			}
			_keys.Add(_line.Substring(0, _split).Trim());
			_texts.Add(_line.Substring(_split + 1).Trim());
		}
		LocalizationText _keyFile = CreateInstance<LocalizationText>();
		_keyFile.textList = _keys.ToArray();
		LocalizationText _textFile = CreateInstance<LocalizationText>();
		_textFile.textList = _texts.ToArray();
		Put(_keyFile, "key");
		Put(_textFile, TextManager.currentLanguage);
	}

	public void GetAll(List<LocalizationText> result)
	{
		result.Clear();
		for (int i = 0; i < localizeFiles.Count; i++)
		{
			result.Add(localizeFiles[i].file);
		}
	}

	public void Clear()
	{
		localizeFiles.Clear();
	}
}
