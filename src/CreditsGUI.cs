/*
 * Scrolls a fixed list of credits up a screen-height-scaled GUI, then fades the music and returns
 * to the start menu. Update advances currentY at speed units per second and handles leaving; OnGUI
 * lays every entry out from the top each frame, offset by currentY. Once currentY passes 4660 the
 * AudioSource volume drops by 0.1 per second and the scene changes when it reaches zero, while
 * Escape leaves at once.
 */
using UnityEngine;

/// <summary>
/// One credits entry; the style fields name styles in the active GUI skin, and a null creditStyle
/// makes the entry a single full-width label showing only head.
/// </summary>
internal struct Credit
{
	public string headStyle;

	public string creditStyle;

	public string head;

	public string credit;

	/// <summary>
	/// Vertical space the entry takes in virtual units; OnGUI adds a further 20 between entries.
	/// </summary>
	public float height;

	public Credit(string headStyle, string head, string creditStyle, string credit, float height)
	{
		this.headStyle = headStyle;
		this.head = head;
		this.creditStyle = creditStyle;
		this.credit = credit;
		this.height = height;
	}
}

public class CreditsGUI : MonoBehaviour
{
	public GUISkin skin;

	public Texture2D backdrop;

	private float currentY;

	private bool isExiting;

	public float speed = 1f;

	/// <summary>
	/// Drawn top to bottom in array order.
	/// </summary>
	private static Credit[] credits = new Credit[]
	{
		new Credit("creditHead1", "Project Director", "creditDetail1", "Sam Placeholder", 100f),
		new Credit("creditHead1", "Producer", "creditDetail1", "Sample Games Studio", 100f),
		new Credit("creditHead1", "Gameplay Design", "creditDetail1", "Sam Placeholder", 100f),
		new Credit("creditHead1", "Level Design", "creditDetail1", "Sam Placeholder", 100f),
		new Credit("creditHead1", "Programming", "creditDetail1", "Sam Placeholder", 100f),
		new Credit("creditHead1", "Texture Artwork", "creditDetail1", "Sam Placeholder", 100f),
		new Credit("creditHead1", "Space Images", "creditDetail1", "NASA/courtesy of nasaimages.org", 100f),
		new Credit("creditHead1", "3D Modeling", "creditDetail1", "Sam Placeholder", 100f),
		new Credit("creditHead1", "Play Testing", "creditDetail1", "Robin Testwell", 100f),
		new Credit("creditHead1", "Community\nRelations", "creditDetail1", "Robin Testwell", 120f),
		new Credit("creditBigHead", "Music", null, null, 240f),
		new Credit("creditLine", "\"Restless Sleep\"\ncomposed & performed by Composer One\n(C) 2007 Composer One\nCourtesy of ccmixter.org", null, null, 250f),
		new Credit("creditLine", "\"Rocketry\"\ncomposed & performed by Composer Two\n(C) Composer Two\nCourtesy of Free Music by composer-two.example", null, null, 250f),
		new Credit("creditLine", "\"Pulsed Sensations\"\ncomposed & performed by Composer Three\n(C) Composer Three\nCourtesy of ccmixter.org", null, null, 250f),
		new Credit("creditBigHead", "Sound Effects", null, null, 240f),
		new Credit("creditLine", "Sound Artist One", null, null, 30f),
		new Credit("creditLine", "Sound Artist Two", null, null, 30f),
		new Credit("creditLine", "Sound Artist Three", null, null, 30f),
		new Credit("creditLine", "Sound Artist Four", null, null, 30f),
		new Credit("creditLine", "Sound Artist Five", null, null, 30f),
		new Credit("creditLine", "Sound Artist Six", null, null, 30f),
		new Credit("creditLine", "Sound Artist Seven", null, null, 30f),
		new Credit("creditLine", "Sound Artist Eight", null, null, 30f),
		new Credit("creditLine", "Sound Artist Nine", null, null, 30f),
		new Credit("creditLine", "All courtesy of www.freesound.org", null, null, 80f),
		new Credit("creditBigHead", "Special Thanks To", null, null, 240f),
		new Credit("creditHeadCenter", "The Unity Technologies Team", null, null, 150f),
		new Credit("creditHeadCenter", "and YOU!", null, null, 150f),
		new Credit("creditLine", "(c) 2012 Sample Games Studio", null, null, 500f),
		new Credit("creditLine", "All Rights Reserved", null, null, 30f),
		new Credit("creditBigHead", "Thank You", null, null, 500f),
		new Credit("creditBigHead", "For Playing!", null, null, 70f)
	};

	private void Update()
	{
		currentY += Time.deltaTime * speed;
		if (currentY > 4660f && !isExiting)
		{
			// Volume is checked before it is lowered, so the exit comes on the frame after it
			// reaches zero; from volume 1 the fade takes about 10 seconds.
			if (audio.volume <= 0f)
			{
				ExitScene();
			}
			audio.volume -= 0.1f * Time.deltaTime;
		}
		if (Input.GetKeyDown("escape"))
		{
			ExitScene();
		}
	}

	private void OnGUI()
	{
		// All layout uses a virtual space 1000 units high centred on the screen, so y runs from
		// -500 to 500; e.g. a 720-pixel-high screen gives scale 0.72.
		float scale = Screen.height / 1000f;
		GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f), Quaternion.identity, new Vector3(scale, scale, 1f));
		if (skin)
		{
			GUI.skin = skin;
		}
		else
		{
			Debug.Log("GUI skin object missing.");
		}
		GUIStyle backdropStyle = new GUIStyle();
		backdropStyle.normal.background = backdrop;
		// 1777.8 × 1000 fills a 16:9 frame around the centre.
		GUI.Label(new Rect(-888.9f, -500f, 1777.8f, 1000f), string.Empty, backdropStyle);
		// The first entry starts at 800, below the visible band, so its top edge enters view once
		// currentY exceeds 300.
		float creditY = 800f;
		for (int i = 0; i < credits.Length; i++)
		{
			if (credits[i].creditStyle != null)
			{
				GUI.Label(new Rect(-565f, creditY - currentY, 565f, credits[i].height), credits[i].head, credits[i].headStyle);
				GUI.Label(new Rect(0f, creditY - currentY, 565f, credits[i].height), credits[i].credit, credits[i].creditStyle);
			}
			else
			{
				GUI.Label(new Rect(-565f, creditY - currentY, 1130f, credits[i].height), credits[i].head, credits[i].headStyle);
			}
			creditY += credits[i].height + 20f;
		}
	}

	private void ExitScene()
	{
		SceneManager.LoadScene("StartMenu");
		// Keeps the fade branch in Update from calling ExitScene again.
		isExiting = true;
	}
}
