/*
 * Draws the title screen and starts the Play or Credits scene through SceneManager, asking it to
 * destroy the menu music. The GUI matrix is rebuilt three times: base scale for the backdrop,
 * double scale for the title words, and base scale again for the buttons and labels. Each rect is
 * given in units relative to the screen centre.
 */
using UnityEngine;
using System;

/// <summary>
/// Runs in the editor too, so the layout can be previewed without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class StartMenuGUI : MonoBehaviour
{
	public GUISkin skin;
	public Texture2D backdrop;
	public Texture2D logo;
	
	private void Start()
	{
		// Restores normal game speed in case an earlier scene left time paused or slowed.
		Time.timeScale = 1.0f;
	}
	
	private void OnGUI()
	{
		float scale = Screen.height / 1000.0f;
        Matrix4x4 scaler = Matrix4x4.TRS(new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0), Quaternion.identity, new Vector3(scale, scale, 1.0f));
        GUI.matrix = scaler;

		if (skin)
		{
			GUI.skin = skin;
		}
		else
			Debug.Log("GUI skin object missing.");
			
		GUIStyle style = new GUIStyle();
		style.normal.background = backdrop;
		// 1777.8 by 1000 units is a 16:9 area centred on the screen, so a backdrop stretched over
		// it keeps that aspect at any height.
		GUI.Label(new Rect(-888.9f, -500.0f, 1777.8f, 1000.0f), string.Empty, style);
			
		// At double scale each unit is twice as large, so the title rect at (-250, -225) lands at
		// (-500, -450) in base units.
		scale = Screen.height / 1000.0f * 2;
        scaler = Matrix4x4.TRS(new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0), Quaternion.identity, new Vector3(scale, scale, 1.0f));
        GUI.matrix = scaler;
		
		GUI.Label(new Rect(-250.0f, -225.0f, 400.0f, 50.0f), "Chroma", "title");
		GUI.Label(new Rect(-150.0f, -175.0f, 400.0f, 50.0f), "Invader", "title");

		// Returns to base scale; without this the buttons would be drawn at double size and far
		// from centre.
		scale = Screen.height / 1000.0f;
        scaler = Matrix4x4.TRS(new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0), Quaternion.identity, new Vector3(scale, scale, 1.0f));
        GUI.matrix = scaler;
        
		if (GUI.Button(new Rect(-120.0f, 145.0f, 240.0f, 100.0f), "Play"))
		{
			SceneManager.LoadScene("Playfield", true);
		}
		if (GUI.Button(new Rect(315.0f, 245.0f, 250.0f, 80.0f), "Credits"))
		{
			SceneManager.LoadScene("Credits", true);
		}
		
		GUI.Label(new Rect(200.0f, 385.0f, 365.0f, 40.0f), Version.versionString, "scoreRight");
		GUI.Label(new Rect(200.0f, 425.0f, 365.0f, 40.0f), Version.versionName, "scoreRight");

		GUI.Label(new Rect(-665.0f, 345.0f, 1330.0f, 40.0f), "(c) 2012 MelveVo Entertainment, LTD", "smallLabel");
		GUI.Label(new Rect(-665.0f, 385.0f, 1330.0f, 40.0f), "All rights reserved", "smallLabel");
	}
}
