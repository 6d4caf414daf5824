/*
 * Keeps the last woken instance in a static field and survives scene loads; playBGM loops
 * bgmClips[index] on musicSource, and playButtonSFX plays on the separate sfxSource.
 */
using UnityEngine;

public class UHAudioManager : MonoBehaviour {
	public static UHAudioManager instance;
	public AudioSource musicSource;
	public AudioSource sfxSource;
	public AudioClip[] bgmClips;
	public AudioClip buttonSFX;

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void playBGM(int index){
		musicSource.clip = bgmClips[index];
		musicSource.loop = true;
		musicSource.Play();
	}

	public void playButtonSFX(){
		sfxSource.clip = buttonSFX;
		sfxSource.Play();
	}
}
