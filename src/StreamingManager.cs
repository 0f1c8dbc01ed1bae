/*
 * Keeps a live video stream playing through a media player and shows its state as on-screen text.
 * Start hooks the player's buffering, playing, stop, prepare, time-changed, error and end events
 * to the handlers here. Playback happens only after Enable sets the switch flag, and it uses the
 * URL from SetStreamingURL. Stop, end and error events schedule a restart after verify_time
 * seconds, and each playing event starts a longer timeout restart. Update restarts the stream when
 * time-changed events stop arriving, and every restart goes through Default and then Play.
 */
using JalvaLiaLib;
using UnityEngine;
using UnityEngine.UI;

public class StreamingManager : MonoBehaviour
{
    public UniversalMediaPlayer mediaPlayer;
    public RawImage streaming_img;
    public Text status_txt;

    [SerializeField] Color pauseColor;
    [SerializeField] Color bufferingColor;
    [SerializeField] Color liveColor;
    public UIMenuOption uiOption;

    /// <summary>
    /// Seconds ProcessStartStreamingAgain waits before it restarts the stream after a stop, end or
    /// error.
    /// </summary>
    float verify_time = 3;
    /// <summary>
    /// Seconds ProcessCountdownTimeout waits after playing begins; the stream restarts unless a
    /// time-changed event with isLoadStreaming set, or Play, Default or Disable, cancels the wait
    /// first.
    /// </summary>
    float timeout = 120;

    string m_status = string.Empty;
    string url_streaming = string.Empty;

    /// <summary>
    /// True while a fresh load awaits its first time-changed event, which clears the flag and
    /// cancels both restart coroutines.
    /// </summary>
    bool isTutorial;
    bool isLoadStreaming;
    /// <summary>
    /// Set by Enable and cleared by Disable; while false, Play does nothing and the event handlers
    /// schedule no restarts.
    /// </summary>
    bool swicthOn = false;

    /// <summary>
    /// Watchdog state: each time-changed event sets the flag and zeroes the counter, and Update
    /// counts seconds from there.
    /// </summary>
    bool is_time_changing = false;
    float m_lost_sectime_change = 0;
    float limit_lost_sectime_change = 5f;

    FENRARIXSoundManager _soundManager;

    void Awake()
    {
        if (_soundManager == null)
        {
            _soundManager = FENRARIXSoundManager.Instance;
        }
    }

    void Start()
    {
        // The video mute follows the VJ mute flag, but the mute icon is lit only when all three
        // sound categories are muted.
        mediaPlayer.Mute = _soundManager.IsMuteSoundVJ;

        if (_soundManager.IsMuteSoundVJ == true && _soundManager.IsMuteSoundSFX == true && _soundManager.IsMuteSoundMusic == true)
        {
            uiOption.ActivateMuteVolume(true);
        }
        else
        {
            uiOption.ActivateMuteVolume(false);
        }

        mediaPlayer.AddBufferingEvent(HandleBuffering);
        mediaPlayer.AddPlayingEvent(OnHandlePlaying);
        mediaPlayer.AddStoppedEvent(OnHandleStoped);
        mediaPlayer.AddPreparedEvent(OnHandlePrepare);
        mediaPlayer.AddTimeChangedEvent(OnHandlePlayLiveTimeChanged);
        mediaPlayer.AddEncounteredErrorEvent(OnHandleError);
        mediaPlayer.AddEndReachedEvent(OnHandleEnd);
    }

    /// <summary>
    /// With 0.02-second frames, about 250 frames with no time-changed event push the counter to 5
    /// and call Default. Buffering, playing, stop, end and error events clear the flag, so the
    /// watchdog stays idle during them.
    /// </summary>
    void Update()
    {
        if (is_time_changing)
        {
            if (m_lost_sectime_change < limit_lost_sectime_change)
            {
                m_lost_sectime_change += Time.deltaTime * 1f;
            }
            else
            {
                m_lost_sectime_change = 0;
                is_time_changing = false;
                Default();
            }
        }
    }

    /// <summary>
    /// The coroutine is started by its name string, which is what lets StopCoroutine with the same
    /// string cancel it.
    /// </summary>
    System.Collections.IEnumerator ProcessStartStreamingAgain()
    {
        m_status += "  @@@@  ProcessStartStreamingAgain";
        UpdateStatus();

        isLoadStreaming = true;
        yield return new WaitForSeconds(verify_time);

        m_status += "  @@@ START STREAM AGAIN";
        UpdateStatus();

        Default();
    }
    System.Collections.IEnumerator ProcessCountdownTimeout()
    {
        m_status += "  @@@ ProcessCountdownTimeout";
        UpdateStatus();

        isLoadStreaming = true;
        yield return new WaitForSeconds(timeout);

        m_status += "  @@@ TIME OUT PLAY AGAIN";
        UpdateStatus();
        Default();
    }


    /// <summary>
    /// Resets the player path and cancels pending restarts; Play then restores the stored URL only
    /// when switched on, so a disabled manager keeps the file path.
    /// </summary>
    public void Default()
    {
        m_status = "Default";
        UpdateStatus();

        mediaPlayer.Path = "file://";
        StopCoroutine("ProcessStartStreamingAgain");
        StopCoroutine("ProcessCountdownTimeout");
        Play();
    }

    /// <summary>
    /// Only stores the URL for later Play calls and does not start playback.
    /// </summary>
    public void SetStreamingURL(string url)
    {
        url_streaming = url;
        mediaPlayer.Path = url_streaming;

        m_status = "SetStreamingURL : " + url_streaming;
        UpdateStatus();

        isLoadStreaming = true;
    }
    /// <summary>
    /// Flips all mute settings to the opposite of the UI's current mute state, then lets the UI
    /// toggle its own display.
    /// </summary>
    public void SwitchVolume()
    {
        if(uiOption.MuteVolume == true)
        {
            mediaPlayer.Mute = false;
            _soundManager.MuteSFX(false);
            _soundManager.MuteMusic(false);
            _soundManager.MuteVJSound(false);
            uiOption.OnClickedOpenCloseVolume();
        }
        else
        {
            mediaPlayer.Mute = true;
           _soundManager.MuteSFX(true);
            _soundManager.MuteMusic(true);
            _soundManager.MuteVJSound(true);
            uiOption.OnClickedOpenCloseVolume();
        }
    }

    /// <summary>
    /// Reloads the path from url_streaming on every call, so each restart uses the last URL set.
    /// </summary>
    public void Play()
    {
        if (swicthOn)
        {
            m_status = "Play";
            UpdateStatus();

            mediaPlayer.Path = url_streaming;
            mediaPlayer.Play();

            StopCoroutine("ProcessCountdownTimeout");
        }
    }

    public void Enable()
    {
        swicthOn = true;
    }

    public void Disable()
    {
        StopCoroutine("ProcessStartStreamingAgain");
        StopCoroutine("ProcessCountdownTimeout");
        mediaPlayer.Stop();
        swicthOn = false;
    }

    public void UpdateStatus()
    {
        status_txt.text = "สถานะ : " + m_status;
    }

    /// <summary>
    /// The countdown is stopped before it is started again, so at most one timeout is pending per
    /// playing event.
    /// </summary>
    public void OnHandlePlaying() //self event
    {
        if (!isTutorial)
        {
            m_status = "Playing";
            UpdateStatus();

            is_time_changing = false;

            isLoadStreaming = true;

            StopCoroutine("ProcessCountdownTimeout");
            if (swicthOn)
            {
                StartCoroutine("ProcessCountdownTimeout");
                streaming_img.color = new Color(1, 1, 1);
                FENRARIXHelper.SetActive(streaming_img, true);
            }
        }
    }
    /// <summary>
    /// Starts playback as soon as the media is prepared, without checking the switch flag.
    /// </summary>
    public void OnHandlePrepare(Texture2D tx) //self event
    {
        if (!isTutorial)
        {
            m_status = "Prepare";
            isLoadStreaming = true;
            UpdateStatus();

            streaming_img.color = new Color(1, 1, 1);
            mediaPlayer.Play();
        }
    }
    /// <summary>
    /// The first tick after a load shows the image and cancels both restart coroutines; later ticks
    /// only refresh the watchdog.
    /// </summary>
    public void OnHandlePlayLiveTimeChanged(long currentTime)
    {
        if (!isTutorial)
        {
            m_status = "TimeChanged";
            m_lost_sectime_change = 0;
            is_time_changing = true;
            UpdateStatus();
            if (isLoadStreaming)
            {
                streaming_img.color = new Color(1, 1, 1);
                FENRARIXHelper.SetActive(streaming_img, true);

                isLoadStreaming = false;

                StopCoroutine("ProcessStartStreamingAgain");
                StopCoroutine("ProcessCountdownTimeout");
            }
        }
    }
    /// <summary>
    /// Pausing the watchdog here keeps a long buffer from triggering a restart through Update.
    /// </summary>
    public void HandleBuffering(float buffer)
    {
        if (!isTutorial)
        {
            is_time_changing = false;
           
            m_status = "Buffering : " + buffer.ToString();
            UpdateStatus();
        }
    }
    /// <summary>
    /// The image turns fully transparent, and any pending retry is cancelled before a new one
    /// starts, so only one retry waits.
    /// </summary>
    public void OnHandleStoped()
    {
        if (!isTutorial)
        {
            m_status = "Stopped";
            UpdateStatus();

            is_time_changing = false;

            isLoadStreaming = true;

            streaming_img.color = new Color(0, 0, 0, 0);

            StopCoroutine("ProcessStartStreamingAgain");
            if (swicthOn)
            {
                StartCoroutine("ProcessStartStreamingAgain");
            }
        }
    }
    /// <summary>
    /// Handled like a stop, except the image keeps its colour.
    /// </summary>
    public void OnHandleEnd()
    {
        if (!isTutorial)
        {
            m_status = "End...";
            UpdateStatus();

            is_time_changing = false;

            isLoadStreaming = true;
            StopCoroutine("ProcessStartStreamingAgain");
            if (swicthOn)
            {
                StartCoroutine("ProcessStartStreamingAgain");
            }
        }
    }
    /// <summary>
    /// Handled like an end event: the image keeps its colour and a single retry is scheduled when
    /// switched on.
    /// </summary>
    public void OnHandleError()
    {
        if (!isTutorial)
        {
            m_status = "Error... : ";
            UpdateStatus();

            is_time_changing = false;

            isLoadStreaming = true;

            StopCoroutine("ProcessStartStreamingAgain");
            if (swicthOn)
            {
                StartCoroutine("ProcessStartStreamingAgain");
            }
        }
    }

    /// <summary>
    /// Sets a fixed stream URL and plays it, which has effect only if Enable was called first.
    /// </summary>
    public void Test()
    {
        SetStreamingURL("rtmp://live.stream-host.example:1935/live/110");
        Play();
    }
}
