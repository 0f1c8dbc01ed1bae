/*
 * Plays sound effects and background music through a single persistent manager, saving mute flags
 * in PlayerPrefs and driving volume through AudioMixer parameters. On first run, Awake calls Init,
 * which maps the mixer groups by name, builds ten child AudioSource objects with FENRARIXPlaySound
 * as the effects pool, picks or creates one music source, and loads the saved mute flags. Play
 * calls look up a clip by index or name in soundClips or musicClips, then hand it to a pool entry
 * through SetSound, SetOption and Play. Mute changes go both to mixer parameters and, through
 * ManageSoundEffect and ManageMusic, to every FENRARIXPlaySound.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Audio;

public class FENRARIXSoundManager : MonoBehaviour
{

    /// <summary>
    /// The one live manager. It is set by GetInstance and marked to survive scene loads.
    /// </summary>
    static FENRARIXSoundManager _instance;
    bool _isMuteSoundSFX;
    bool _isMuteSoundMusic;
    bool _isMuteSoundVJ;

    [Space(5), Header("Audio Mixer")]
    [SerializeField]
    AudioMixer _masterAudioMixer;
    [SerializeField]
    AudioMixerGroup[] _audioMixerGroups;

    /// <summary>
    /// Stops Init from running more than once on the same component.
    /// </summary>
    bool _isInitialize = false;
    /// <summary>
    /// PlayerPrefs keys for the mute flags: 1 means muted, 0 means not muted.
    /// </summary>
    const string SFX_STATUS_KEY = "SFX_STATUS_KEY";
    const string BGM_STATUS_KEY = "BGM_STATUS_KEY";
    const string VJ_STATUS_KEY = "VJ_STATUS_KEY";

    /// <summary>
    /// Names of the exposed AudioMixer parameters, all in dB.
    /// </summary>
    const string MASTER_VOLUME_KEY = "MASTER_VOL";
    const string MUSIC_VOLUME_KEY = "MUSIC_VOL";
    const string SFX_VOLUME_KEY = "SFX_VOL";
    const string MUSIC_MUTED_VOLUME_KEY = "MUSIC_MUTED_VOL";
    const string SFX_MUTED_VOLUME_KEY = "SFX_MUTED_VOL";

    /// <summary>
    /// AudioMixerGroup names used to route sources. The Music name is also the tag of the music
    /// object.
    /// </summary>
    const string CHANNEL_MASTER_KEY = "Master";
    const string CHANNEL_MUSIC_KEY = "Music";
    const string CHANNEL_SFX_KEY = "SFX";
    const string CHANNEL_MUSIC_MUTED = "MusicMutedController";
    const string CHANNEL_SFX_MUTED = "SFXMutedController";

    private float _sfxVolume = 1;
    private float _musicVolume = 1;

    [Header("SFX Group")]
    public List<SoundClip> soundClips = new List<SoundClip>();
    [Header("Music Group")]
    public List<SoundClip> musicClips = new List<SoundClip>();

    private List<FENRARIXPlaySound> playSoundPools = new List<FENRARIXPlaySound>();
    private FENRARIXPlaySound playMusicPool = new FENRARIXPlaySound();

    Dictionary<string, AudioClip> musicDicAssetList = new Dictionary<string, AudioClip>();
    Dictionary<string, AudioClip> soundDicAssetList = new Dictionary<string, AudioClip>();
    Dictionary<string, AudioMixerGroup> soundChannelDicAssetList = new Dictionary<string, AudioMixerGroup>();
    /// <summary>
    /// Index of the track now in the music source; -1 means none. PlayMusic(int) uses it to avoid
    /// restarting the same track.
    /// </summary>
    int indexMusicCurrentPlay = -1;

    public static FENRARIXSoundManager Instance
    {
        get
        {
            return GetInstance();
        }
    }

    public static FENRARIXSoundManager GetInstance()
    {
        // singleton
        if (_instance == null)
        {
            // Uses a manager already in the scene if there is one; otherwise it creates a new
            // GameObject carrying the component.
            _instance = FindObjectOfType<FENRARIXSoundManager>();
            if (_instance == null)
            {
                GameObject fenrarixSoundPool = new GameObject("FENRARIXSoundManager");
                _instance = fenrarixSoundPool.AddComponent<FENRARIXSoundManager>();
            }
            DontDestroyOnLoad(_instance);
        }
        return _instance;
    }


    public float SFXVolume
    {
        get { return _sfxVolume; }
    }

    public float MusicVolume
    {
        get { return _musicVolume; }
    }
    
    public bool IsMuteSoundSFX{
        get{
            return _isMuteSoundSFX;
        }
    }
    public bool IsMuteSoundMusic{
        get{
            return _isMuteSoundMusic;
        }
    }

    public bool IsMuteSoundVJ{
        get{
            return _isMuteSoundVJ;
        }
    }


    // Use this for initialization
    void Awake()
    {
        GetInstance();
        if (this != _instance)
        {
            // A second manager destroys its whole GameObject, so the pool children built under the
            // live one stay unique.
            Destroy(this.gameObject);
        }
        if (!_isInitialize)
        {
            Init();

        }
        // Pushes the loaded mute flags onto the music source and every pooled effect source.
        ManageMusic();
        ManageSoundEffect();
    }

    void Start(){
        // -80 dB is the mixer's silent floor and 0 dB leaves the group as authored. This runs in
        // Start, after Init has loaded the saved flags. A manager made by GetInstance has no mixer.
        if (_masterAudioMixer == null)
            return;
        _masterAudioMixer.SetFloat(MUSIC_MUTED_VOLUME_KEY, _isMuteSoundMusic ? -80f : 0);
        _masterAudioMixer.SetFloat(SFX_MUTED_VOLUME_KEY, _isMuteSoundSFX ? -80f : 0);
    }

    void Init()
    {

        
        for (int i = 0; i < _audioMixerGroups.Length; i++)
        {
            // Groups are keyed by object name; when two groups share a name, the first one wins.
            if (!soundChannelDicAssetList.ContainsKey(_audioMixerGroups[i].name))
            {
                soundChannelDicAssetList.Add(_audioMixerGroups[i].name, _audioMixerGroups[i]);
            }

        }

        // Ten effect sources are built, each on its own child tagged Sound and routed to the SFX
        // group. The group is null, with a warning, if no group of that name exists.
        for (int i = 0; i < 10; ++i)
        {
            GameObject objSoundPool = new GameObject();
            FENRARIXPlaySound soundPool = new FENRARIXPlaySound();
            objSoundPool.tag = "Sound";
            objSoundPool.name = "sound_pool" + i;
            objSoundPool.transform.SetParent(transform, false);
            objSoundPool.transform.SetSiblingIndex(1);
            var audioSource = objSoundPool.AddComponent<AudioSource>();
            audioSource.outputAudioMixerGroup = GetAudioMixerGroup(CHANNEL_SFX_KEY);
            
            soundPool = objSoundPool.AddComponent<FENRARIXPlaySound>();
            // Starts each entry unmuted and not looping. The saved flag is applied afterwards by
            // ManageSoundEffect.
            soundPool.SetOption(SFXVolume, false, false);
            playSoundPools.Add(soundPool);
        }

        // Reuses an existing object tagged "Music" so there is only one music source. That object
        // must carry a FENRARIXPlaySound.
        if (GameObject.FindGameObjectsWithTag(CHANNEL_MUSIC_KEY).Length <= 0)
        {
            GameObject objSoundMusic = new GameObject();
            objSoundMusic.tag = CHANNEL_MUSIC_KEY;
            objSoundMusic.name = CHANNEL_MUSIC_KEY;
            objSoundMusic.transform.SetParent(transform, false);
            objSoundMusic.transform.SetSiblingIndex(1);
            var audioSource = objSoundMusic.AddComponent<AudioSource>();
            audioSource.outputAudioMixerGroup = GetAudioMixerGroup(CHANNEL_MUSIC_KEY);
            
            playMusicPool = objSoundMusic.AddComponent<FENRARIXPlaySound>();
            // The music source is set to loop from the start.
            playMusicPool.SetOption(SFXVolume, false, true);
        }
        else
        {

            playMusicPool = GameObject.FindGameObjectsWithTag(CHANNEL_MUSIC_KEY)[0].GetComponent<FENRARIXPlaySound>();
        }

        // A missing key is written as 0, so a first run starts with nothing muted.
        if (!PlayerPrefs.HasKey(SFX_STATUS_KEY))
        {
            PlayerPrefs.SetInt(SFX_STATUS_KEY, 0);
        }
        if (!PlayerPrefs.HasKey(BGM_STATUS_KEY))
        {
            PlayerPrefs.SetInt(BGM_STATUS_KEY, 0);
        }

        if (!PlayerPrefs.HasKey(VJ_STATUS_KEY))
        {
            PlayerPrefs.SetInt(VJ_STATUS_KEY, 0);
        }
        // Any nonzero saved value counts as muted.
        _isMuteSoundVJ = PlayerPrefs.GetInt(VJ_STATUS_KEY) == 0 ? false : true;
        _isMuteSoundSFX = PlayerPrefs.GetInt(SFX_STATUS_KEY) == 0 ? false : true;
        _isMuteSoundMusic = PlayerPrefs.GetInt(BGM_STATUS_KEY) == 0 ? false : true;
        _isInitialize = true;
    }
    
    public bool HaveSound(string name)
    {
        // Searches effect clips only, not music, and matches on exact name.
        foreach (SoundClip S in soundClips)
        {
            if (S.name == name)
            {
                return true;
            }  
        }
        return false;
    }

    private AudioMixerGroup GetAudioMixerGroup(string _name)
    {
       if(soundChannelDicAssetList != null){
           AudioMixerGroup audioMixerGroup = null;
           // A missing name leaves audioMixerGroup null, which gives a warning and a null result.
           soundChannelDicAssetList.TryGetValue(_name, out audioMixerGroup);
           if(audioMixerGroup != null) return audioMixerGroup;
           Debug.LogWarningFormat("Sound channel [{0}] not found !", _name);
       }
       return null;
    }


    public void AddSound(string name, AudioClip audioClip)
    {
        SoundClip sound = new SoundClip();
        sound.name = name;
        sound.soundAudioClip = audioClip;
        sound.audioMixerGroup = GetAudioMixerGroup(CHANNEL_SFX_KEY);
        // The new clip gets the index equal to the list's previous count, which PlaySFX(int) can
        // use. Name lookups find the first clip of a name, so a duplicate added later is reached
        // only by index.
        soundClips.Add(sound);
    }

    public void PlayReuseSFX(int indexSound)
    {
        bool bisCanPlay = false;
        if (indexSound >= soundClips.Count)
        {
            return;
        }

        // Looks through every pool entry, including entry 0, for one whose IsCanPlay is true and
        // that already holds this clip, and replays it.
        for (int i = 0; i < playSoundPools.Count; ++i)
        {
            if (playSoundPools[i].IsCanPlay
                && playSoundPools[i].SoundName == soundClips[indexSound].name)
            {
                bisCanPlay = true;
                playSoundPools[i].SetOption(_sfxVolume, _isMuteSoundSFX, false);
                playSoundPools[i].Play();
                return;
            }
        }
        if (bisCanPlay == false)
        {
            // Otherwise entry 0 is overwritten with the clip. This keeps reused sounds in a single
            // slot.
            playSoundPools[0].SetSound(soundClips[indexSound]);
            playSoundPools[0].SetOption(_sfxVolume, _isMuteSoundSFX, false);
            playSoundPools[0].Play();
        }
    }

    public void PlayReuseSFX(string soundName)
    {
        for (int i = 0; i < soundClips.Count; ++i)
        {
            if (soundClips[i].name == soundName)
            {
                PlayReuseSFX(i);
                return;
            }
        }
    }

    public void PlaySFX(int indexSound, bool loop = false)
    {
        bool bisCanPlay = false;
        int tmpCountOverflowPool = 0;

        if (indexSound >= soundClips.Count)
        {
            return;
        }

        // Starts at entry 1, leaving entry 0 to PlayReuseSFX. Only entries whose IsCanPlay is true
        // are considered. Such an entry is replayed if it holds this clip, or loaded if it holds
        // nothing.
        for (int i = 1; i < playSoundPools.Count; ++i)
        {
            if (playSoundPools[i].IsCanPlay)
            {
                if (playSoundPools[i].SoundName == soundClips[indexSound].name)
                {
                    bisCanPlay = true;
                    playSoundPools[i].SetOption(_sfxVolume, _isMuteSoundSFX, loop);
                    playSoundPools[i].Play();
                    return;
                }
                else if (playSoundPools[i].SoundName == string.Empty)
                {
                    bisCanPlay = true;
                    playSoundPools[i].SetSound(soundClips[indexSound]);
                    playSoundPools[i].SetOption(_sfxVolume, _isMuteSoundSFX, loop);
                    playSoundPools[i].Play();
                    return;
                }
                else
                {
                    // Counts the available entries that hold other clips; the fifth one met is
                    // overwritten. Example: if entries 1 to 5 are all available and each holds a
                    // different clip, the count reaches 5 at entry 5, and entry 5 takes the new
                    // clip.
                    tmpCountOverflowPool++;
                    if (tmpCountOverflowPool > 4)
                    {
                        bisCanPlay = true;
                        playSoundPools[i].SetSound(soundClips[indexSound]);
                        playSoundPools[i].SetOption(_sfxVolume, _isMuteSoundSFX, loop);
                        playSoundPools[i].Play();
                        return;
                    }
                }
            }
        }
        if (bisCanPlay == false)
        {
            // When nothing was chosen, entry 1 is overwritten.
            playSoundPools[1].SetSound(soundClips[indexSound]);
            playSoundPools[1].SetOption(_sfxVolume, _isMuteSoundSFX, loop);
            playSoundPools[1].Play();
        }
    }

    public void PlaySFX(string SoundName, bool isLoop = false)
    {
        for (int i = 0; i < soundClips.Count; ++i)
        {
            if (soundClips[i].name == SoundName)
            {
                PlaySFX(i, isLoop);
                return;
            }
        }
    }


    /// <summary>
    /// The index here is a pool entry index, not a clip index as in PlaySFX.
    /// </summary>
    public void StopSFX(int indexSound)
    {
        if (indexSound >= 0 && indexSound < playSoundPools.Count)
        {
            playSoundPools[indexSound].Stop();

        }
    }

    public void StopSFX(string soundName)
    {
        for (int i = 0; i < playSoundPools.Count; ++i)
        {
            // Stops only the first pool entry holding that name; other entries playing the same
            // clip keep going.
            if (playSoundPools[i].SoundName == soundName)
            {
                playSoundPools[i].Stop();
                return;
            }
        }
    }

    /// <summary>
    /// Mutes in two ways: the mixer parameter, where there is a mixer, drops the whole SFX group to
    /// -80 dB, and every pooled source is given the mute flag. The choice is saved.
    /// </summary>
    public void MuteSFX(bool mute = true)
    {
        _isMuteSoundSFX = mute;

        if (_isMuteSoundSFX)
        {
            PlayerPrefs.SetInt(SFX_STATUS_KEY, 1);
            if (_masterAudioMixer != null)
                _masterAudioMixer.SetFloat(SFX_MUTED_VOLUME_KEY, -80);
        }
        else
        {
            PlayerPrefs.SetInt(SFX_STATUS_KEY, 0);
            if (_masterAudioMixer != null)
                _masterAudioMixer.SetFloat(SFX_MUTED_VOLUME_KEY, 0);
        }
        ManageSoundEffect();
    }
    
    /// <summary>
    /// Only stores and saves the flag; no mixer parameter or source is changed here.
    /// </summary>
    public void MuteVJSound(bool mute = true)
    {
        _isMuteSoundVJ = mute;
        PlayerPrefs.SetInt(VJ_STATUS_KEY, _isMuteSoundVJ ? 1 : 0);
    }

    ///  Music
    public void AddMusic(string name, AudioClip audioClip)
    {
        SoundClip music = new SoundClip();
        music.name = name;
        music.soundAudioClip = audioClip;
        music.audioMixerGroup = GetAudioMixerGroup(CHANNEL_MUSIC_KEY);
        musicClips.Add(music);
    }

    public void PlayMusic(int indexMusic)
    {
        if (indexMusic >= musicClips.Count)
            return;
        // Asking again for the track already playing does nothing.
        if (indexMusicCurrentPlay != indexMusic)
        {
            indexMusicCurrentPlay = indexMusic;
            playMusicPool.SetSound(musicClips[indexMusic]);
            playMusicPool.SetOption(_musicVolume, _isMuteSoundMusic, true);
            playMusicPool.Play();
        }
    }

    public void PlayMusic(string MusicName)
    {
        for (int i = 0; i < musicClips.Count; ++i)
        {
            // Unlike PlayMusic(int), this always restarts the track. With no break, if several
            // clips share the name, the last match is the one left playing.
            if (musicClips[i].name == MusicName)
            {
                indexMusicCurrentPlay = i;
                playMusicPool.SetSound(musicClips[i]);
                playMusicPool.SetOption(_musicVolume, _isMuteSoundMusic, true);
                playMusicPool.Play();
            }
        }

    }

    public void StopMusic()
    {
        playMusicPool.SetOption(_musicVolume, _isMuteSoundSFX, true);
        playMusicPool.Stop();
        // Resetting the index lets a later PlayMusic(int) start the same track again.
        indexMusicCurrentPlay = -1;
    }

    /// <summary>
    /// Like MuteSFX, but for the music mixer parameter and the single music source, saved under the
    /// music key.
    /// </summary>
    public void MuteMusic(bool mute = true)
    {
        _isMuteSoundMusic = mute;

        if (_isMuteSoundMusic)
        {
            PlayerPrefs.SetInt(BGM_STATUS_KEY, 1);
            if (_masterAudioMixer != null)
                _masterAudioMixer.SetFloat(MUSIC_MUTED_VOLUME_KEY, -80);
        }
        else
        {
            PlayerPrefs.SetInt(BGM_STATUS_KEY, 0);
            if (_masterAudioMixer != null)
                _masterAudioMixer.SetFloat(MUSIC_MUTED_VOLUME_KEY, -0);
        }
        ManageMusic();

    }

    /// <summary>
    /// The value is in dB and is clamped to -80..20; for example, 35 becomes 20 and -100 becomes
    /// -80. Calls made before Init, or on a manager with no mixer, are ignored.
    /// </summary>
    public void SetMasterVolume(float volume = 0)
    {
        if (_isInitialize && _masterAudioMixer != null)
        {
            volume = volume > 20 ? 20 : volume;
            volume = volume < -80f ? -80f : volume;

            _masterAudioMixer.SetFloat(MASTER_VOLUME_KEY, volume);
        }
    }

    public void SetMusicVolume(float volume = 0)
    {
        if (_isInitialize && _masterAudioMixer != null)
        {
            // Same -80..20 dB clamp and guards as SetMasterVolume, applied to the music parameter.
            volume = volume > 20 ? 20 : volume;
            volume = volume < -80f ? -80f : volume;
            _masterAudioMixer.SetFloat(MUSIC_VOLUME_KEY, volume);
        }
    }

    public void SetSFXVolume(float volume = 0)
    {
        if (_isInitialize && _masterAudioMixer != null)
        {
            // Same clamp and guards, applied to the SFX parameter.
            volume = volume > 20 ? 20 : volume;
            volume = volume < -80f ? -80f : volume;
            _masterAudioMixer.SetFloat(SFX_VOLUME_KEY, volume);
        }
    }

    void ManageSoundEffect()
    {
        if (playSoundPools.Count > 0)
        {
            foreach (FENRARIXPlaySound soundPool in playSoundPools)
            {
                // Reapplies the current volume and mute flag to every pooled entry, with looping
                // turned off.
                soundPool.SetOption(_sfxVolume, _isMuteSoundSFX , false);
            }

        }
    }

    public void ManageMusic()
    {
        if (playMusicPool != null)
        {
            // Reapplies the mute flag to the music source and keeps it looping. The null check
            // allows this to run before Init has set up the source.
            playMusicPool.SetOption(_sfxVolume, _isMuteSoundMusic, true);
        }
    }

}
