/*
 * Swaps between an idle object and a pressed object to show a button's state. Pointer down shows
 * the pressed object unless holdClick is set or a drag is in progress, and pointer up restores the
 * idle one. A click flashes the pressed object for 0.1 seconds through the SwipeButton coroutine
 * and then invokes onClicked. Enabling or disabling the component resets it to the idle look, so a
 * button hidden mid-press does not come back stuck pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIButtonSwitch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public GameObject idleObject;
    public GameObject pressObject;

    public bool holdClick;
   
    public UnityEvent onClicked;

    bool isDragging;


    void OnDisable()
    {
        if (idleObject != null)
            idleObject.SetActive(true);
        if (pressObject != null)
            pressObject.SetActive(false);
    }

    void OnEnable()
    {
        if (idleObject != null)
            idleObject.SetActive(true);
        if (pressObject != null)
            pressObject.SetActive(false);
    }

    #region EventHandler
    /// <summary>
    /// With holdClick set, pointer down never shows the pressed object; the 0.1 second click flash
    /// is then the only pressed feedback.
    /// </summary>
    public void OnPointerDown(PointerEventData data)
    {
        if (!holdClick)
        {
            if (!data.dragging)
            {
               
                OnPress();
            }

        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        OnNormal();
    }

    public void OnPointerClick(PointerEventData data)
    {
        OnClicked();
    }
    #endregion

    void Awake()
    {

    }
    
    // Use this for initialization
    void Start()
    {
        if (pressObject != null)
            pressObject.gameObject.SetActive(false);

    }

    public void AddClickedEvent(UnityAction action)
    {
        onClicked.AddListener(action);
    }
    // Update is called once per frame
    void Update()
    {
       
    }

    public void OnNormal()
    {
        if (idleObject != null)
        {
            idleObject.SetActive(true);

        }

        if (pressObject != null)
        {
            pressObject.SetActive(false);

        }
    }

    public void OnPress()
    {

        if (idleObject != null)
        {
            idleObject.SetActive(false);

        }

        if (pressObject != null)
        {
            pressObject.SetActive(true);

        }

    }

    public void OnClicked()
    {
        // Unity will not start a coroutine on an inactive GameObject, so both the flash and the
        // listeners are skipped when this object's own active flag is off.
        if (gameObject.activeSelf == true)
        {
            // Stopping by name before restarting makes a quick second click restart the flash
            // rather than run two overlapping ones. The string form is used in both calls because
            // StopCoroutine(string) only stops coroutines that were started by name.
            StopCoroutine("SwipeButton");
            StartCoroutine("SwipeButton");

            if (onClicked != null)
            {
                onClicked.Invoke();
            }
        }
    }

    private IEnumerator SwipeButton()
    {
        if (idleObject != null)
        {
            idleObject.SetActive(false);
        }

        if (pressObject != null)
        {
            pressObject.SetActive(true);
        }

        yield return new WaitForSeconds(0.1f);

        if (idleObject != null)
        {
            idleObject.SetActive(true);
        }

        if (pressObject != null)
        {
            pressObject.SetActive(false);
        }
    }


}
