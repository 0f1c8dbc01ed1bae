/*
 * Serializable holder for one row's array of sprite indexes.
 */
using UnityEngine;

[System.Serializable]
public class ChipRowData {
	public int[] sprites_index;
}
