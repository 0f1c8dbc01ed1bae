/*
 * Scrolls a queue of sprites through a small pool of moving image objects, so each new sprite
 * slides in to startPosition while the image showing slides out by heightDistance or
 * widthDistance. ScrollingSprite and Click only enqueue. Update dequeues one sprite whenever no
 * move is in progress, Show assigns positions and sprites to pool items and queues them in
 * queueMove, and Scrolling starts each queued item moving. Each pool item reports back through
 * OnFinished, which clears isMoving so Update can take the next sprite and fires onFinished once
 * the sprite queue is empty. Default and Clear reset both queues and every pool item, and Default
 * also re-shows default_sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Effect_ImageScolling : MonoBehaviour
{
    public GameObject imageMovePrefab;

    [Header("Properties")]
    public float delay;
    public bool horizontal;
    public float heightDistance;
    public float widthDistance;

    public UnityEvent onMoving;
    public UnityEvent onFinished;

    /// <summary>
    /// Holds one ImageMovePooling component per instantiated prefab; Initialize fills it once.
    /// </summary>
    List<ImageMovePooling> m_imageMoveList = new List<ImageMovePooling>();


    private Sprite default_sprite;
    private Sprite lastest_sprite;
    private bool isInitialize;
    private bool isMoving;

    public Sprite sp;

    /// <summary>
    /// Number of pool items Initialize creates; changing it after Initialize has run has no effect.
    /// </summary>
    public int limitPools = 6;
    /// <summary>
    /// When true, items move at moveSpeed or lastMoveSpeed; when false, every item uses time
    /// instead.
    /// </summary>
    public bool isUseSpeed = true;
    [Header("Eastype moving")]
    public iTween.EaseType tweenMoveingStyle = iTween.EaseType.linear;
    public float moveSpeed = 100.0f;
    [Header("Eastype last moving")]
    public iTween.EaseType tweenLastMovingStyle = iTween.EaseType.easeOutBack;
    public float lastMoveSpeed = 50.0f;

    public float time = 1;
    /// <summary>
    /// vertical is checked before horizontal, so it wins when both are set, and with neither set,
    /// movement still runs along y.
    /// </summary>
    public bool vertical = true;
    public Vector3 startPosition = new Vector3(0, 0, 0);
    public Vector3 defualtScale = new Vector3(1, 1, 1);

    /// <summary>
    /// When true, the very first sprite slides in from startPosition plus the distance; when false,
    /// Update only calls Show for it, which places it without starting a move.
    /// </summary>
    private bool startFirstScrolling = true;

    /// <summary>
    /// True until the first Show call has placed a sprite; Default and Clear set it back.
    /// </summary>
    bool isFisrt = true;

    int current_number = 1;

    /// <summary>
    /// queueSprite holds sprites waiting to be shown; queueMove holds pool items that Show has
    /// positioned and that wait for Scrolling to start them.
    /// </summary>
    Queue<Sprite> queueSprite = new Queue<Sprite>();
    Queue<ImageMovePooling> queueMove = new Queue<ImageMovePooling>();

    private void Start()
    {
        Initialize();
    }

    private void Update()
    {
        // Takes at most one sprite per frame, and only while no move is running.
        if (queueSprite.Count > 0)
        {
            if (!isMoving)
            {
                if (isFisrt)
                {
                    Sprite sprite = queueSprite.Dequeue();
                    // For the first sprite, both the default and the next sprite are set to it, so
                    // whichever pool item shows it displays that sprite.
                    SetDefualtImage(sprite);
                    SetNextImage(sprite);

                    if (startFirstScrolling)
                    {
                        Scrolling();
                    }
                    else
                    {
                        Show();
                    }

                }
                else
                {
                    Sprite sprite = queueSprite.Dequeue();
                    // Later sprites leave default_sprite as it is and only replace lastest_sprite,
                    // which Show gives to the incoming item.
                    SetDefualtImage(default_sprite);
                    SetNextImage(sprite);

                    Scrolling();
                }
            }
        }

    }

    public void Initialize()
    {
        // Guarded by isInitialize so Start, Default and Clear can all call it while the pool is
        // built only once.
        if (!isInitialize)
        {
            for (int i = 0; i < limitPools; i++)
            {
                GameObject imgMove = Instantiate(imageMovePrefab);
                imgMove.name = "imageMovePool";
                imgMove.transform.SetParent(transform);
                imgMove.transform.localScale = Vector3.one;
                imgMove.SetActive(true);

                ImageMovePooling move = imgMove.AddComponent<ImageMovePooling>();
                // Every pool item reports the end of its move to OnFinished.
                move.SetCallbackFinished(OnFinished);

                m_imageMoveList.Add(move);
            }

            isInitialize = true;
        }
    }

    /// <summary>
    /// Empties both queues and clears each pool item, then calls Show with isFisrt true, which
    /// places default_sprite on the first pool item and queues it in queueMove.
    /// </summary>
    public void Default()
    {
        Initialize();
        isFisrt = true;

        queueSprite.Clear();
        queueMove.Clear();

        // Clear all
        for (int i = 0; i < m_imageMoveList.Count; i++)
        {
            m_imageMoveList[i].Clear();
        }

        SetDefualtImage(default_sprite);

        isMoving = false;
        Show();
    }

    public void ScrollingSprite(Sprite sprite)
    {
        queueSprite.Enqueue(sprite);
    }

    /// <summary>
    /// Same reset as Default but shows nothing, so no pool item is placed until the next sprite is
    /// queued.
    /// </summary>
    public void Clear()
    {
        Initialize();
        isFisrt = true;

        queueSprite.Clear();
        queueMove.Clear();

        // Clear all
        for (int i = 0; i < m_imageMoveList.Count; i++)
        {
            m_imageMoveList[i].Clear();
        }

        isMoving = false;
    }

    /// <summary>
    /// Set staring default image
    /// </summary>
    /// <param name="sprite"></param>
    public void SetDefualtImage(Sprite sprite)
    {
        default_sprite = sprite;
    }

    /// <summary>
    /// Set final using sprite
    /// </summary>
    /// <param name="sprite"></param>
    public void SetNextImage(Sprite sprite)
    {
        lastest_sprite = sprite;
    }

    /// <summary>
    /// Process scrolling image
    /// </summary>
    void Scrolling()
    {
        // Show fills queueMove first; if it added nothing, no coroutine or move starts.
        Show();


        if (queueMove.Count > 0)
        {
            // onMoving is raised after the same delay given to each item, so it lines up with the
            // moves starting.
            StartCoroutine(OnMoving());

            // The counter never advances: the loop runs until Dequeue has emptied queueMove, so
            // each queued item is started once.
            for (int i = 0; i < queueMove.Count;)
            {
                ImageMovePooling imageMove = queueMove.Dequeue();

                // While more sprites wait, items use moveSpeed and tweenMoveingStyle; the last
                // sprite of a run uses lastMoveSpeed and tweenLastMovingStyle, by default linear
                // at 100 for intermediate images and easeOutBack at 50 for the final one.
                if (queueSprite.Count >= 1)
                {
                    if (isUseSpeed)
                    {
                        imageMove.SetSpeed(isUseSpeed, moveSpeed);
                    }
                    else
                    {
                        imageMove.SetTime(time);
                    }

                    imageMove.SetEaseType(tweenMoveingStyle);
                }
                else
                {
                    if (isUseSpeed)
                    {
                        imageMove.SetSpeed(isUseSpeed, lastMoveSpeed);
                    }
                    else
                    {
                        imageMove.SetTime(time);
                    }


                    imageMove.SetEaseType(tweenLastMovingStyle);
                }

                if (!imageMove.IsPrevious)
                {
                    imageMove.Hide();
                }

                imageMove.SetDelay(delay);
                imageMove.Move();
            }


        }

    }

    /// <summary>
    /// Process show image
    /// </summary>
    void Show()
    {
        // Does nothing while a move is running, so positions are never reassigned mid-move.
        if (!isMoving)
        {
            for (int i = 0; i < m_imageMoveList.Count; i++)
            {
                // By default the outgoing path runs from startPosition to startPosition minus the
                // distance; with startPosition (0,0,0) and heightDistance 100 on the vertical
                // axis, that is y 0 to -100.
                Vector3 formPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z);
                Vector3 toPosition;

                if (vertical)
                {
                    toPosition = new Vector3(startPosition.x, startPosition.y - heightDistance, startPosition.z);
                }
                else if (horizontal)
                {
                    toPosition = new Vector3(startPosition.x - widthDistance, startPosition.y, startPosition.z);
                }
                else
                {
                    toPosition = new Vector3(startPosition.x, startPosition.y - heightDistance, startPosition.z);
                }


                // Fix for first position or last position
                if (isFisrt)
                {
                    // With startFirstScrolling, the first image instead enters from startPosition
                    // plus the distance, for example y 100 to 0.
                    if (startFirstScrolling)
                    {
                        if (vertical)
                        {
                            toPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z);
                            formPosition = new Vector3(startPosition.x, startPosition.y + heightDistance, startPosition.z);
                        }
                        else if (horizontal)
                        {
                            toPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z);
                            formPosition = new Vector3(startPosition.x + widthDistance, startPosition.y, startPosition.z);
                        }
                        else
                        {
                            toPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z);
                            formPosition = new Vector3(startPosition.x, startPosition.y + heightDistance, startPosition.z);
                        }
                    }



                    // Only the first pool item is handled on the first call: after placing it, the
                    // method returns, skipping the incoming-item loop and leaving isMoving false.
                    if (!queueMove.Contains(m_imageMoveList[i]))
                    {
                        if (!startFirstScrolling)
                        {
                            m_imageMoveList[i].SetPrevious();
                        }

                        m_imageMoveList[i].SetFormPosition(formPosition);
                        m_imageMoveList[i].SetToPosition(toPosition);
                        m_imageMoveList[i].Show(default_sprite);

                        queueMove.Enqueue(m_imageMoveList[i]);
                    }


                    isFisrt = false;
                    isMoving = false;

                    return;
                }
                else
                {

                    // Items still showing and at rest become the outgoing images; they are marked
                    // with SetPrevious and given the outgoing path.
                    if (m_imageMoveList[i].IsShowing && !m_imageMoveList[i].IsMoving)
                    {

                        m_imageMoveList[i].SetPrevious();
                        m_imageMoveList[i].SetFormPosition(formPosition);
                        m_imageMoveList[i].SetToPosition(toPosition);

                        if (!queueMove.Contains(m_imageMoveList[i]))
                        {
                            queueMove.Enqueue(m_imageMoveList[i]);
                        }

                    }

                }
            }

            // Prepare last postion
            for (int i = 0; i < m_imageMoveList.Count; i++)
            {
                // Picks the first item that is neither moving nor showing as the incoming image
                // and gives it lastest_sprite and the path from startPosition plus the distance
                // back to startPosition; break keeps it to one incoming item per call.
                if (!m_imageMoveList[i].IsMoving && !m_imageMoveList[i].IsShowing)
                {
                    Vector3 formPosition;
                    Vector3 toPosition;

                    if (vertical)
                    {
                        formPosition = new Vector3(startPosition.x, startPosition.y + heightDistance, startPosition.z);
                        toPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z);
                    }
                    else if (horizontal)
                    {
                        formPosition = new Vector3(startPosition.x + widthDistance, startPosition.y, startPosition.z);
                        toPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z);
                    }
                    else
                    {
                        formPosition = new Vector3(startPosition.x, startPosition.y + heightDistance, startPosition.z);
                        toPosition = new Vector3(startPosition.x, startPosition.y, startPosition.z);
                    }

                    m_imageMoveList[i].SetFirst();
                    m_imageMoveList[i].SetFormPosition(formPosition);
                    m_imageMoveList[i].SetToPosition(toPosition);


                    m_imageMoveList[i].Show(lastest_sprite);

                    // Scale is set to defualtScale only when IsPrevious is false for this item.
                    if (!m_imageMoveList[i].IsPrevious)
                    {
                        m_imageMoveList[i].transform.localScale = defualtScale;
                    }

                    if (!queueMove.Contains(m_imageMoveList[i]))
                    {
                        queueMove.Enqueue(m_imageMoveList[i]);
                    }

                    break;
                }
            }

            // Set after both loops, so Update waits until an item calls OnFinished.
            isMoving = true;
        }
    }

    /// <summary>
    /// Called by each pool item when its move ends; it clears isMoving so Update can dequeue again,
    /// and raises onFinished only when no sprites are left waiting.
    /// </summary>
    public void OnFinished()
    {
        isMoving = false;

        if (queueSprite.Count <= 0)
        {
            onFinished.Invoke();
        }
    }

    public IEnumerator OnMoving()
    {
        yield return new WaitForSeconds(delay);

        if (onMoving != null)
        {
            onMoving.Invoke();
        }
    }


    public void Click()
    {
        ScrollingSprite(sp);
    }
}
