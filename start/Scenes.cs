/*
 * Builds each of the game's scenes in code. Register hands Player one builder method per scene
 * name. Each builder creates scene objects with new GameObject and reusable templates with
 * Player.Prefab, adds their scripts and fills in the public fields a scene file would have held.
 * Helpers make the pieces that repeat, and fresh named placeholder skins, textures and materials.
 * Within Playfield, the prefabs that other scripts refer to (explosion, laser, enemy laser, bomb
 * and beam) are made before those scripts.
 */
using UnityEngine;

/// <summary>
/// The game's five scenes in build order, each built in code as its scene file held it, with its prefabs and blank
/// placeholder art and sound, named so that `show` tells them apart.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Player.Register("Splash", Splash);
		Player.Register("StartMenu", StartMenu);
		Player.Register("Playfield", Playfield);
		Player.Register("Credits", Credits);
		Player.Register("SubmitScore", SubmitScore);
	}

	private static void Splash()
	{
		GUISkin skin = Skin();
		new GameObject("KongregateInitializer").AddComponent(typeof(KongregateInitializer));
		VolumeControl volume = new GameObject("Volume").AddComponent(typeof(VolumeControl)) as VolumeControl;
		volume.skin = skin;
		volume.barTexture = Texture("Volume Bar");
		GameObject splash = new GameObject("Splash");
		SplashGUI splashGUI = splash.AddComponent(typeof(SplashGUI)) as SplashGUI;
		splashGUI.skin = skin;
		splashGUI.logo = Texture("Logo");
		splashGUI.splashTime = 3;
		Transitions(splash, true);
		Loading(skin);
	}

	private static void StartMenu()
	{
		GUISkin skin = Skin();
		GameObject menu = new GameObject("Menu");
		StartMenuGUI menuGUI = menu.AddComponent(typeof(StartMenuGUI)) as StartMenuGUI;
		menuGUI.skin = skin;
		menuGUI.backdrop = Texture("Menu Backdrop");
		menuGUI.logo = Texture("Logo");
		Transitions(menu, true);
		Music();
		Loading(skin);
	}

	private static void Credits()
	{
		GameObject credits = new GameObject("Credits");
		CreditsGUI creditsGUI = credits.AddComponent(typeof(CreditsGUI)) as CreditsGUI;
		creditsGUI.skin = Skin();
		creditsGUI.backdrop = Texture("Credits Backdrop");
		// The fade starts 4660 units into the roll: about a minute.
		creditsGUI.speed = 80;
		// The clip and loop are set after AddComponent but still count for AudioSource's play on
		// Awake. While Player builds a scene, each component's Awake waits until the whole scene
		// is built, and the same holds for the game music in Playfield.
		AudioSource music = credits.AddComponent(typeof(AudioSource)) as AudioSource;
		music.clip = new AudioClip("Credits Music", 180);
		music.loop = true;
		Transitions(credits, true);
	}

	private static void SubmitScore()
	{
		GameObject submit = new GameObject("Submit");
		SubmitScoreGUI submitGUI = submit.AddComponent(typeof(SubmitScoreGUI)) as SubmitScoreGUI;
		submitGUI.skin = Skin();
		submitGUI.backdrop = Texture("Submit Backdrop");
		submitGUI.logo = Texture("Logo");
		// Unlike the other scenes, this one gets a SceneTransition but no SceneManager.
		Transitions(submit, false);
		Music();
	}

	private static void Playfield()
	{
		GUISkin skin = Skin();
		AudioSource music = new GameObject("Main Camera").AddComponent(typeof(AudioSource)) as AudioSource;
		music.clip = new AudioClip("Game Music", 180);
		music.loop = true;

		GameObject explosion = Player.Prefab("Explosion");
		// The ship, the Fighter, the Baiter and the Interceptor all share this one 0.3-second
		// clip, while every other sound is a new clip at each use.
		AudioClip fireSound = new AudioClip("Laser Sound", 0.3f);
		GameObject laser = Player.Prefab("Laser");
		laser.AddComponent(typeof(LaserAI));
		laser.AddComponent(typeof(LineRenderer));
		Collider(laser, 0.1f);

		EnemyAI enemyLaser = Enemy("Enemy Laser", typeof(EnemyLaserAI), explosion, false);
		enemyLaser.canCollideLayer = Layers.EnemyFire;
		enemyLaser.canBeShotDown = false;
		enemyLaser.points = 0;
		EnemyAI bomb = Enemy("Bomb", typeof(BombAI), explosion, false);
		bomb.canCollideLayer = Layers.EnemyBomb;
		bomb.color = 0;
		bomb.distance = 3;
		bomb.points = 0;
		// The beam is built by hand rather than through Enemy, so it has no collider, explosion or
		// sounds, only its script and a Lines child made from its own prefab.
		GameObject beam = Player.Prefab("Abduction Beam");
		AbductionBeamAI beamAI = beam.AddComponent(typeof(AbductionBeamAI)) as AbductionBeamAI;
		beamAI.canCollide = false;
		beamAI.scaleIsDistanceBased = false;
		beamAI.planetDamage = 100;
		Lines(beam, Player.Prefab("Abduction Beam Lines"));

		Game game = new GameObject("Game").AddComponent(typeof(Game)) as Game;
		game.renderColors = new Color[8];
		// Each index's bits give the colour's channels, with bit 0 red, bit 1 green and bit 2
		// blue: 3 is (1,1,0) yellow, 6 is (0,1,1) cyan, 7 is white and 0 is black.
		for (int i = 0; i < 8; i++)
		{
			game.renderColors[i] = new Color(i & 1, (i >> 1) & 1, (i >> 2) & 1);
		}
		game.backdropMaterials = new Material[] { NamedMaterial("Nebula Backdrop"), NamedMaterial("Galaxy Backdrop"), NamedMaterial("Star Field Backdrop") };
		// Each enemy's slot, not its order of creation, places it in game.enemies: 0 Drone, 1
		// Bomber, 2 Fighter, 3 Smart Drone, 4 Abductor, 5 Baiter, 6 Reinforced Drone, 7 Heavy
		// Bomber, 8 Interceptor, 9 Base Ship. Types that need extra fields stay in typed locals
		// until all are made. Every slot must be filled before the copy loop, which would throw on
		// a null entry.
		EnemyAI[] enemies = new EnemyAI[10];
		enemies[0] = Enemy("Drone", typeof(DroneAI), explosion, false);
		BomberAI bomber = Enemy("Bomber", typeof(BomberAI), explosion, false) as BomberAI;
		bomber.bombPrefab = bomb.gameObject;
		FighterAI fighter = Enemy("Fighter", typeof(FighterAI), explosion, false) as FighterAI;
		fighter.laserPrefab = enemyLaser.gameObject;
		fighter.fireAudio = fireSound;
		// Only Smart Drone, Abductor and Baiter pass alerted, so only they get a proximity alerter
		// child.
		enemies[3] = Enemy("Smart Drone", typeof(SmartDroneAI), explosion, true);
		AbductorAI abductor = Enemy("Abductor", typeof(AbductorAI), explosion, true) as AbductorAI;
		abductor.beamPrefab = beam;
		DecoyAI baiter = Enemy("Baiter", typeof(DecoyAI), explosion, true) as DecoyAI;
		baiter.laserPrefab = enemyLaser.gameObject;
		baiter.fireAudio = fireSound;
		// Reinforced Drone and Heavy Bomber reuse the DroneAI and BomberAI scripts and differ from
		// Drone and Bomber in name and in a startingHealth of 3.
		enemies[6] = Enemy("Reinforced Drone", typeof(DroneAI), explosion, false);
		enemies[6].startingHealth = 3;
		BomberAI heavyBomber = Enemy("Heavy Bomber", typeof(BomberAI), explosion, false) as BomberAI;
		heavyBomber.bombPrefab = bomb.gameObject;
		heavyBomber.startingHealth = 3;
		InterceptorAI interceptor = Enemy("Interceptor", typeof(InterceptorAI), explosion, false) as InterceptorAI;
		interceptor.laserPrefab = enemyLaser.gameObject;
		interceptor.fireAudio = fireSound;
		enemies[9] = Enemy("Base Ship", typeof(BaseShipAI), explosion, false);
		enemies[1] = bomber;
		enemies[2] = fighter;
		enemies[4] = abductor;
		enemies[5] = baiter;
		enemies[7] = heavyBomber;
		enemies[8] = interceptor;
		game.enemies = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			game.enemies[i] = enemies[i].gameObject;
		}
		string[] powerUpNames = { "Speed Down", "Double Fire", "Rapid Fire" };
		game.powerUps = new GameObject[3];
		game.powerUpTextures = new Texture[3];
		for (int i = 0; i < 3; i++)
		{
			// Each power-up's type is its loop index, so game.powerUps[i] and
			// game.powerUpTextures[i] line up: 0 Speed Down, 1 Double Fire, 2 Rapid Fire. Their
			// textures are named like "Rapid Fire Icon" and their messages like "Rapid Fire!".
			PowerupAI powerUp = Enemy(powerUpNames[i], typeof(PowerupAI), explosion, false) as PowerupAI;
			powerUp.type = i;
			powerUp.message = powerUpNames[i] + "!";
			powerUp.canCollideLayer = Layers.Neutral;
			powerUp.canHarmPlanet = false;
			powerUp.canBeShotDown = false;
			powerUp.points = 0;
			// This replaces the Explosion clip that Enemy gave it.
			powerUp.explosionAudio = new AudioClip("Power Up Sound", 1);
			game.powerUps[i] = powerUp.gameObject;
			game.powerUpTextures[i] = Texture(powerUpNames[i] + " Icon");
		}
		WaveHint colourHint = new WaveHint();
		colourHint.wave = 1;
		colourHint.hint = "Only a laser of an enemy's own colour destroys it";
		colourHint.audioClip = new AudioClip("Hint Sound", 1);
		WaveHint mixHint = new WaveHint();
		mixHint.wave = 5;
		mixHint.hint = "Hold two fire buttons together to fire their mixture";
		game.waveHints = new WaveHint[] { colourHint, mixHint };
		game.pauseSound = new AudioClip("Pause Sound", 0.5f);
		game.pauseSoundVolume = 1;
		game.oneUpSound = new AudioClip("One Up Sound", 1);
		game.oneUpSoundVolume = 1;
		game.pointsFloaterPrefab = Player.Prefab("Points");
		game.pointsFloaterPrefab.AddComponent(typeof(TextMesh));
		game.instructions = "Left and Right Arrows move - Fire1 red, Fire2 green, Fire3 blue, together they mix - P pauses";

		GameObject ship = new GameObject("Player");
		ship.layer = Layers.Player;
		// The ship starts 1.5 units above the planet's centre, on the same z of -2. With the
		// planet's collider radius of 1 and the ship's 0.1, that leaves a gap of 0.4.
		ship.transform.position = new Vector3(0, 1.5f, -2);
		PlayerController controller = ship.AddComponent(typeof(PlayerController)) as PlayerController;
		controller.laserPrefab = laser;
		controller.explosionPrefab = explosion;
		controller.fireAudio = fireSound;
		controller.explosionAudio = new AudioClip("Explosion", 1);
		Collider(ship, 0.1f);
		// Unlike the enemies' Lines, which are prefabs, the ship's Lines child is an ordinary
		// scene object.
		Lines(ship, new GameObject("Ship Lines"));

		GameObject planet = new GameObject("Planet");
		planet.layer = Layers.Planet;
		planet.transform.position = new Vector3(0, 0, -2);
		planet.AddComponent(typeof(PlanetAI));
		Collider(planet, 1);
		planet.AddComponent(typeof(CombineChildMeshes));
		PlanetPart(planet, "Planet Surface", 1);
		PlanetPart(planet, "Planet Clouds", 1.1f);

		GameObject hud = new GameObject("HUD");
		(hud.AddComponent(typeof(HUD)) as HUD).guiSkin = skin;
		// This must run first, because the next line fetches the SceneTransition it adds.
		Transitions(hud, true);
		// Title is chosen while the game is paused, at time scale 0.
		(hud.GetComponent(typeof(SceneTransition)) as SceneTransition).runWhenPaused = true;
		GameObject backdrop = new GameObject("Backdrop");
		backdrop.AddComponent(typeof(BackdropRotator));
		backdrop.AddComponent(typeof(MeshRenderer));
	}

	/// <summary>An enemy-like prefab: its script, a collider, a child with a LineRenderer and, for those alerted to
	/// lasers, a child with a ProximityAlerter and a larger collider.</summary>
	private static EnemyAI Enemy(string name, System.Type script, GameObject explosion, bool alerted)
	{
		GameObject go = Player.Prefab(name);
		EnemyAI ai = go.AddComponent(script) as EnemyAI;
		ai.explosionPrefab = explosion;
		ai.explosionAudio = new AudioClip("Explosion", 1);
		ai.hitAudio = new AudioClip("Hit Sound", 0.5f);
		Collider(go, 1);
		Lines(go, Player.Prefab(name + " Lines"));
		if (alerted)
		{
			GameObject alerter = Player.Prefab(name + " Alerter");
			alerter.AddComponent(typeof(ProximityAlerter));
			// The alerter's collider, of radius 5, is five times the enemy's own. Neither object
			// has been moved, so after parenting the alerter stays centred on the enemy.
			Collider(alerter, 5);
			alerter.transform.parent = go.transform;
		}
		return ai;
	}

	private static void PlanetPart(GameObject planet, string name, float scale)
	{
		GameObject part = new GameObject(name);
		part.transform.parent = planet.transform;
		// Parenting keeps the world position, so the new part, made at the world origin, would sit
		// at local (0,0,2) under the planet at (0,0,-2). Zeroing it centres the part on the
		// planet.
		part.transform.localPosition = Vector3.zero;
		part.transform.localScale = new Vector3(scale, scale, scale);
		Mesh mesh = new Mesh();
		mesh.name = name;
		// A square from -1 to 1 in x and y, split into triangles 0-1-2 and 0-2-3. Scaled by 1.1,
		// the cloud square reaches 1.1 from the centre, past the surface's 1.
		mesh.vertices = new Vector3[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(1, 1, 0), new Vector3(-1, 1, 0) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		(part.AddComponent(typeof(MeshFilter)) as MeshFilter).sharedMesh = mesh;
		(part.AddComponent(typeof(MeshRenderer)) as MeshRenderer).sharedMaterials = new Material[] { NamedMaterial("Planet") };
	}

	private static void Lines(GameObject parent, GameObject lines)
	{
		lines.AddComponent(typeof(LineRenderer));
		lines.transform.parent = parent.transform;
	}

	private static void Collider(GameObject go, float radius)
	{
		(go.AddComponent(typeof(SphereCollider)) as SphereCollider).radius = radius;
	}

	/// <summary>The menu music's factory, with its template: a prefab with MenuMusic and a looping AudioSource.</summary>
	private static void Music()
	{
		GameObject template = Player.Prefab("Menu Music");
		template.AddComponent(typeof(MenuMusic));
		(template.AddComponent(typeof(AudioSource)) as AudioSource).loop = true;
		MenuMusicFactory factory = new GameObject("Music").AddComponent(typeof(MenuMusicFactory)) as MenuMusicFactory;
		factory.musicTemplate = template;
		factory.audioClip = new AudioClip("Menu Music", 120);
	}

	private static void Transitions(GameObject go, bool sceneManager)
	{
		if (sceneManager)
		{
			go.AddComponent(typeof(SceneManager));
		}
		(go.AddComponent(typeof(SceneTransition)) as SceneTransition).transitionTexture = Texture("Fade");
	}

	private static void Loading(GUISkin skin)
	{
		LoadingStatusGUI loading = new GameObject("Loading").AddComponent(typeof(LoadingStatusGUI)) as LoadingStatusGUI;
		loading.skin = skin;
		loading.barTexture = Texture("Loading Bar");
	}

	/// <summary>
	/// Each call makes a new skin, so objects share one only where a builder passes the same local,
	/// as Splash, StartMenu and Playfield do.
	/// </summary>
	private static GUISkin Skin()
	{
		GUISkin skin = new GUISkin();
		skin.name = "Game Skin";
		return skin;
	}

	private static Texture2D Texture(string name)
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.name = name;
		return texture;
	}

	private static Material NamedMaterial(string name)
	{
		Material material = new Material();
		material.name = name;
		return material;
	}
}
