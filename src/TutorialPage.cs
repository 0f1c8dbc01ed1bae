/*
 * Describes one tutorial step and switches its objects in and out. Init, run from
 * TutorialController.Initialize, gives each show object with enableCanvas a Canvas with
 * overrideSorting on the "UI" sorting layer at sortLayer, and records each sprite's original
 * sorting layer and order. Show activates the objects and raises their canvases and sprites to
 * sortLayer so they draw above the rest of the scene, then invokes onShow. Hide reverses this,
 * deactivating objects unless alwayShow is set and restoring the recorded sprite sorting.
 * DisableObject deactivates a separate list of objects.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class TutorialPage
{
    public int indexPage;
    public string namePage = "idle";
    public TutorialObject[] showObjects;
    public TutorialObject[] disableObjects;

    public UnityEvent onShow;
    public UnityEvent onHide;

    /// <summary>
    /// Must run before Show and Hide, because Show does not set the canvas sorting layer name and
    /// Hide restores only what this method recorded.
    /// </summary>
    public void Init()
    {
        if (showObjects != null && showObjects.Length > 0)
        {
            foreach (var item in showObjects)
            {
                //**********************************************
                if (item.tutorialObject != null)
                {
                    // With no canvas assigned, the object's own Canvas is reused if it has one,
                    // and one is added if not; both paths apply the same settings.
                    if (item.canvas == null && item.enableCanvas)
                    {
                        if (item.tutorialObject.GetComponent<Canvas>() == null)
                        {
                            item.canvas = item.tutorialObject.AddComponent<Canvas>();
                            item.canvas.pixelPerfect = false;
                            item.canvas.overrideSorting = true;
                            item.canvas.sortingLayerName = "UI";
                            item.canvas.sortingOrder = item.sortLayer;
                        }
                        else
                        {
                            item.canvas = item.tutorialObject.GetComponent<Canvas>();
                            item.canvas.pixelPerfect = false;
                            item.canvas.overrideSorting = true;
                            item.canvas.sortingLayerName = "UI";
                            item.canvas.sortingOrder = item.sortLayer;
                        }
                    }
                    else if (item.canvas != null && item.enableCanvas)
                    {
                        // An assigned canvas is replaced by the object's own Canvas when one is
                        // attached; otherwise the assigned canvas is kept.
                        var ownCanvas = item.tutorialObject.GetComponent<Canvas>();
                        if (ownCanvas != null)
                        {
                            item.canvas = ownCanvas;
                        }
                        item.canvas.pixelPerfect = false;
                        item.canvas.overrideSorting = true;
                        item.canvas.sortingLayerName = "UI";
                        item.canvas.sortingOrder = item.sortLayer;
                    }
                }
                //**********************************************
                if (item.spriteRenderer != null)
                {
                    // Captured once here; a sprite that Init never reached is restored by Hide to
                    // the field defaults, "Defualt" and 0.
                    item.mDefualtSortName = item.spriteRenderer.sortingLayerName;
                    item.mDefualtSortLayer = item.spriteRenderer.sortingOrder;
                }


            }
        }
    }
    public void Show()
    {
        if (showObjects != null && showObjects.Length > 0)
        {
            foreach (var item in showObjects)
            {
                //**********************************************
                if (item.tutorialObject != null)
                {
                    item.tutorialObject.SetActive(true);
                    // overrideSorting is switched back on here because Hide turns it off.
                    if (item.canvas != null && item.enableCanvas)
                    {
                        item.canvas.pixelPerfect = false;
                        item.canvas.overrideSorting = true;
                        item.canvas.enabled = true;
                        item.canvas.sortingOrder = item.sortLayer;
                    }
                }
                //**********************************************
                if (item.spriteRenderer != null)
                {
                    // The sorting layer is written on every Show, since Hide puts back the
                    // recorded layer.
                    item.spriteRenderer.sortingLayerName = "UI";
                    item.spriteRenderer.sortingOrder = item.sortLayer;
                }

            }
        }

        if (onShow != null)
        {
            onShow.Invoke();
        }
    }
    /// <summary>
    /// The default true skips onHide; only an explicit false invokes it, and
    /// TutorialController.HideAll calls Hide with the default.
    /// </summary>
    public void Hide(bool withOutCallback = true)
    {
        if (showObjects != null && showObjects.Length > 0)
        {
            foreach (var item in showObjects)
            {
                // Objects without alwayShow are deactivated only if they are currently active, but
                // their sprite sorting is restored either way.
                if (item.alwayShow == false)
                {
                    //**********************************************
                    if (item.tutorialObject != null && item.tutorialObject.activeSelf)
                    {
                        if (item.enableCanvas)
                        {
                            item.canvas.overrideSorting = false;
                        }
                        item.tutorialObject.SetActive(false);
                    }
                    //**********************************************
                    if (item.spriteRenderer != null)
                    {
                        item.spriteRenderer.sortingLayerName = item.mDefualtSortName;
                        item.spriteRenderer.sortingOrder = item.mDefualtSortLayer;
                    }
                }
                else
                {
                    // alwayShow objects stay active; only the canvas override is dropped so they
                    // go back to their normal draw order.
                    if (item.tutorialObject != null && item.canvas != null)
                    {
                        if (item.enableCanvas)
                        {
                            //**********************************************
                            if (item.canvas.overrideSorting)
                            {
                                item.canvas.overrideSorting = false;
                            }
                        }
                    }
                    //**********************************************
                    if (item.spriteRenderer != null)
                    {
                        item.spriteRenderer.sortingLayerName = item.mDefualtSortName;
                        item.spriteRenderer.sortingOrder = item.mDefualtSortLayer;
                    }
                }

            }
        }

        if (withOutCallback == false)
        {
            if (onHide != null)
            {
                onHide.Invoke();
            }
        }
    }
    /// <summary>
    /// TutorialController calls this just before Show for the page it is opening; nothing in this
    /// class reactivates these objects.
    /// </summary>
    public void DisableObject()
    {
        if (disableObjects != null && disableObjects.Length > 0)
        {
            foreach (var item in disableObjects)
            {
                item.tutorialObject.SetActive(false);
            }
        }
    }
}
