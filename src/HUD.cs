/*
 * Draws the in-game display from Game's public state: score, next ship, population, lives, wave
 * label, timed messages, wave hints, power-up timers, the game-over text and a pause menu. Update
 * counts down the message timer, grows the game-over timer and toggles the display with Alt+Z. The
 * pause menu resumes through Game.TogglePause or loads the StartMenu scene.
 */
using UnityEngine;

public class HUD : MonoBehaviour
{
	public GUISkin guiSkin;
	public bool hudEnabled = true;
	public float gameOverTimer = 0;
	public string message;
	public float messageTimer = 0;
	public string waveName;

	void Update()
	{	
		bool developerMode = true;
		
		if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Z))
		{
			// developerMode is set to true just above, so Alt+Z simply flips hudEnabled.
			hudEnabled ^= developerMode;
		}
		
		// Grows until it passes 5 and then stops; OnGUI uses it to enlarge the Game Over text.
		if (Game.game.gameOver && gameOverTimer < 5)
		{
			gameOverTimer += Time.deltaTime;
		}
		
		// Once the game is over, any fire button or Escape hands the game's score and wave to the score
		// submission and opens it.
		if (Game.game.gameOver && (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2") || Input.GetButtonDown("Fire3") || Input.GetKeyDown(KeyCode.Escape)))
		{
			SubmitScoreGUI.score = Game.game.score;
			SubmitScoreGUI.level = Game.game.wave;
			SceneManager.LoadScene("SubmitScore");
		}
		
		if (messageTimer > 0)
		{
			messageTimer -= Time.deltaTime;
		}
	}

	void OnGUI()
	{
		// Puts the origin at the screen centre with 1000 GUI units per screen height, so the rects
		// below use coordinates around ±500 at any resolution.
		float scaleFactor = Screen.height * 0.001f;
		GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0), Quaternion.identity, new Vector3(scaleFactor, scaleFactor, 1));
		Game game = Game.game;
		
		if (guiSkin)
		{
			GUI.skin = guiSkin;
		}
		else
		{
			Debug.Log("GUI skin object missing.");
		}
		
		if (hudEnabled)
		{
			//Score Labels
			string scoreStr = "Score " + game.score.ToString("#,##0");
			string scoreNextShipStr = "Next Ship At " + game.nextLifeScore.ToString("#,##0");
			string populationStr = "Pop. " + game.population.ToString("#,##0") + "m";
			string livesStr = "Left " + game.lives.ToString();
			string waveStr = "Wave " + game.wave.ToString();
			if (waveName != null)
			{
				waveStr += " - " + waveName;
			}
			// No wave label is shown before the first wave.
			if (game.wave == 0)
			{
				waveStr = string.Empty;
			}
			
			GUI.Label(new Rect(-450,-425,200,64), livesStr, "score");
			GUI.Label(new Rect(-200,-425,400,64), scoreStr, "scoreCentered");
			GUI.Label(new Rect(-200,-390,400,64), scoreNextShipStr, "scoreCentered");
			GUI.Label(new Rect(250,-425,200,64), populationStr, "scoreRight");

			GUI.Label(new Rect(-200,361,400,64), waveStr, "scoreCentered");
			
			//Instructions
			if (game.wave <= 1)
			{
				GUI.color = Color.white;
				GUI.Label(new Rect(-500,400,1000,50), game.instructions, "waveHint");
			}
			
			if (messageTimer > 0)
			{
				// Full opacity until the last half second, then alpha fades as messageTimer * 2.
				if (messageTimer > 2.5f)
				{
					GUI.color = Color.white;
				}
				else if (messageTimer > 0.5f)
				{
					GUI.color = Color.white;
				}
				else
				{			
					GUI.color = new Color(1, 1, 1, messageTimer * 2);
				}
				GUI.Label(new Rect(-500,-345,1000,100), message, "waveHint");
			}
			
			//Wave Hints
			if (Game.game.waveHintTimer > 0)
			{			
				// The hint fades over its last half second, and Game only advances waveHintIndex
				// after the timer runs out, so the shown hint stays fixed.
				if (Game.game.waveHintTimer > 5)
				{
					GUI.color = new Color(1, 1, 1, 5 - Game.game.waveHintTimer);
				}
				else if (Game.game.waveHintTimer > 0.5f)
				{
					GUI.color = Color.white;
				}
				else
				{			
					GUI.color = new Color(1, 1, 1, Game.game.waveHintTimer * 2);
				}
				GUI.Label(new Rect(-500,-300,1000,100), Game.game.waveHints[Game.game.waveHintIndex].hint, "waveHint");
			}
		
			//PowerUps
			float timerY = -200;
			
			//speeddown
			if (Game.game.speedDownTimer > 0)
			{
				DrawTimer(Game.game.speedDownTimer, 0, timerY);
				timerY += 60;
			}
			
			if (Game.playerController.doubleFireTimer > 0)
			{
				DrawTimer(Game.playerController.doubleFireTimer, 1, timerY);
				timerY += 60;
			}
			
			if (Game.playerController.rapidFireTimer > 0)
			{
				DrawTimer(Game.playerController.rapidFireTimer, 2, timerY);
				timerY += 60;
			}
			
			GUI.color = Color.white;

			if (Game.game.gameOver)
			{
				// The text scales from 1x up to about 6x as gameOverTimer grows.
				scaleFactor *= 1 + gameOverTimer;
				GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0), Quaternion.identity, new Vector3(scaleFactor, scaleFactor, 1));
				GUI.Label(new Rect(-200,-25,400,50), "Game Over", "scoreCentered");
			}
			
			if (Game.game.paused)
			{
				GUI.Label(new Rect(-565,-350,1130,800), string.Empty, "textArea");
				GUI.Label(new Rect(-565,-350,1130,800), string.Empty, "textArea");
				GUI.Label(new Rect(-565,-350,1130,800), string.Empty, "textArea");
				GUI.Label(new Rect(-565,-350,1130,800), string.Empty, "textArea");
				GUI.Label(new Rect(-125,-320,250,60), "Paused", "loading");
				if(GUI.Button(new Rect(-200,-150,400,100), "Resume", "button"))
				{
					Game.game.TogglePause();
				}
				if(GUI.Button(new Rect(-200,-30,400,100), "Title", "button"))
				{
					SceneManager.LoadScene("StartMenu");
				}
			}
		}
	}

	private void FadeOut()
	{
		SceneTransition transition = (SceneTransition)GetComponent(typeof(SceneTransition));
		if (transition)
		{
			transition.transitionType = TransitionType.FadeOut;
			transition.speed = 2;
			transition.Clear();
			transition.triggered = true;
		}
	}
	
	/// <summary>
	/// Shows whole seconds, truncated. Under 5 seconds the alpha pulses as 0.6 + 0.4·sin((t -
	/// 0.5)π), between 0.2 and 1 with a two-second period; e.g. t = 1 gives 1 and t = 2 gives 0.2.
	/// </summary>
	private void DrawTimer(float timer, int index, float y) 
	{
		int timerSeconds = (int)timer;
		if (timer > 5)
		{	
			GUI.color = Color.white;
		}
		else
		{	
			GUI.color = new Color(1, 1, 1, (Mathf.Sin((timer-0.5f)*Mathf.PI)*0.4f) + 0.6f);
		}
		GUI.DrawTexture(new Rect(-450,y,50,50), Game.game.powerUpTextures[index]);
		GUI.Label(new Rect(-405,y + 15,60,60), timerSeconds.ToString(), "waveHint");
	}
}
