/*
 * Runs an in-game options menu whose buttons fly in and out one after another. It also plays
 * feedback animations for going to the lobby, standing up and muting. Open calls TweenOpenOption,
 * which moves each queued button between matching start and target slots with delays staggered by
 * 0.02 seconds. Close calls TweenCloseOption, which moves the buttons back out in reverse.
 * index_option is shared by the two: opening leaves it on the last slot used, and closing walks
 * the slots back down from there. isSitting decides whether the stand button appears.
 * isPlayStandAnimation keeps a stand animation from restarting until Close clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIMenuOption : MonoBehaviour 
{
    public Text stand_txt;
    public Text lobby_txt;
    public Text sound_txt;
    public Text guide_txt;
    public GameObject option_offset_obj;
    public GameObject close_btn;

    [Header("Queue button need to show")]
    public Effect_Move[] queueButtonsShow;

    [Header("Area Button")]
    public GameObject option_area_btn;
    public GameObject lobby_area_btn;
    public GameObject stand_area_btn;
    public GameObject guide_area_btn;
    public GameObject mute_area_btn;

    [Header("Mute Volume (for streaming)")]
    public GameObject muteVolume_icon;
    public Text muteVolume_txt;
    /// <summary>
    /// Captured in Awake before any tween runs, so muting can restore the icon's full size first.
    /// </summary>
    private Vector3 muteVolume_default_scale;

    [Header("Correct Mask")]
    public Animator correctGoToLobby_anim;
    public Animator correctStanding_anim;

    [Header("Start Position")]
    public Vector3[] starts_position;
    [Header("Target Position")]
    public Vector3[] targets_position;

    private Hashtable m_htTween = new Hashtable();
    private bool isGoToLobby = false;
    private bool isStanding = false;
    private bool isOpenOption = false;
    private bool muteVolume = false;
    private Text[] m_texts;

    /// <summary>
    /// Set when a stand animation starts. Only Close or a waitAnimation call clears it.
    /// </summary>
    private bool isPlayStandAnimation = false;

    public bool IsOpen { get { return isOpenOption; } }
    public bool MuteVolume { get { return muteVolume; } }

    private float m_moveInDelay = 0f;
    private float m_moveOutDelay = 0f;
    private float moveInDelay = 0.02f;
    private float moveOutDelay = 0.02f;
    /// <summary>
    /// Number of the last slot used when opening. TweenCloseOption counts it down.
    /// </summary>
    int index_option = 0;

    private bool isSitting = false;

    private void Awake()
    {
        close_btn.SetActive(false);
        correctGoToLobby_anim.gameObject.SetActive(false);
        correctStanding_anim.gameObject.SetActive(false);
        muteVolume_default_scale = muteVolume_icon.transform.localScale;
        muteVolume_icon.SetActive(false);
        lobby_area_btn.SetActive(false);
        stand_area_btn.SetActive(false);
        guide_area_btn.SetActive(false);
        mute_area_btn.SetActive(false);
    }

    private void Start()
    {
        // Labels are loaded through TextManager only in the normal run mode.
        if (GameManager.Instance.runMode == GameManager.RunModeType.NORMAL)
        {
            m_texts = new Text[4];
            m_texts[0] = stand_txt;
            m_texts[1] = lobby_txt;
            m_texts[2] = sound_txt;
            m_texts[3] = guide_txt;

            TextManager.LoadAllText(m_texts);
        }
    }

    /// <summary>
    /// Disable button action "Stand" for enabled and close Menu for waiting to Activate Animation and close Menu
    /// </summary>
    public void DisableStandButton()
    {
        // While a stand animation plays, Close is left to the call that the animation already
        // scheduled with Invoke.
        if (!isPlayStandAnimation)
        {
            Close();
        }
        isSitting = false;
    }

    /// <summary>
    /// Enable button action "Stand"
    /// </summary>
    public void EnableStandButton()
    {
        isSitting = true;
    }

    /// <summary>
    /// Both branches show the lobby mask, fire its "On" or "Off" trigger and close the menu 0.25
    /// seconds later through Invoke by method name.
    /// </summary>
    public void ActivateGoToLobby(bool isGoToLobby)
    {
        if (isGoToLobby)
        {
            isGoToLobby = true;
            correctGoToLobby_anim.gameObject.SetActive(true);
            correctGoToLobby_anim.SetTrigger("On");
            Invoke("Close", 0.25f);
        }
        else
        {
            isGoToLobby = false;
            correctGoToLobby_anim.gameObject.SetActive(true);
            correctGoToLobby_anim.SetTrigger("Off");
            Invoke("Close", 0.25f);
        }
    }

    /// <summary>
    /// Without waitAnimation, a second call made while an animation plays does nothing. For
    /// example, ActivateStand(true) followed by ActivateStand(false) shows only "On" until Close
    /// runs. waitAnimation true forces the new trigger to play.
    /// </summary>
    public void ActivateStand(bool isStanding, bool waitAnimation = false)
    {
        if (isStanding)
        {
            this.isStanding = true;
            if (waitAnimation)
            {
                this.isPlayStandAnimation = false;
            }
            if (!isPlayStandAnimation)
            {
                isPlayStandAnimation = true;
                correctStanding_anim.gameObject.SetActive(true);
                correctStanding_anim.SetTrigger("On");
                Invoke("Close", 0.25f);
            }
        }
        else
        {
            this.isStanding = false;
            if (waitAnimation)
            {
                this.isPlayStandAnimation = false;
            }
            if (!isPlayStandAnimation)
            {
                isPlayStandAnimation = true;
                correctStanding_anim.gameObject.SetActive(true);
                correctStanding_anim.SetTrigger("Off");
                Invoke("Close", 0.25f);
            }
        }
    }

    /// <summary>
    /// iTween.Stop cancels any running scale tween before a new one starts. Muting resets the icon
    /// to its stored scale and grows it from zero over 0.2 seconds. Unmuting shrinks it to zero.
    /// The icon stays active either way.
    /// </summary>
    public void ActivateMuteVolume(bool mute)
    {
        if (mute)
        {
            muteVolume = mute;
            muteVolume_txt.text = TextManager.GetText("ui_option_off_sound_vj");
            muteVolume_icon.transform.localScale = muteVolume_default_scale;
            iTween.Stop(muteVolume_icon.gameObject);
            m_htTween.Clear();
            m_htTween.Add("x", 0);
            m_htTween.Add("y", 0);
            m_htTween.Add("easeType", iTween.EaseType.easeOutBack);
            m_htTween.Add("time", 0.2);
            iTween.ScaleFrom(muteVolume_icon.gameObject, m_htTween);
            FENRARIXHelper.SetActive(muteVolume_icon, true);
        }
        else
        {
            muteVolume = mute;
            muteVolume_txt.text = TextManager.GetText("ui_option_on_sound_vj");
            iTween.Stop(muteVolume_icon.gameObject);
            m_htTween.Clear();
            m_htTween.Add("x", 0);
            m_htTween.Add("y", 0);
            m_htTween.Add("easeType", iTween.EaseType.easeOutBack);
            m_htTween.Add("time", 0.2);
            iTween.ScaleTo(muteVolume_icon.gameObject, m_htTween);
            FENRARIXHelper.SetActive(muteVolume_icon, true);
        } 
    }

    /// <summary>
    /// Only checks whether the button is the stand button. The sitting state is tested by the
    /// caller.
    /// </summary>
    private bool CheckIsStandButtonAndSitting(GameObject button)
    {
        if (button != null && stand_area_btn != null)
        {
            if (button == stand_area_btn)
            {
                return true;
            }
        }
        return false;
    }

    private void TweenOpenOption()
    {
        index_option = 0;
        m_moveInDelay = 0f;
        foreach (Effect_Move effectMove in queueButtonsShow)
        {
            // When the player is not seated, the stand button is skipped entirely, so it uses
            // neither a slot nor a delay step.
            if (effectMove.gameObject != null && CheckIsStandButtonAndSitting(effectMove.gameObject))
            {
                if (!isSitting)
                {
                    continue;
                }
            }
                

            effectMove.transform.localScale = Vector3.one;
            // starts_position and targets_position need at least as many entries as there are
            // buttons shown.
            effectMove.SetPathPosition(starts_position[index_option], targets_position[index_option]);
            effectMove.SetDelay(m_moveInDelay);
            effectMove.MoveIn();
            m_moveInDelay += moveInDelay;
            index_option++;
        }
        // Steps back from one past the end to the last slot used. For example, 5 buttons with the
        // stand button skipped use slots 0 to 3 and leave 3 here.
        index_option--;
    }

    private void TweenCloseOption()
    {
        m_moveOutDelay = 0f;
        // Walks the buttons from last to first, giving each the next lower slot until index_option
        // drops below 0. This loop does not skip the stand button. With 5 buttons and index_option
        // 3, buttons 4 down to 1 move out through slots 3 to 0, and button 0 is not moved.
        for (int i = queueButtonsShow.Length - 1; i >= 0; i--)
        {
            if (index_option < 0)
                return;
            
            queueButtonsShow[i].transform.localScale = Vector3.one;
            queueButtonsShow[i].SetPathPosition(starts_position[index_option], targets_position[index_option]);
            queueButtonsShow[i].SetDelay(m_moveOutDelay);
            queueButtonsShow[i].MoveOut();
            m_moveOutDelay += moveOutDelay;
            index_option--;
        }
    }

    public void EnableOption()
    {
        FENRARIXHelper.SetActive(option_offset_obj, true);
    }

    public void DisableOption()
    {
        FENRARIXHelper.SetActive(option_offset_obj, false);
    }

    public void Open()
    {
        if (!isOpenOption)
        {
            isOpenOption = true;
            close_btn.SetActive(true);
            TweenOpenOption();
        }
    }

    public void Close()
    {
        if (isOpenOption)
        {
            // Clearing the flag lets the next ActivateStand play its animation. The stand mask
            // stays visible while the player is seated.
            isPlayStandAnimation = false;
            isOpenOption = false;
            if (!isSitting)
            {
                correctStanding_anim.gameObject.SetActive(false);
            }
            close_btn.SetActive(false);
            TweenCloseOption();
        }
    }

    public void OnClickOption()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
        if (isOpenOption)
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    public void OnClickedClose()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
        Close();
    }

    public void OnClickedOpenCloseVolume()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
        // Flips the stored flag and plays the matching icon tween and label.
        if (muteVolume)
        {
            muteVolume = false;
            ActivateMuteVolume(muteVolume);
        }
        else
        {
            muteVolume = true;
            ActivateMuteVolume(muteVolume);
        }
    }

}
