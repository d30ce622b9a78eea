/*
 * On scene start, reuses the surviving MenuMusic or creates one from the template. It switches
 * tracks only when this scene has a clip assigned, so scenes without one keep the current music.
 */
using UnityEngine;

public class MenuMusicFactory : MonoBehaviour {
    public GameObject musicTemplate;
    public AudioClip audioClip;

	// Use this for initialization
	void Start () {
		MenuMusic mm = FindObjectOfType(typeof(MenuMusic)) as MenuMusic;
		if (mm == null) {
			GameObject o = (GameObject)Instantiate(musicTemplate);
			mm = o.GetComponent(typeof(MenuMusic)) as MenuMusic;
		}
		
		if (audioClip != null) {
			mm.SetAudioClip(audioClip);
		}
	}
}
