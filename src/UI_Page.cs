/*
 * Generic base for singleton UI pages, where T is the derived page type, so every page class has
 * its own static instance and isOpen. The instance is claimed in Awake or found on demand with
 * FindObjectOfType. The static OpenPage and ClosePage forward to the virtual Internal_OpenPage and
 * Internal_ClosePage, which derived pages extend.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Page<T> : MonoBehaviour where T : UI_Page<T>
{
    //
    // Private Var
    //
    static T _instance;

    //
    // Public Var
    //
    public static T instance
    {
        get
        {
            // A destroyed instance compares equal to null in Unity, so it is looked up again;
            // FindObjectOfType finds only active objects and returns null when there is none,
            // which the static methods log as a warning.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }

            return _instance;
        }
    }
    /// <summary>
    /// Shared by every object of type T and written only by SetActive.
    /// </summary>
    public static bool isOpen = false;

    //
    // Edit On Inspector
    //
    [SpaceAttribute(-10f)]
    [Header("Page Setting")]
    [SerializeField] Canvas canvas;
    [SerializeField] UnityEngine.UI.GraphicRaycaster raycaster;

    //
    // + Mono Behaviour +
    //
    protected virtual void Awake()
    {
        // The first page to wake keeps the slot; later copies do not replace it.
        if (_instance == null)
        {
            _instance = (T)this;
        }
    }

    //
    // Protected Method
    //
    protected virtual void SetActive(bool status)
    {
        // Without a canvas the whole GameObject is toggled; with one, only the canvas and
        // raycaster change, so the object's scripts and coroutines keep running while hidden.
        isOpen = status;
        if (canvas == null)
        {
            gameObject.SetActive(status);
        }
        else
        {
            canvas.enabled = status;

            if (raycaster != null)
                raycaster.enabled = status;
        }
    }

    //
    // Override if has additional process
    //
    protected virtual void Internal_OpenPage()
    {
        SetActive(true);
    }

    protected virtual void Internal_ClosePage()
    {
        SetActive(false);
    }

    //
    // Virtual Method
    //
    public virtual IEnumerator Initialize()
    {
        yield break;
    }

    //
    // Public Method
    //
    public static void OpenPage()
    {
        if (instance == null)
        {
            Debug.LogWarning("Page GameObject Not Found");
            return;
        }

        instance.Internal_OpenPage();
    }

    public static void ClosePage()
    {
        if (instance == null)
        {
            Debug.LogWarning("Page GameObject Not Found");
            return;
        }

        instance.Internal_ClosePage();
    }

}
