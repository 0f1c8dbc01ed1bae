using UnityEngine;
using UnityEngine.Audio;

// A named sound of FENRARIXSoundManager and the mixer group it plays through.
[System.Serializable]
public class SoundClip {
	public string name;
	public AudioClip soundAudioClip;
	public AudioMixerGroup audioMixerGroup;
}
