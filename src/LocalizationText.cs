/*
 * Ordered string list; key and language assets pair entries by index.
 */
using UnityEngine;

public class LocalizationText : ScriptableObject
{
	public string[] textList;
}
