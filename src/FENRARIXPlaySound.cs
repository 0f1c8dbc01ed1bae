using UnityEngine;

// One slot of FENRARIXSoundManager's sound pool: plays a SoundClip on the AudioSource of its own GameObject.
public class FENRARIXPlaySound : MonoBehaviour {
	private AudioSource audioSource;
	private string soundName = string.Empty;

	// The name of the clip last set, empty until one is.
	public string SoundName {
		get { return soundName; }
	}

	// True while the slot is not playing.
	public bool IsCanPlay {
		get { return !audioSource.isPlaying; }
	}

	// FENRARIXSoundManager adds the AudioSource before this component.
	void Awake() {
		audioSource = GetComponent<AudioSource>();
	}

	public void SetSound(SoundClip _sound) {
		soundName = _sound.name;
		audioSource.clip = _sound.soundAudioClip;
		audioSource.outputAudioMixerGroup = _sound.audioMixerGroup;
	}

	public void SetOption(float _volume, bool _mute, bool _loop) {
		audioSource.volume = _volume;
		audioSource.mute = _mute;
		audioSource.loop = _loop;
	}

	public void Play() {
		audioSource.Play();
	}

	public void Stop() {
		audioSource.Stop();
	}
}
