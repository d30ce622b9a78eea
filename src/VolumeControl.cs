/*
 * Lets the player change the global audio volume from the keyboard and shows an overlay for five
 * seconds after each change. Update reads the keys, SetVolume applies the mute or level to
 * AudioListener and restarts the overlay timer, and OnGUI draws the overlay while that timer is
 * positive. The object persists across scene loads.
 */
using UnityEngine;

public class VolumeControl : MonoBehaviour
{
	public bool muted = false;
	public Texture2D barTexture;
	public GUISkin skin;
	
	public float volume = 1.0f;

	private float showVolumeTimer = 0.0f;
	
	private void Start()
	{
		// Starts from the listener's current volume, so the first step is relative to the level
		// already in effect.
		volume = AudioListener.volume;
		// Keeps this control and its settings alive across scene loads.
		DontDestroyOnLoad(this);	
	}
	
	private void Update()
	{
		showVolumeTimer -= Time.deltaTime;

		if (Input.GetKeyDown(KeyCode.M))
		{
			muted = !muted;
			SetVolume();
		}
		if (Input.GetKeyDown(KeyCode.LeftBracket))
		{
			// Steps of 0.1 are clamped to the range 0 to 1; the float steps can drift slightly,
			// for example 0.7 may be stored as 0.6999.
			volume -= 0.1f;
			if (volume < 0.0f)
				volume = 0.0f;
			SetVolume();
		}
		if (Input.GetKeyDown(KeyCode.RightBracket))
		{
			volume += 0.1f;
			if (volume > 1.0f)
				volume = 1.0f;
			SetVolume();
		}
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

        // A lower depth draws this GUI on top of other OnGUI scripts.
        GUI.depth = -10;
        
        if (showVolumeTimer > 0.0f)
        { 
	        // The overlay shows a 0 to 10 scale, and "#,##0" rounds it, so a drifted 0.6999 still
	        // reads 7.
	        float value = volume * 10.0f;
	        
			GUI.Label(new Rect(-160.0f, 400.0f, 320.0f, 80.0f), string.Empty, "textArea");
			if (muted)
			{        	
				GUI.Label(new Rect(-145.0f, 415.0f, 290.0f, 40.0f), "-Muted-", "scoreCentered");			
			}
			else
			{
		        GUI.Label(new Rect(-145.0f, 415.0f, 290.0f, 40.0f), "Volume", "score");
				GUI.Label(new Rect(-145.0f, 415.0f, 290.0f, 40.0f), value.ToString("#,##0"), "scoreRight");
			}
		        
			if (barTexture != null)
			{
				// The bar shows the stored volume even while muted; a volume of 0.5 gives a bar
				// 145 units wide.
				float barWidth = 290.0f * volume;
				GUI.DrawTexture(new Rect(-145.0f, 460.0f, barWidth, 10.0f), barTexture);
			}
        }
    }

	private void SetVolume()
	{
		// Muting only zeroes the listener; volume is kept, so unmuting restores the earlier level.
		if (muted)
		{
			AudioListener.volume	= 0.0f;
		}
		else
		{
			AudioListener.volume	= volume;
		}
		
		showVolumeTimer = 5.0f;
	}
}
