/*
 * Music player that survives scene loads and changes its track only when asked for a different
 * clip.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour {
	public AudioClip audioClip;

	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	public void SetAudioClip(AudioClip clip)
	{
		AudioSource audio = GetComponent(typeof(AudioSource)) as AudioSource;
		if (audio != null) {
			// Clips are compared by name, so a scene that requests the same clip keeps playback
			// running without restarting it.
			if (clip == null || audio.clip == null || clip.name != audio.clip.name) {
				audio.clip = clip;
				audio.Play();
			}// else don't need to change music
		}
		
		audioClip = clip;
	}
}
