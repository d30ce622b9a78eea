/*
 * Game-over screen that collects a player name from typed keys and sends the score and level to
 * HighScoreService. Update handles the cursor blink, the text input and the deferred scene change;
 * OnGUI draws the form and reads HighScoreService.lastError, submitStatus and submitRank on each
 * repaint to move the submitting and submitted flags forward. The Menu button starts a fade, and
 * Update loads the start menu once it completes.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class SubmitScoreGUI : MonoBehaviour
{
	public GUISkin skin;
	public Texture2D backdrop;
	public Texture2D logo;
	
    private bool isLoading = false;
	private bool destroyMusic = false;
	private string nextScene;

    /// <summary>
    /// Toggled every half second by Update, which makes the trailing bar in the name field blink.
    /// </summary>
    private bool cursorOn;
    private float cursorTimer = 0.0f;

	/// <summary>
	/// Cleared whenever a character is accepted; it is drawn only when non-null.
	/// </summary>
	private string validateMessage=null;

    /// <summary>
    /// Together these flags decide between the Submit button and the status text: both false shows
    /// the button, and submitting stays true until a known status or an error arrives.
    /// </summary>
    private bool submitting = false;
    private bool submitted = false;
	
	/// <summary>
	/// Shared static values read by OnGUI for display and by SubmitScoreCo for the upload.
	/// </summary>
	internal static int score = 12350;
	internal static int level = 6;
	
	private string newPlayerName = string.Empty;
	
	private void Start()
	{
		// Clears any error left from an earlier visit so it is not shown before this submission.
		HighScoreService.lastError = 0;
		
		Time.timeScale = 1.0f;
	}
	
    private void Update()
    {
        cursorTimer += Time.deltaTime;
        if (cursorTimer > 0.5f)
        {
            cursorOn = !cursorOn;
            cursorTimer = 0.0f;
        }

        // inputString holds every character typed since the last frame, so several keys in one
        // frame are handled in order.
        foreach (char c in Input.inputString)
        {
            if (c == "\b"[0])
            {
                // Backspace on an empty name is ignored instead of calling Substring with a
                // negative length.
                if (newPlayerName.Length != 0)
                    newPlayerName = newPlayerName.Substring(0, newPlayerName.Length - 1);
            }
            else if (c == "\r"[0])
            {
                // Enter submits only while neither flag is set, which blocks duplicate
                // submissions.
                if (!submitting && !submitted)
                    SubmitScore();
            }
            else
            {
                bool valid = true;
                // Only codes from 32 to 127 are kept, which drops control characters and anything
                // outside ASCII.
                if (c < 32 || c > 127)
                    valid = false;
                // The name is capped at 10 characters; an 11th printable key is silently dropped.
                if (valid && newPlayerName.Length < 10)
                {
                    newPlayerName += c;
                    validateMessage = null;
                }
            }
        }

        if (isLoading)
        {
            SceneTransition transition = GetComponent(typeof(SceneTransition)) as SceneTransition;
            // A missing transition counts as finished, so the scene loads at once.
            if (!transition || transition.completed)
            {
                if (destroyMusic)
                {
                    var nextRoomMusic = FindObjectOfType(typeof(MenuMusic)) as MenuMusic;
                    Destroy(nextRoomMusic.gameObject);
                }
                Application.LoadLevel(nextScene);
            }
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
			
		GUIStyle style = new GUIStyle();
		style.normal.background = backdrop;
		GUI.Label(new Rect(-888.9f, -500.0f, 1777.8f, 1000.0f), string.Empty, style);
		
		// The same panel is drawn twice, which stacks its background and makes it more opaque.
		GUI.Label(new Rect(-565.0f, -350.0f, 1130.0f, 800.0f), string.Empty, "textArea");
		GUI.Label(new Rect(-565.0f, -350.0f, 1130.0f, 800.0f), string.Empty, "textArea");
		GUI.Label(new Rect(-535.0f, -330.0f, 1070.0f, 40.0f), "Game Over", "levelTitle");		
		GUI.Label(new Rect(-535.0f, -250.0f, 1070.0f, 40.0f), "You may submit your score online if you would like.", "scoreCentered");
		GUI.Label(new Rect(-200.0f, -170.0f, 190.0f, 40.0f), "Score", "scoreRight");
		GUI.Label(new Rect(0.0f, -170.0f, 120.0f, 40.0f), "Level", "scoreRight");
		GUI.Label(new Rect(-200.0f, -130.0f, 190.0f, 40.0f), score.ToString("#,##0"), "scoreRight");
		GUI.Label(new Rect(0.0f, -130.0f, 120.0f, 40.0f), level.ToString("#,##0"), "scoreRight");
		GUI.Label(new Rect(-400.0f, -70.0f, 800.0f, 80.0f), "Enter Name", "levelTitle");
		GUI.Label(new Rect(-300.0f, 10.0f, 600.0f, 80.0f), newPlayerName + (cursorOn ? "|" : string.Empty), "textField");
		
		// A positive lastError shows the service's message under the name field.
		if (HighScoreService.lastError > 0)
		{
			string errorMessage = "Error: " + HighScoreService.lastErrorString;
			GUI.Label(new Rect(-535.0f, 100.0f, 1070.0f, 100.0f), errorMessage, "waveHint");
		}
		
	    if (!submitting && !submitted)
	    {
	        if (GUI.Button(new Rect(-120.0f, 175.0f, 240.0f, 100.0f), "Submit"))
	        {
			    SubmitScore();
	        }
        }
	    else
	    {
	        string message = "Submitting...";

            // An error clears both flags, so the Submit button comes back for another try on the
            // next repaint.
            if (HighScoreService.lastError > 0)
            {
                // show error
                submitting = false;
                submitted = false;
            }
            else
            {
                switch (HighScoreService.submitStatus)
                {
                    // Statuses -2 and -1 keep the "Submitting..." text and leave the flags as they
                    // are.
                    case -2: message = "Submitting..."; break;
                    case -1: message = "Submitting..."; break;
                    // Statuses 0 to 3 each end the attempt: submitted becomes true and the Submit
                    // button stays hidden.
                    case  0: message = "Your score is being reviewed.";
                        if (!submitted)
                        {
                            submitted = true;
                            submitting = false;
                        }
                        break;
                    case  1: message = "Your score has been posted.";
                        if (!submitted)
                        {
                            submitted = true;
                            submitting = false;
                        }
                        break;
                    case  2: message = "This name is barred from submitting scores.";
                        if (!submitted)
                        {
                            submitted = true;
                            submitting = false;
                        }
                        break;
                    case  3: message = "Your score is being reviewed.";
                        if (!submitted)
                        {
                            submitted = true;
                            submitting = false;
                        }
                        break;
                    // Any other status keeps the default text and leaves submitting set.
                    default: break;
                }

                GUI.Label(new Rect(-535.0f, 205.0f, 1070.0f, 40.0f), message, "scoreCentered");
                // The rank line appears only when the service reports a positive rank.
                if (HighScoreService.submitRank > 0)
                {
                    GUI.Label(new Rect(-535.0f, 245.0f, 1070.0f, 40.0f), "Your rank is: " + HighScoreService.submitRank.ToString("#,##0"), "scoreCentered");
                }
            }

		}		

		if (validateMessage != null)
		{
			GUI.Label(new Rect(-500.0f, -40.0f, 1000.0f, 80.0f), validateMessage);
		}
		
		// The fade starts now, and Update performs the load after it completes and the music is
		// destroyed.
		if (GUI.Button(new Rect(-120.0f, 305.0f, 240.0f, 100.0f), "Menu"))
		{
			nextScene = "StartMenu";
			FadeOut();

			destroyMusic = true;
			isLoading = true;
		}
		
		// The loading panel is drawn after the other controls, so it appears over the name field.
		if (isLoading)
		{
			GUI.Label(new Rect(-300.0f, -80.0f, 600.0f, 160.0f), string.Empty, "textArea");
			GUI.Label(new Rect(-200.0f, -60.0f, 400.0f, 80.0f), "Loading...", "loading");
		}
	}

	private void FadeOut()
	{
		SceneTransition transition = GetComponent(typeof(SceneTransition)) as SceneTransition;
		if (transition)
		{
			transition.transitionType = TransitionType.FadeOut;
			// The fixed speed of 2 differs from SceneManager, which uses its faderSpeed field.
			transition.speed = 2.0f;
			transition.Clear();
			transition.triggered = true;
		}
	}
	
    private void SubmitScore()
    {
        StartCoroutine("SubmitScoreCo");
    }

    /// <summary>
    /// Marks the submission as in progress and returns the service's enumerator, which
    /// StartCoroutine runs with the name, score, level and the constant 3.
    /// </summary>
    IEnumerator SubmitScoreCo()
    {
        submitting = true;

        return HighScoreService.SubmitHighScore(newPlayerName, score, level, 3);

    }

}
