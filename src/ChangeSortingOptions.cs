using UnityEngine;

// The canvas sorting layer and order that DropdownCanvasLayer gives a dropdown's list and blocker.
public class ChangeSortingOptions : MonoBehaviour {
	public string sortingLayerName = "Default";
	public int sortingLayerOrder;
}
