/*
 * Shows a logo with a caption for splashTime seconds, then asks SceneManager to move to the start
 * menu.
 */
using UnityEngine;

public class SplashGUI : MonoBehaviour
{
	public GUISkin skin;
	public Texture2D logo;
	public float splashTime;
	
	private float splashTimer;
	
	private void Start()
	{
		splashTimer = splashTime;
	}
	
	private void Update()
	{
		splashTimer -= Time.deltaTime;
		// Once the timer goes below zero, LoadScene is called again on every frame until the scene
		// actually changes.
		if (splashTimer < 0)
		{
			SceneManager.LoadScene("StartMenu");
		}
	}
	
	private void OnGUI()
	{
		// Puts the GUI origin at the screen centre, with 1000 units spanning the screen height; at
		// 720 px, scale is 0.72 and the 600-unit logo is 432 px wide.
		float scale = Screen.height / 1000.0f;
        Matrix4x4 scaler = Matrix4x4.TRS(new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0), Quaternion.identity, new Vector3(scale, scale, 1.0f));
        GUI.matrix = scaler;

		if (skin)
		{
			GUI.skin = skin;
		}
		else
			Debug.Log("GUI skin object missing.");
		
		GUI.DrawTexture(new Rect(-300.0f, -340.0f, 600.0f, 600.0f), logo);
		GUI.Label(new Rect(-300.0f, 260.0f, 600.0f, 80.0f), "Presents", "levelTitle");
	}
	
}
