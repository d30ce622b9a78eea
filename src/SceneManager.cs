/*
 * Changes scenes, with a fade-out when a manager instance and its transition component are
 * present. The static LoadScene looks for a live manager and hands it the request; Update then
 * polls readiness, starts the fade, reports status to a loading GUI, and loads once the fade
 * completes. With no manager in the scene, the load happens at once.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	public float faderSpeed = 1.0f;
	
	private bool isLoading = false;
	private bool fading = false;
	private bool destroyMusic = false;
	private string nextScene;

	public static void LoadScene(string scene)
	{
		LoadScene(scene, false);
	}
	
	public static void LoadScene(string scene, bool destroyMusic)
	{
		// Without a manager there is nothing to run Update, so the music teardown and the load
		// happen immediately instead of after a fade.
		SceneManager manager = FindObjectOfType(typeof(SceneManager)) as SceneManager;
		if (manager != null)
			manager.LoadSceneInternal(scene, destroyMusic);
		else
		{
			if (destroyMusic)
			{
				var music = FindObjectOfType(typeof(MenuMusic)) as MenuMusic;
				Destroy(music.gameObject);
			}
			LoadLevel(scene);
		}
	}

	private void Start()
	{
	}
	
	private void Update()
	{
		if (isLoading)
		{
			// This else branch also runs on every frame after fading begins, so the loading status
			// stays visible during the fade.
			if (!fading && IsLevelReady(nextScene))
			{
				// start the scene transition
				FadeOut();
			}
			else
			{
				LoadingStatusGUI gui = FindObjectOfType(typeof(LoadingStatusGUI)) as LoadingStatusGUI;
				if (gui != null)
				{
					gui.statusScene = nextScene;
					gui.showSceneStatus = true;
				}
			}
				
			if (fading)
			{
				SceneTransition transition = GetComponent(typeof(SceneTransition)) as SceneTransition;
				// A missing transition counts as finished, so a manager without one loads in the
				// same frame FadeOut is called.
				if (!transition || transition.completed)
				{
					if (destroyMusic)
					{
						var nextRoomMusic = FindObjectOfType(typeof(MenuMusic)) as MenuMusic;
						Destroy(nextRoomMusic.gameObject);								
					}

					LoadLevel(nextScene);
				}
			}
		}
	}

	/// <summary>
	/// Only records the request; Update does the work on later frames, and a second call before
	/// loading simply replaces the target scene.
	/// </summary>
	private void LoadSceneInternal(string scene, bool destroyMusic)
	{
		nextScene = scene;
		this.destroyMusic = destroyMusic;
		isLoading = true;
	}

	private void FadeOut()
	{
		fading = true;

		SceneTransition transition = GetComponent(typeof(SceneTransition)) as SceneTransition;
		if (transition)
		{
			transition.transitionType = TransitionType.FadeOut;
			transition.speed = faderSpeed;
			transition.Clear();
			transition.triggered = true;
		}
	}
	
	/// <summary>
	/// If the scene cannot be loaded yet, nothing happens and no error is raised.
	/// </summary>
	private static void LoadLevel(string sceneName)
	{
		if (Application.CanStreamedLevelBeLoaded(sceneName))
			Application.LoadLevel(sceneName);
	}

    public static bool IsLevelReady(string sceneName)
    {
        return Application.CanStreamedLevelBeLoaded(sceneName);
    }
}
