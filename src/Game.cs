/*
 * Runs the wave loop. Each frame Update sets the time scale, awards bonus ships and counts down to
 * a wave's start. It then spawns enemies group by group while the player is not respawning and
 * fewer than eight wave enemies are alive, and calls EndWave once all groups are spawned and
 * enemyCount reaches zero. StartNewGroup draws a group's type, color, angle and size from the
 * static wave tables, and EndWave advances the wave, raises enemySpeed, names the wave and starts
 * any due hint. Static accessors cache the Game, PlayerController and HUD found in the scene.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Serializable so a hint array can be edited in the inspector; EndWave starts the entry at
/// waveHintIndex once its wave is reached.
/// </summary>
[System.Serializable]
public class WaveHint
{
	public int wave;
	public string hint;
	public AudioClip audioClip;
	public float audioVolume = 1;
}

public class Layers
{
	public const int Player = 8;
	public const int PlayerFire = 9;
	public const int EnemyFire = 10;
	public const int Enemy = 11;
	public const int Neutral = 12;
	public const int Planet = 13;
	public const int EnemyBomb = 14;
}

public class Game : MonoBehaviour
{
	public Color[] renderColors;
	public Material[] backdropMaterials;
	public int wave = 0;
	public int score = 0;
	/// <summary>
	/// Live wave enemies, raised in SpawnEnemy except for type 9 and lowered by
	/// ReportEnemyDestroyed.
	/// </summary>
	public int enemyCount = 0;
	public bool waveStarted = false;
	public bool gameOver = false;
	public bool gameOverProcessed = false;
	public int groupMemberCount = 0;
	public int groupCount = 0;
	public int enemyType = 0;
	public float spawnTimer = 0;
	public float baseAngle;
	/// <summary>
	/// Color bit mask: 1, 2 and 4 are single colors, other values combine them, and 7 makes
	/// SpawnEnemy give each enemy a random single color.
	/// </summary>
	public int baseColor = 1;
	public int lastColor;
	public WaveHint[] waveHints;
	public int waveHintIndex;
	public float waveHintTimer;
	public float speedDownTimer;

	
	public GameObject[] enemies;
	public GameObject[] powerUps;
	public Texture[] powerUpTextures;

	private static Game _game;
	private static PlayerController _playerController;
	private static HUD _hud;
	
	public AudioClip pauseSound;
	public float pauseSoundVolume;
	public bool paused;
	public AudioClip oneUpSound;
	public float oneUpSoundVolume;
	public GameObject pointsFloaterPrefab;
	
	public string instructions;
	public int population = 6000;
	public int lives = 2;
	public float waveStartTimer  = 3;
	public int nextLifeScore = 20000;
	public int nextLifeScoreIncrement = 50000;
	public float enemySpeed = 0.5f;
	
	public void ReducePopulation(int reduction)
	{
		population -= reduction;
		if (population <= 0)
		{
			population = 0;
			gameOver = true;
		}
	}
	
	public void ReportEnemyDestroyed()
	{
		enemyCount--;
	}

	void Start()
	{
		StartCoroutine("GameStart");
	}

	IEnumerator GameStart()
	{
        return HighScoreService.GameStart(3);
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
		{
			TogglePause();
		}
		
		// Reassigned every frame, so pause wins over the slow-down, and speedDownTimer only counts
		// down while unpaused.
		if (paused)
		{
			Time.timeScale = 0;
		}
		else if (speedDownTimer > 0)
		{
			speedDownTimer -= Time.deltaTime;
			Time.timeScale = 0.8f;
		}
		else
		{
			Time.timeScale = 1;
		}
		
		if(waveHintTimer > 0)
		{
			waveHintTimer -= Time.deltaTime;
			if (waveHintTimer <= 0)
			{
				// Advancing the index when the timer expires makes each hint show once; HUD reads
				// the current index while the timer runs.
				waveHintIndex++;
			}
		}
		
		if (!gameOver)
		{
			// Awards at most one ship per frame; e.g. with nextLifeScore 20000 and score 75000,
			// ships come at 20000 and then, on the next frame, at 70000.
			if (score >= nextLifeScore)
			{
				lives++;
				nextLifeScore += nextLifeScoreIncrement;
				hud.message = "Bonus Ship Awarded!";
				hud.messageTimer = 3;
				AudioSource.PlayClipAtPoint(oneUpSound, Vector3.zero, oneUpSoundVolume);
			}
			//Wave setup
			if (!waveStarted)
			{
				waveStartTimer -= Time.deltaTime;
				if (waveStartTimer <= 0)
				{	
					waveStarted = true;
				}
			}
			else
			{
				//Spawn Enemies
				spawnTimer -= Time.deltaTime;
				if (spawnTimer <= 0 && playerController.respawnTimer <= 0 && enemyCount < 8)
				{
					if (groupMemberCount <= 0 && groupCount > 0)
					{
						StartNewGroup();
					}
					
					// StartNewGroup resets spawnTimer to 2, so a new group's first enemy waits two
					// seconds instead of spawning this frame.
					if (groupMemberCount > 0 && spawnTimer <= 0)
					{			
						SpawnEnemy();
					}
				}
			}
			
			//End wave
			if (enemyCount <= 0 && groupCount <= 0 && groupMemberCount <= 0 && waveStarted)
			{
				EndWave();
			}
		}
		if (gameOver && !gameOverProcessed)
		{	
			Kongregate.Stats.Submit("BestScore", score);
			Kongregate.Stats.Submit("BestWave", wave);
			
			gameOverProcessed = true;
		}
	}

	private void StartNewGroup()
	{
		baseAngle = Random.value * 2*Mathf.PI;
		enemyType = GetEnemyType(wave,groupCount);
		baseColor = GetColor(wave, enemyType);
		// groupCount is decremented at the end of this method, so it equals the full count only
		// for a wave's first group, and the wave-specific overrides apply only to that group.
		if (groupCount == GetGroupCount(wave))
		{
			if (wave == 7)
			{
				baseColor = 7; //enemies group with a random color
				enemyType = 0; // set enemy type to drone
			}
			if (wave == 12)
			{
				// << binds tighter than ^, so this is (1 << r) ^ 7: 6, 5 or 3, each with one bit
				// cleared.
				baseColor = 1 << Random.Range(0, 3) ^ 7; //enemies group with a missing color
				enemyType = 0; // set enemy type to drone
			}
			
			if (wave == 9)
			{
				enemyType = 3;
				baseColor = GetColor(wave, enemyType);
			}
			else if (wave == 11)
			{
				enemyType = 4;
				baseColor = GetColor(wave, enemyType);
			}
			else if (wave == 14)
			{
				enemyType = 5;
				baseColor = GetColor(wave, enemyType);
			}
			else if (wave == 17)
			{
				enemyType = 6;
				baseColor = GetColor(wave, enemyType);
			}
			else if (wave == 19)
			{
				enemyType = 7;
				baseColor = GetColor(wave, enemyType);
			}
			else if (wave == 21)
			{
				enemyType = 8;
				baseColor = GetColor(wave, enemyType);
			}
		}
		groupMemberCount = GetGroupMemberCount(wave, enemyType);
		//reduce equal number wave group size
		if (baseColor == 3 || baseColor > 4)
		{
			groupMemberCount /= 2;
		}
		groupCount--;

		spawnTimer = 2;
	}

	private void EndWave()
	{
		wave++;
		groupCount = GetGroupCount(wave);
		enemySpeed += 0.01f;
		waveStartTimer = 3;
		waveStarted = false;
		
		// The wave % 10 rules take precedence. Remaining multiples of 5 are named on a 45-wave
		// cycle matching GetEnemyType's (wave/5 - 1) % 9 (types 0..8).
		if (wave % 10 == 3)
		{
			hud.waveName = "Bombardment Wave";
		}
		else if( wave % 10 == 6)
		{
			hud.waveName = "Dogfight Wave";
		}
		else if ( wave % 10 == 8)
		{
			hud.waveName = "Invasion Wave";
		}
		else if ( wave % 45 == 5)
		{
			hud.waveName = "Drone Wave";
		}
		else if ( wave % 45 == 10)
		{
			hud.waveName = "Bomber Wave";
		}
		else if ( wave % 45 == 15)
		{
			hud.waveName = "Fighter Wave";
		}
		else if ( wave % 45 == 20)
		{
			hud.waveName = "Smart Drone Wave";
		}
		else if ( wave % 45 == 25)
		{
			hud.waveName = "Abductor Wave";
		}
		else if ( wave % 45 == 30)
		{
			hud.waveName = "Baiter Wave";
		}
		else if ( wave % 45 == 35)
		{
			hud.waveName = "Reinforced Drone Wave";
		}
		else if ( wave % 45 == 40)
		{
			hud.waveName = "Heavy Bomber Wave";
		}
		else if ( wave % 45 == 0)
		{
			hud.waveName = "Interceptor Wave";
		}
		else
		{
			hud.waveName = null;
		}
		
		// A hint starts only once its wave is reached; Update counts its 5 second timer down and
		// then moves to the next hint.
		if (waveHintIndex < waveHints.Length && waveHints[waveHintIndex].wave <= wave)
		{		
			waveHintTimer = 5;
			
			if (waveHints[waveHintIndex].audioClip != null)
			{
				PlayAudioClip(waveHints[waveHintIndex].audioClip, Vector3.zero, waveHints[waveHintIndex].audioVolume);
			}
		}
	}

	public void TogglePause()
	{	
		if (!gameOver)
		{
			if (!paused)
			{
				Time.timeScale = 0;
				paused = true;
				GameObject go = GameObject.Find("Main Camera");
				go.audio.Pause();
				AudioSource.PlayClipAtPoint(pauseSound, Vector3.zero, pauseSoundVolume);
			}
			else
			{
				Time.timeScale = 1;
				paused = false;
				GameObject go = GameObject.Find("Main Camera");
				go.audio.Play();
				AudioSource.PlayClipAtPoint(pauseSound, Vector3.zero, pauseSoundVolume);
			}
		}
	}

	private void SpawnEnemy()
	{
		GameObject go = Instantiate(enemies[enemyType], transform.position, Quaternion.identity) as GameObject;
		go.layer = Layers.Enemy;
		IColorFire colorFireScript = go.GetComponent(typeof(IColorFire)) as IColorFire;
		if (colorFireScript != null)
		{
			if (baseColor == 7)
			{
				// Starting from lastColor forces at least one draw, repeated until the single
				// color differs from the previous one.
				int c = lastColor;
				while (c == lastColor)
				{
					c = (1 << Random.Range(0, 3));
				}
				colorFireScript.SetColor(c);
				lastColor = c;
			}
			else
			{
				colorFireScript.SetColor(baseColor);
			}
		}
		IEnemyAngle enemyAngleScript = go.GetComponent(typeof(IEnemyAngle)) as IEnemyAngle;
		if (enemyAngleScript != null)
		{
			// Random.value - 0.5 lies in [-0.5, 0.5], so enemies spread up to π/8 either side of
			// the group's base angle.
			enemyAngleScript.SetAngle(baseAngle + (Random.value-0.5f) * 0.25f * Mathf.PI);
		}

		EnemyAI enemyAI = go.GetComponent(typeof(EnemyAI)) as EnemyAI;
		// Type 9 extras are neither flagged as wave enemies nor counted, so they do not hold up
		// the end of a wave.
		if (enemyAI != null && enemyType != 9)
		{
			enemyAI.isWaveEnemy = true;
			enemyCount++;
		}
		
		groupMemberCount--;
		if (groupMemberCount == 0 && enemyType != 9)
		{
			// After a group's last member, an extra type 9 enemy spawns when the remaining group
			// count is two thirds of the total (not on wave 1) or, after wave 5, one third.
			// Example: wave 10 has 4 + 10/5 = 6 groups, so extras follow when 4 or 2 groups
			// remain.
			if ((wave != 1 && groupCount == GetGroupCount(wave)*2/3) || (wave > 5 && groupCount == GetGroupCount(wave)/3))
			{
				enemyType = 9;
				if (baseColor != 7)
				{
					// Keeps a single group color as lastColor, so the extra's random color differs
					// from it.
					lastColor = baseColor;
				}
				baseColor = 7;
				// The recursive call skips this block because enemyType is now 9, and its own
				// decrement leaves groupMemberCount at -1, which still reads as an empty group.
				SpawnEnemy();
			}
		}
		
		// Spawn delay shrinks as enemySpeed grows: 1 second at the starting 0.5.
		spawnTimer = 0.5f/enemySpeed;
	}

	/// <summary>
	/// Each accessor finds its object with FindObjectOfType on first use and caches it; a destroyed
	/// object compares equal to null in Unity, so it is looked up again.
	/// </summary>
	public static Game game{
		get {
			if (_game == null)
			{
				_game = (Game)FindObjectOfType(typeof(Game));
			}
			return _game;
		}
	}
	
	public static PlayerController playerController{
		get {
			if (_playerController == null)
			{
				_playerController = (PlayerController)FindObjectOfType(typeof(PlayerController));
			}
			return _playerController;
		}
	}
	
	public static HUD hud{
		get {
			if (_hud == null)
			{
				_hud = (HUD)FindObjectOfType(typeof(HUD));
			}
			return _hud;
		}
	}
	
	public static void PlayAudioClip(AudioClip clip, Vector3 position, float volume)
	{
		GameObject audioGameObject = new GameObject("One shot audio");
		audioGameObject.transform.position = position;
		AudioSource audioSource = (AudioSource) audioGameObject.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.minDistance = 100;
		audioSource.Play();
		
		Destroy(audioGameObject, clip.length);
	}
	
	/// <summary>
	/// Waves below 5 have as many groups as their number; from wave 5 it is 4 + wave/5, so wave 5
	/// gives 5 and wave 10 gives 6.
	/// </summary>
	public static int GetGroupCount(int wave)
	{
		//early waves are smaller to build up
		if (wave < 5)
			return wave;
		
		return 4 + wave/5;
	}
	
	public static int GetGroupMemberCount(int wave, int enemyType)
	{
		// Base size 3 + wave/3, cut per type with integer division; e.g. wave 17 gives 8, and type
		// 6 cuts that to 8/5 = 1. Types outside 1 to 8 keep the base size.
		int groupMemberCount = (3 + wave/3);
		switch(enemyType)
		{
			case 0:
				break;
			case 1:
				groupMemberCount = groupMemberCount * 3 / 4;
				break;
			case 2:
				groupMemberCount = groupMemberCount * 2 / 3;
				break;
			case 3:
				groupMemberCount = groupMemberCount / 2;
				break;
			case 4:
				groupMemberCount = groupMemberCount / 3;
				break;
			case 5:
				groupMemberCount = groupMemberCount / 3;
				break;
			case 6:
				groupMemberCount = groupMemberCount / 5;
				break;
			case 7:
				groupMemberCount = groupMemberCount / 5;
				break;
			case 8:
				groupMemberCount = groupMemberCount / 5;
				break;
			
		}
		return groupMemberCount;
	}
	
	public static int GetEnemyType(int wave, int groupCount)
	{
		// wave % 10 of 8, 3 and 6 draw from the drone, assault and fighter classes. Other
		// multiples of 5 map to type wave/5 - 1 on a 45-wave cycle: wave 50 is a drone wave again.
		if ((wave % 10) == 8)
		{
			return GetDroneType(wave);
		}
		else if ( (wave % 10) == 3)
		{
			return GetAssaultType(wave);
		}
		else if ( (wave % 10) == 6)
		{
			return GetFighterType(wave);
		}
		else if ( (wave % 5) == 0)
		{
			return (wave/5 - 1) % 9;
		}
		else
		{
			return GetAnyType(wave);
		}
	}
	
	public static int GetDroneType(int wave)
	{
		return GetClassType(wave, 0);
	}
	
	public static int GetAssaultType(int wave)
	{
		return GetClassType(wave, 1);
	}
	
	public static int GetFighterType(int wave)
	{
		return GetClassType(wave, 2);
	}
	
	/// <summary>
	/// Returns tier * 3 + offset with a tier of 0, 1 or 2, so each class moves up in steps of three
	/// types. The draw is uniform over [0, waveSum), and the loop subtracts wave, wave - 2, wave -
	/// 4, and so on while the value stays above wave. Waves up to 8 always give tier 0. Example:
	/// wave 13 uses factor 2 and waveSum 26 - 4 + 2 = 24, so draws 0 to 13 give tier 0 and draws 14
	/// to 23 give tier 1.
	/// </summary>
	public static int GetClassType(int wave, int offset)
	{
		int waveSum;
		int waveFactor = 0;
		if (wave <= 8)
		{
			waveFactor = 1;
		}
		else if (wave <= 16)
		{
			waveFactor = 2;
		}
		else
		{
			waveFactor = 3;
		}
		waveSum = waveFactor * wave - waveFactor * waveFactor + waveFactor;
		int baseEnemyType = Random.Range(0,waveSum);
		waveFactor = 0;
		while ( baseEnemyType > wave )
		{
			baseEnemyType -= wave - waveFactor*2;
			waveFactor += 1;
			
		}		
		waveFactor = waveFactor * 3 + offset;
		return waveFactor;
	}

	public static float GetAngleDiff(float angle1, float angle2)
	{
		float diff = angle1-angle2;
		while(diff > Mathf.PI)
			diff -= Mathf.PI*2;
		while(diff < -Mathf.PI)
			diff += Mathf.PI*2;
		
		return diff;
	}

	public static int GetColor(int wave, int enemyType)
	{
		int color = 0;
		int colorWave = wave;
		// Types 3 to 8 get colors as if 10 or 20 waves earlier; wave 9 with type 3 gives colorWave
		// -1, which takes the single-color branch.
		if (enemyType < 9)
			colorWave = wave - ((enemyType / 3) * 10);
		if (colorWave < 7)
		{
		
			color = 1 << Random.Range(0,3);
		}
		else if (colorWave < 12)
		{
			// From colorWave 7 there is a colorWave * 2 percent chance of color 7, the random
			// per-enemy color; e.g. colorWave 10 gives 20%.
			if (Random.Range(0,100) < (colorWave < 25 ? colorWave*2 : 50))
				color = 7;
			else
				color = 1 << Random.Range(0,3);	
		}
		else
		{
			// The chance stops rising at 50% from colorWave 25, and the fallback becomes any mask
			// from 1 to 6, so two-color groups also appear.
			if (Random.Range(0,100) < (colorWave < 25 ? colorWave*2 : 50))
				color = 7;
			else
				color = Random.Range(1,7);
		}
		return color;
	}
	
	/// <summary>
	/// Uses the same draw and loop as GetClassType, but with a factor from 1 to 9 and the tier
	/// returned directly as the type. Example: wave 4 uses factor 2 and waveSum 8 - 4 + 2 = 6, so
	/// draw 5 gives type 1 and draws 0 to 4 give type 0.
	/// </summary>
	public static int GetAnyType(int wave)
	{	
		int waveSum = 0;
		int waveFactor = 0;
		if (wave <= 2)
		{
			waveFactor = 1;
		}
		else if (wave <= 5)
		{
			waveFactor = 2;
		}
		else if (wave <= 8)
		{
			waveFactor = 3;
		}
		else if (wave <= 10)
		{
			waveFactor = 4;
		}
		else if (wave <= 13)
		{
			waveFactor = 5;
		}
		else if (wave <= 16)
		{
			waveFactor = 6;
		}
		else if (wave <= 18)
		{
			waveFactor = 7;
		}
		else if (wave <= 20)
		{
			waveFactor = 8;
		}
		else
		{
			waveFactor = 9;
		}
		waveSum = waveFactor * wave - waveFactor * waveFactor + waveFactor;
		int baseEnemyType = Random.Range(0,waveSum);
		waveFactor = 0;
		while ( baseEnemyType > wave )
		{
			baseEnemyType -= wave - waveFactor*2;
			waveFactor += 1;
			
		}		
		return waveFactor;
	}
}
