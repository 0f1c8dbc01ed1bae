/*
 * When the dropdown is clicked, copies the sorting layer name and order from the
 * ChangeSortingOptions component onto every Canvas under this object and onto a scene object named
 * "Blocker", so the open list and its blocker draw on that layer. Close destroys the game object
 * of the first Canvas found under this object. The select and submit handlers do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ChangeSortingOptions))]
[RequireComponent(typeof(EventTrigger))]
public class DropdownCanvasLayer : MonoBehaviour, ISelectHandler, ISubmitHandler
{
    public SortingLayer sort;
    Canvas[] m_canvases;
    ChangeSortingOptions changeSortingOption;
    SpriteRenderer sp;

    public void OnClickedDropdown()
    {
        // The component is fetched once and then reused on later clicks.
        if (changeSortingOption == null)
        {
            // Get ChangeSortingOption component.
            changeSortingOption = this.gameObject.GetComponent<ChangeSortingOptions>();
        }
        
        // Looked up again on each call, so canvases added under this object since the last click
        // are also updated.
        m_canvases = this.gameObject.GetComponentsInChildren<Canvas>();

        foreach (Canvas can in m_canvases)
        {
            can.sortingLayerName = changeSortingOption.sortingLayerName;
            can.sortingOrder = changeSortingOption.sortingLayerOrder;
        }


        //Do same thing for Blocker
        GameObject blocker = GameObject.Find("Blocker");
        // GameObject.Find returns null when no active object has that name, and in that case the
        // blocker step is skipped.
        if (blocker != null)
        {
            Canvas blockerCanvas = blocker.GetComponent<Canvas>();
            blockerCanvas.sortingLayerName = changeSortingOption.sortingLayerName;
            blockerCanvas.sortingOrder = changeSortingOption.sortingLayerOrder;
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
    }

    public void OnSubmit(BaseEventData eventData)
    {
    }

    public void Close()
    {
        Canvas[] canvases = this.GetComponentsInChildren<Canvas>();

        if ((canvases != null) && (canvases.Length > 0))
        {
            // GetComponentsInChildren also searches this object itself, so if this object has its
            // own Canvas, that Canvas comes first.
            Destroy(canvases[0].gameObject);
        }
        
    }

}
