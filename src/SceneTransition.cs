/*
 * Full-screen fade overlay driven by position, which runs from 0 to 1 once triggered is set.
 * Update advances position, and OnGUI draws the texture with alpha tied to it. Clear rearms the
 * overlay for reuse.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour {	
	public Texture2D transitionTexture;
	public TransitionType transitionType;
	
	public float speed = 1.0f;
	public bool triggered;
	public bool runWhenPaused;

	internal bool completed;
	internal float position;
	
	private float triggerTime;

	void OnGUI() {
		if (triggered) {					
			switch (transitionType) {
			case TransitionType.FadeIn:
				if (!completed) {
					GUI.depth = -2;
					// A fade-in goes from opaque to clear and stops drawing once complete, while a
					// fade-out stays fully opaque after completing.
					GUI.color = new Color(1, 1, 1, 1 - position);
					GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), transitionTexture);
				}
				break;
			case TransitionType.FadeOut:
				GUI.depth = -2;
				GUI.color = new Color(1, 1, 1, position);
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), transitionTexture);
				break;
			}	
		}


	}

	void Update()
	{
		if (triggered) {
			if (!completed) {
				// 0 means no start time yet, and Clear resets it so the next trigger records a new
				// one.
				if (triggerTime == 0) {
					triggerTime = Time.realtimeSinceStartup;
				}
				if (Time.timeScale > 0) {
					// Speed is in fade lengths per second; speed 2 completes in 0.5 seconds.
					position += speed * Time.deltaTime;								
				} else if (runWhenPaused && triggerTime > 0) {
					// While time is paused, progress is computed from real time so the fade can
					// finish during a pause.
					position = speed * (Time.realtimeSinceStartup - triggerTime);
				}
				if (position >= 1) {
					position = 1;
					completed = true;
				}
			}
		}
	}
	
	public void Clear()
	{
		position = 0;
		triggered = false;
		completed = false;
		triggerTime = 0;
	}
}
