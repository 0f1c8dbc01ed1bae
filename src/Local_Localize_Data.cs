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
