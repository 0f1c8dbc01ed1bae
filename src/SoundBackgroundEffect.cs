/*
 * Plays one of two sound effects after a delay, choosing between them by reading a bool parameter
 * on the Animator held by the required AnimatorEvent component. Each click handler walks the
 * Animator's parameters in order, and whichever of "active" or a true "show" it meets first
 * decides the sound. For "active", true picks sound_sfx with delay and false picks sound_sfx2 with
 * delay2. For "show", the m_state counter alternates the two sounds. The two public handlers share
 * this logic and the counter, and differ only in which AssetGameManager playback call their
 * coroutine makes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AnimatorEvent))]
public class SoundBackgroundEffect : MonoBehaviour
{
    /// <summary>
    /// With the default 1, a true "show" always plays sound_sfx; with any other value it alternates
    /// sound_sfx and sound_sfx2.
    /// </summary>
    public int stateCount = 1;
    public float delay;
    public float delay2;
    public string sound_sfx = string.Empty;
    public string sound_sfx2 = string.Empty;

    private AnimatorEvent animEvnt;
    /// <summary>
    /// Starts at 1 and is only ever 1 or 2 after a handler returns, so it records whether the next
    /// "show" click plays the first or the second sound.
    /// </summary>
    private int m_state = 1;

    private void Awake()
    {
        animEvnt = GetComponent<AnimatorEvent>();
    }

    public void OnClickedPlaySound()
    {
        AnimatorControllerParameter[] param = animEvnt.anim.parameters;
        animEvnt.gameObject.SetActive(true);
        for (int i = 0; i < param.Length; i++)
        {

            // A matched "active" parameter ends the search whatever its value, so a "show"
            // parameter later in the list is never read.
            if (param[i].name == "active")
            {
                bool active = animEvnt.anim.GetBool("active");
                if (active)
                {
                    StartCoroutine(PlaySound(sound_sfx, delay));
                }
                else
                {
                    StartCoroutine(PlaySound(sound_sfx2, delay2));
                }

                break;
            }
            else if (param[i].name == "show")
            {
                // When "show" is false nothing plays and the loop keeps going, so an "active"
                // parameter further down the list can still choose a sound.
                bool active = animEvnt.anim.GetBool("show");
                if (active)
                {
                    // Worked case with stateCount 2: the first click moves m_state from 1 to 2 and
                    // plays sound_sfx, and the next finds 2, resets it to 1 and plays sound_sfx2.
                    if (m_state < 2)
                    {
                        m_state++;
                        StartCoroutine(PlaySound(sound_sfx, delay));
                        // Putting the counter straight back to 1 keeps the second branch out of
                        // reach, so only sound_sfx plays.
                        if (stateCount == 1)
                        {
                            m_state = 1;
                        }
                        Debug.Log("SHOW 1 : "+ m_state);
                    }
                    else
                    {
                        m_state = 1;
                        Debug.Log("SHOW 2");
                        StartCoroutine(PlaySound(sound_sfx2, delay2));
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same selection as OnClickedPlaySound, sharing m_state, but it goes through PlayReuseSound
    /// and does not log.
    /// </summary>
    public void OnClickedPlaySoundReuse()
    {
        AnimatorControllerParameter[] param = animEvnt.anim.parameters;
        animEvnt.gameObject.SetActive(true);
        for (int i = 0; i < param.Length; i++)
        {
            if (param[i].name == "active")
            {
                bool active = animEvnt.anim.GetBool("active");
                if (active)
                {
                    StartCoroutine(PlayReuseSound(sound_sfx, delay));
                }
                else
                {
                    StartCoroutine(PlayReuseSound(sound_sfx2, delay2));
                }

                break;
            }
            else if (param[i].name == "show")
            {
                bool active = animEvnt.anim.GetBool("show");
                if (active)
                {
                    if (m_state < 2)
                    {
                        m_state++;
                        StartCoroutine(PlayReuseSound(sound_sfx, delay));
                        if (stateCount == 1)
                        {
                            m_state = 1;
                        }
                    }
                    else
                    {
                        m_state = 1;
                        StartCoroutine(PlayReuseSound(sound_sfx2, delay2));
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Waits in scaled time, so the sound comes later when Time.timeScale is below 1; if this
    /// GameObject is deactivated or destroyed during the wait, the sound never plays.
    /// </summary>
    private IEnumerator PlaySound(string sound, float delay)
    {
        yield return new WaitForSeconds(delay);
        AssetGameManager.Instance.PlaySoundSFX(sound);
    }
    private IEnumerator PlayReuseSound(string sound, float delay)
    {
        yield return new WaitForSeconds(delay);
        AssetGameManager.Instance.PlayReuseSoundSFX(sound);
    }
}
