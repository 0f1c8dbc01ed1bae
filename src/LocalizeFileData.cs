/*
 * Serializable pairing of a language code with its LocalizationText asset.
 */
using System;
using UnityEngine;

[Serializable]
internal class LocalizeFileData
{
	[SerializeField]
	internal string lang;

	[SerializeField]
	internal LocalizationText file;

	internal LocalizeFileData(LocalizationText _file, string _lang)
	{
		lang = _lang;
		file = _file;
	}
}
