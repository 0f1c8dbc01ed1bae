// Stand-in for Universal Media Player (global UniversalMediaPlayer): plays nothing; on the frames after Play it raises
// prepared, then playing, then a time change every frame; after Stop it raises stopped on the next frame.
using UnityEngine;
using UnityEngine.Events;

public class UniversalMediaPlayer : MonoBehaviour
{
    private UnityAction<float> _buffering;
    private UnityAction _encounteredError;
    private UnityAction _endReached;
    private UnityAction _playing;
    private UnityAction<Texture2D> _prepared;
    private UnityAction _stopped;
    private UnityAction<long> _timeChanged;

    private bool _wantPlay;
    private bool _isPrepared;
    private bool _isPlaying;
    private bool _stopPending;
    private float _time;

    public bool Mute { get; set; }
    public string Path { get; set; }

    public void AddBufferingEvent(UnityAction<float> action) { _buffering += action; }
    public void AddEncounteredErrorEvent(UnityAction action) { _encounteredError += action; }
    public void AddEndReachedEvent(UnityAction action) { _endReached += action; }
    public void AddPlayingEvent(UnityAction action) { _playing += action; }
    public void AddPreparedEvent(UnityAction<Texture2D> action) { _prepared += action; }
    public void AddStoppedEvent(UnityAction action) { _stopped += action; }
    public void AddTimeChangedEvent(UnityAction<long> action) { _timeChanged += action; }

    public void Play()
    {
        _wantPlay = true;
    }

    public void Stop()
    {
        _stopPending = _wantPlay || _isPrepared;
        _wantPlay = false;
        _isPrepared = false;
        _isPlaying = false;
        _time = 0f;
    }

    // Events are raised from the frame loop, as the real player posts them to the main thread.
    private void Update()
    {
        if (_stopPending)
        {
            _stopPending = false;
            if (_stopped != null) { _stopped(); }
        }
        else if (_wantPlay && !_isPrepared)
        {
            _isPrepared = true;
            if (_prepared != null) { _prepared(null); }
        }
        else if (_wantPlay && !_isPlaying)
        {
            _isPlaying = true;
            if (_playing != null) { _playing(); }
        }
        else if (_isPlaying)
        {
            _time += Time.deltaTime;
            if (_timeChanged != null) { _timeChanged((long)(_time * 1000f)); }
        }
    }
}
