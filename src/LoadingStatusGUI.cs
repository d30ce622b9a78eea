/*
 * Draws an overall and a per-scene streaming progress panel while level data is still arriving, in
 * a resolution-independent GUI space. The overall panel uses the stream progress of the last
 * level, and the scene panel uses the level named in statusScene. Each panel disappears once its
 * percentage reaches 100, and nothing is drawn while no bytes have streamed.
 */
using UnityEngine;

public class LoadingStatusGUI : MonoBehaviour {
	public bool showOverallStatus = true;
	public bool showSceneStatus = false;
	public string statusScene;
	const float _totalBytes = 20661774;

	public Texture2D barTexture;
	
	public GUISkin skin;
	
	void OnGUI()
	{
		// initial scale
		
		float scale = Screen.height / 1000f;
		
		// The origin moves to the screen center and the GUI is scaled so the screen is 1000 units
		// tall. At 1080 pixels high the scale is 1.08, so the label at y 400 sits 432 pixels below
		// center.
		GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), Quaternion.identity, new Vector3 (scale, scale, 1));
		
		if (skin) {
			GUI.skin = skin;
		} else {
			Debug.Log("GUI skin object missing.");
		}
		
		// A lower depth draws on top, so this panel covers GUI drawn at higher depths.
		GUI.depth = -10;
		
		int bytes = Application.streamedBytes;
		
		if (bytes > 0) {
			if (showOverallStatus) {
				float percent = Application.GetStreamProgressForLevel(Application.levelCount - 1) * 100;
				
				if (percent < 100) {
					// Cycles through 1 to 3 dots; for example, at 4.5 seconds 4.5 % 3 = 1.5, which
					// truncates to 1 and gives 2 dots.
					string dots = "Loading" + "".PadRight(((int)(Time.timeSinceLevelLoad % 3)) + 1, '.');
					GUI.Label(new Rect(-665 ,400,320, 80), "", "textArea");
					GUI.Label(new Rect(-650 ,415,290, 40), dots, "score");
					GUI.Label(new Rect(-650 ,415,290, 40), percent.ToString("#,##0") + "%", "scoreRight");
					
					if (barTexture != null) {
						// The bar width tracks the percentage; 50% gives 145 of the 290 units.
						float barSize = 290 * (percent) / 100f;
						
						GUI.DrawTexture(new Rect(-650, 460, barSize, 10), barTexture);					
					}
				}	
			}
			
			if (showSceneStatus) {
				float percent = Application.GetStreamProgressForLevel(statusScene) * 100;
				
				if (percent < 100) {				
					GUI.Label(new Rect(-300, -80, 600, 160), "", "textArea");
					GUI.Label(new Rect(-300, -80, 600, 160), "", "textArea");
					GUI.Label(new Rect(-200, -80, 400, 80), "Loading...", "LevelTitle");
					GUI.Label(new Rect(-300, 10, 600 ,40), percent.ToString("#,##0") + "%", "scoreCentered");
					
					if (barTexture != null) {
						float barSize = 570 * (percent) / 100f;
						
						GUI.DrawTexture(new Rect(-285, 55, barSize, 10), barTexture);					
					}
				}
			}
		}
	}
}
