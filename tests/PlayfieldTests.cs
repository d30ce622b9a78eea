/*
 * Drives the Playfield scene through Play's typed commands and checks the game's rules from what
 * the player printed and from fields of the Game, ship and enemy components. Most tests start from
 * Play.Playfield, whose waves are held back. They place enemies with Play.Spawn at a chosen
 * colour, angle and distance and move time forward with wait commands. Each Play.Do call swaps in
 * a fresh StringWriter, so the string it returns holds only the output of its own commands. Tests
 * that need live waves use Play.Begin instead, and several set Game fields directly to jump to a
 * wave, score or population.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayfieldTests
{
	[Fact]
	public void PlayOpensThePlayfieldWithoutTheMenuMusic()
	{
		Play.Begin("StartMenu");
		string playfield = Play.Do("click Play", "wait 1.5", "show");
		Assert.Contains("Loaded scene Playfield", playfield);
		Assert.Contains("audio: Game Music", playfield);
		// The menu track must not follow the player into the Playfield, unlike other loads, where
		// the next test shows it carried over.
		Assert.DoesNotContain("Menu Music", playfield);
	}

	[Fact]
	public void MenuMusicIsKeptThroughLoadsAndKeepsAClipOfTheSameName()
	{
		Play.Begin("StartMenu");
		// The short wait lets the StartMenu's objects run a frame before MenuMusic is looked up.
		Play.Do("wait 0.1");
		MenuMusic music = Play.Find<MenuMusic>();
		AudioClip clip = music.audio.clip;
		Application.LoadLevel("SubmitScore");
		Assert.Contains("Loaded scene SubmitScore", Play.Do("wait 0.1"));
		// Assert.Same checks identity: the very same MenuMusic object and clip survive the load
		// rather than a new copy from the next scene.
		Assert.Same(music, Play.Find<MenuMusic>());
		Assert.Same(clip, music.audio.clip);
		Assert.True(music.audio.isPlaying);
	}

	[Fact]
	public void WavesStartNamedWithHintsAndGroupsOfTheirTypes()
	{
		Play.Begin("Playfield");
		Game game = Play.Find<Game>();
		string first = Play.Do("wait 3.5", "show");
		Assert.Contains("label: Wave 1", first);
		Assert.Contains("label: Only a laser of an enemy's own colour destroys it", first);
		Assert.Contains("audio: Hint Sound", first);
		// At 9 seconds in all, the first group has put out a drone in one of the colours 1, 2 or
		// 4, counted as a wave enemy.
		Play.Do("wait 5.5");
		DroneAI drone = Play.Find<DroneAI>();
		Assert.Contains(drone.color, new int[] { 1, 2, 4 });
		Assert.True(drone.isWaveEnemy);
		// Clearing wave 2 opens wave 3: a bombardment by the assault class, a little faster.
		game.wave = 2;
		// Zeroing the group, member and enemy counts makes wave 2 count as cleared on the next
		// frame.
		game.groupCount = game.groupMemberCount = game.enemyCount = 0;
		float speed = game.enemySpeed;
		Assert.Contains("label: Wave 3 - Bombardment Wave", Play.Do("wait 0.1", "show"));
		// Each new wave adds 0.01 to enemySpeed, compared to four decimal places.
		Assert.Equal(speed + 0.01f, game.enemySpeed, 4);
		Play.Do("wait 6");
		Assert.True(Play.Find<BomberAI>().isWaveEnemy);
	}

	/// <summary>
	/// Holds every given button before a single 0.02-second frame so they count as pressed
	/// together, then returns the colours of all LaserAI objects alive at that moment. The
	/// 2.1-second wait afterwards keeps this volley out of the next call's lookup, which the exact
	/// arrays asserted below depend on.
	/// </summary>
	static int[] Fire(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Play.Do("hold " + button);
		}
		Play.Do("wait 0.02");
		foreach (string button in buttons)
		{
			Play.Do("release " + button);
		}
		int[] colors = Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(LaserAI)), delegate(UnityEngine.Object laser) { return ((LaserAI)laser).color; });
		Play.Do("wait 2.1");
		return colors;
	}

	[Fact]
	public void ShipMovesRoundThePlanetAndFiresColoursTheirMixturesDoubleAndRapid()
	{
		Play.Playfield();
		PlayerController ship = Play.Find<PlayerController>();
		// Holding right for 1 second turns the ship by 1 radian. Then 1.5 seconds left goes from 1
		// to -0.5, which the ship keeps wrapped as 2π - 0.5.
		Play.Do("hold RightArrow", "wait 1", "release RightArrow");
		Assert.Equal(1f, ship.angle, 2);
		Play.Do("hold LeftArrow", "wait 1.5", "release LeftArrow");
		Assert.Equal(2 * Mathf.PI - 0.5f, ship.angle, 2);
		// Mixed colours are sums of the single ones: Fire2 alone destroys a colour-2 drone, and
		// Fire3 a colour-4 one, in tests below. So Fire2 with Fire3 gives 2 + 4 = 6, and with
		// double fire, Fire1 with Fire3 gives two lasers of 1 + 4 = 5. All three buttons at once
		// fire nothing.
		Assert.Equal(new int[] { 1 }, Fire("Fire1"));
		Assert.Equal(new int[] { 6 }, Fire("Fire2", "Fire3"));
		Assert.Empty(Fire("Fire1", "Fire2", "Fire3"));
		ship.doubleFireTimer = 10;
		Assert.Equal(new int[] { 5, 5 }, Fire("Fire1", "Fire3"));
		ship.doubleFireTimer = 0;
		// One second of held Fire1 at the normal rate gives the baseline. With rapidFireTimer set,
		// the same hold must give twice as many lasers, within a tolerance of one.
		Play.Do("hold Fire1", "wait 1", "release Fire1");
		int normal = UnityEngine.Object.FindObjectsOfType(typeof(LaserAI)).Length;
		Play.Do("wait 2.1");
		ship.rapidFireTimer = 10;
		Play.Do("hold Fire1", "wait 1", "release Fire1");
		Assert.Equal(2 * normal, UnityEngine.Object.FindObjectsOfType(typeof(LaserAI)).Length, 1.0);
	}

	[Fact]
	public void OnlyAShotOfTheEnemysColourDestroysItForItsFloatingPoints()
	{
		Game game = Play.Playfield();
		EnemyAI drone = Play.Spawn(game.enemies[0], 2, 0, 3.5f);
		// Shots of colours 1 and 4 pass the colour-2 drone at angle 0 without harm and without
		// score.
		Play.Do("hold Fire1", "wait 0.5", "release Fire1", "hold Fire3", "wait 0.5", "release Fire3");
		// A destroyed Unity object converts to false, so Assert.True and Assert.False on it check
		// whether it still exists.
		Assert.True(drone);
		Assert.Equal(0, game.score);
		Vector3 position = drone.transform.position;
		string shot = Play.Do("hold Fire2", "wait 0.5", "release Fire2", "show");
		Assert.False(drone);
		Assert.Equal(100, game.score);
		Assert.Contains("text: 100", shot);
		// The floating score text appears at the drone's last height, compared to whole units.
		Assert.Equal(position.y, Play.Find<TextMesh>().transform.position.y, 0);
	}

	[Fact]
	public void DronesDiveAndBombersOrbitDroppingBombs()
	{
		Game game = Play.Playfield();
		// The drone at angle π dives from distance 5 to 3 within 4 seconds without turning. The
		// bomber drops from 4 to an orbit at exactly 3.
		EnemyAI drone = Play.Spawn(game.enemies[0], 1, Mathf.PI, 5);
		BomberAI bomber = Play.Spawn(game.enemies[1], 1, Mathf.PI / 2, 4) as BomberAI;
		Play.Do("wait 4");
		Assert.Equal(3f, drone.distance, 1);
		Assert.Equal(Mathf.PI, drone.angle, 3);
		Assert.Equal(3f, bomber.distance);
		float angle = bomber.angle;
		// Over the next 4.5 seconds the bomber moves round and drops a colour-0 bomb, the kind any
		// shot destroys in the colour-zero test.
		Play.Do("wait 4.5");
		Assert.NotEqual(angle, bomber.angle);
		Assert.Equal(0, Play.Find<BombAI>().color);
	}

	[Fact]
	public void FightersBaitersAndInterceptorsWeaveShootWarnAndGoMad()
	{
		// Indices 2, 5 and 8 of game.enemies are the three types in the test name. Each gets a
		// freshly begun Playfield, so objects left from the previous pass do not count.
		foreach (int type in new int[] { 2, 5, 8 })
		{
			Game game = Play.Playfield();
			// With dynamic, the loop reads each type's own fields, such as movementTimer and
			// isMad, bound at run time to the spawned component.
			dynamic enemy = Play.Spawn(game.enemies[type], 1, Mathf.PI, 5);
			Play.Do("wait 0.1");
			Assert.NotNull(Play.Find<EnemyLaserAI>());
			float distance = enemy.distance, angle = enemy.angle;
			Play.Do("wait 1");
			Assert.NotEqual(distance, (float)enemy.distance);
			Assert.NotEqual(angle, (float)enemy.angle);
			// Jumping movementTimer to 49.9 brings the HUD warning within 0.2 seconds and madness
			// within the next 5, without waiting out the timer.
			enemy.movementTimer = 49.9f;
			Play.Do("wait 0.2");
			Assert.StartsWith("WARNING!!!", Game.hud.message);
			Assert.False(enemy.isMad);
			Play.Do("wait 5");
			Assert.True(enemy.isMad);
		}
	}

	[Fact]
	public void SmartDronesAbductorsAndBaitersDodgeLasersTheyAreAlertedTo()
	{
		foreach (int type in new int[] { 3, 4, 5 })
		{
			Game game = Play.Playfield();
			// Colour 4 at angle 0.1 and distance 3 sits just ahead of the ship's starting angle 0.
			// There a colour-1 laser can alert the enemy without destroying it.
			dynamic enemy = Play.Spawn(game.enemies[type], 4, 0.1f, 3);
			Play.Do("wait 0.1");
			if (type == 5)
			{
				// Only the baiter gets directionMod -1 before the shot; with it, the same
				// rising-angle check holds for all three types.
				enemy.directionMod = -1f;
			}
			Play.Do("hold Fire1", "wait 0.02", "release Fire1");
			// Waits frame by frame, at most 20 frames or 0.4 seconds, until the laser shows up in
			// alertObjects. Then the next 0.05 seconds must carry the angle upward.
			for (int frames = 0; enemy.alertObjects.Count == 0 && frames < 20; frames++)
			{
				Play.Do("wait 0.02");
			}
			float angle = enemy.angle;
			Play.Do("wait 0.05");
			Assert.True(enemy.angle > angle, "type " + type + " keeps its course");
		}
	}

	[Fact]
	public void AbductorsBeamUpPopulation()
	{
		Game game = Play.Playfield();
		// At distance 3.1 the abductor is close enough that its beam is up within half a second
		// and costs over 200 population in 5 seconds.
		AbductorAI abductor = Play.Spawn(game.enemies[4], 1, Mathf.PI, 3.1f) as AbductorAI;
		Play.Do("wait 0.5");
		Assert.NotNull(abductor.beam);
		int population = game.population;
		Play.Do("wait 5");
		Assert.True(game.population < population - 200);
	}

	[Fact]
	public void ShotBaseShipLeavesAPowerUpThatTheShipCatches()
	{
		Game game = Play.Playfield();
		EnemyAI baseShip = Play.Spawn(game.enemies[9], 1, 0, 3);
		// One Fire1 shot along angle 0 destroys the base ship there, and within 4 seconds its
		// power-up has reached the ship.
		string caught = Play.Do("press Fire1", "wait 4", "show");
		Assert.False(baseShip);
		// The HUD message is the power-up's name followed by exclamation marks. The label and icon
		// texture printed with it are built from that name.
		string name = Game.hud.message.TrimEnd('!');
		Assert.Contains(name, new string[] { "Speed Down", "Double Fire", "Rapid Fire" });
		Assert.Contains("label: " + name + "!", caught);
		Assert.Contains("texture: " + name + " Icon", caught);
		PlayerController ship = Play.Find<PlayerController>();
		// Whichever of the three power-ups was caught, its timer is the largest of the three and
		// lies between 27 and 30 when checked.
		Assert.InRange(Math.Max(game.speedDownTimer, Math.Max(ship.doubleFireTimer, ship.rapidFireTimer)), 27, 30);
	}

	[Fact]
	public void PopulationGrowsToTenThousandAndFallsWithEachHit()
	{
		Game game = Play.Playfield();
		game.population = 9990;
		Play.Do("wait 5");
		// Growth stops at 10000: from 9990, five seconds of growth end exactly there.
		Assert.Equal(10000, game.population);
		Play.Spawn(game.enemies[0], 1, Mathf.PI, 1.5f);
		Play.Do("wait 1");
		// A drone that reaches the planet costs 1000; the small range allows for growth in the
		// second after the hit.
		Assert.InRange(game.population, 9000, 9004);
	}

	[Fact]
	public void ShipDiesOnAnEnemyOrItsLaserAndRespawnsInvincibleWhileLivesLast()
	{
		Game game = Play.Playfield();
		PlayerController ship = Play.Find<PlayerController>();
		Play.Spawn(game.enemies[0], 1, 0, 2.2f).isWaveEnemy = true;
		Play.Spawn(game.enemies[0], 1, Mathf.PI, 5).isWaveEnemy = true;
		// Both drones are counted by hand, as wave spawning would count them.
		game.enemyCount += 2;
		Play.Do("wait 1");
		Assert.Equal(1, game.lives);
		// enemyCount falls from 2 to 0 within a second, so the ship's death also removes the far
		// drone. In the dive test, a drone like that one is still at distance 3 after 4 seconds.
		Assert.Equal(0, game.enemyCount);
		Assert.False(ship.canMove);
		Play.Do("wait 3");
		Assert.True(ship.canMove);
		Assert.True(ship.invincibilityTimer > 0);
		game.lives = 0;
		Play.Do("wait 2");
		// With lives at 0, a fighter's laser placed at distance 2.2 on angle 0, where the first
		// drone struck, ends the game.
		Play.Spawn((game.enemies[2].GetComponent(typeof(FighterAI)) as FighterAI).laserPrefab, 1, 0, 2.2f);
		Play.Do("wait 2");
		Assert.True(game.gameOver);
	}

	[Fact]
	public void BonusShipsComeAt20000ThenEvery50000OneAFrame()
	{
		Game game = Play.Playfield();
		// Lives start at 2. Score 19999 gives nothing, and 20000 gives the first bonus ship.
		game.score = 19999;
		Play.Do("wait 0.1");
		Assert.Equal(2, game.lives);
		game.score = 20000;
		Assert.Contains("label: Bonus Ship Awarded!", Play.Do("wait 0.02", "show"));
		Assert.Equal(3, game.lives);
		// Bonus ships then come every 50000: at 130000, both 70000 and 120000 have been passed.
		// One ship is awarded per frame, so two frames bring lives to 5 and the next threshold to
		// 170000.
		game.score = 130000;
		Play.Do("wait 0.02");
		Assert.Equal(4, game.lives);
		Play.Do("wait 0.02");
		Assert.Equal(5, game.lives);
		Assert.Equal(170000, game.nextLifeScore);
	}

	[Fact]
	public void HudShowsTheGameAndAltZHidesIt()
	{
		Game game = Play.Playfield();
		game.score = 1234;
		game.wave = 2;
		string hud = Play.Do("wait 0.1", "show");
		// The score is printed with a thousands separator. Population, lives and wave come from
		// the new game's values and the wave set above.
		foreach (string line in new string[] { "label: Score 1,234", "label: Next Ship At 20,000", "label: Pop. 6,000m", "label: Left 2", "label: Wave 2" })
		{
			Assert.Contains(line, hud);
		}
		// Alt+Z toggles the HUD: the first press hides every Score line, the second brings them
		// back.
		Assert.DoesNotContain("Score", Play.Do("hold LeftAlt", "press Z", "release LeftAlt", "show"));
		Assert.Contains("Score", Play.Do("hold LeftAlt", "press Z", "release LeftAlt", "show"));
	}

	[Fact]
	public void PauseHoldsTheGameAndItsMusicUntilResumedAndTitleLeaves()
	{
		Game game = Play.Playfield();
		string paused = Play.Do("press P", "show");
		Assert.Contains("label: Paused", paused);
		Assert.DoesNotContain("Game Music", paused);
		// Pausing stops the music and sets Time.timeScale to 0, so waits do not advance the game
		// until Resume.
		Assert.Equal(0, Time.timeScale);
		string resumed = Play.Do("click Resume", "wait 0.1", "show");
		Assert.DoesNotContain("Paused", resumed);
		Assert.Contains("audio: Game Music", resumed);
		// Escape pauses as P does, and the Title button then returns to the StartMenu within 1.1
		// seconds.
		Play.Do("press Escape");
		Assert.True(game.paused);
		Assert.Contains("Loaded scene StartMenu", Play.Do("click Title", "wait 1.1"));
	}

	[Fact]
	public void GameOverZoomsAndSendsTheStatsToThePageOnce()
	{
		Play.Begin("Splash");
		// Signing in through the page API on the splash is what lets the game over below submit
		// its stats.
		Play.Do("send KongregateInitializer OnApiLoaded 7|guest|abc");
		Application.LoadLevel("Playfield");
		Play.Do("wait 0.1");
		Game game = Play.Find<Game>();
		game.score = 4200;
		game.wave = 5;
		// Removing the whole population ends the game at once. The two seconds of frames after it
		// must print each stats submission exactly once, not once per frame.
		game.ReducePopulation(game.population);
		string over = Play.Do("wait 2", "show");
		Assert.Contains("label: Game Over", over);
		Assert.Single(Regex.Matches(over, Regex.Escape("ExternalCall: kongregate.stats.submit(\"BestScore\", 4200)")));
		Assert.Single(Regex.Matches(over, Regex.Escape("ExternalCall: kongregate.stats.submit(\"BestWave\", 5)")));
		// gameOverTimer has counted about the two seconds since the game ended.
		Assert.Equal(2f, Play.Find<HUD>().gameOverTimer, 1);
	}

	[Fact]
	public void BackdropCrossFadesFromWaveSix()
	{
		Game game = Play.Playfield();
		Renderer backdrop = GameObject.Find("Backdrop").renderer;
		game.wave = 5;
		Play.Do("wait 1");
		Assert.Equal("Nebula Backdrop", backdrop.materials[0].name);
		// Up to wave 5 the nebula stays, with the second material fully transparent.
		Assert.Equal(0f, backdrop.materials[1].color.a);
		game.wave = 6;
		Play.Do("wait 2.5");
		// From wave 6 the second material fades in, about half opaque after 2.5 seconds. By 5.5
		// seconds the pair has moved on, with the galaxy in front and the star field behind.
		Assert.Equal(0.5f, backdrop.materials[1].color.a, 1);
		Play.Do("wait 3");
		Assert.Equal("Galaxy Backdrop", backdrop.materials[0].name);
		Assert.Equal("Star Field Backdrop", backdrop.materials[1].name);
	}

	[Fact]
	public void PlanetsChildMeshesAreCombinedAtTheStart()
	{
		Play.Playfield();
		GameObject planet = GameObject.Find("Planet");
		Play.Do("wait 0.1");
		Mesh mesh = (planet.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		// The index list is two quads of four vertices each, the second offset by 4, as combining
		// two child meshes gives. Vertex 6 lies in the second quad at x 1.1.
		Assert.Equal(new int[] { 0, 1, 2, 0, 2, 3, 4, 5, 6, 4, 6, 7 }, mesh.triangles);
		Assert.Equal(1.1f, mesh.vertices[6].x, 3);
		Assert.True(planet.renderer.enabled);
		// The planet's own renderer draws the combined mesh, while the cloud child's renderer is
		// off.
		Assert.False(GameObject.Find("Planet Clouds").renderer.enabled);
	}

	[Fact]
	public void ColourZeroTakesAnyShotAndReinforcedEnemiesTakeThree()
	{
		Game game = Play.Playfield();
		EnemyAI bomb = Play.Spawn((game.enemies[1].GetComponent(typeof(BomberAI)) as BomberAI).bombPrefab, 0, 0, 3);
		// A colour-0 bomb falls to a colour-4 shot, which would not harm an enemy of another
		// colour.
		Play.Do("press Fire3", "wait 0.3");
		Assert.False(bomb);
		EnemyAI drone = Play.Spawn(game.enemies[6], 4, 0, 4);
		Play.Do("press Fire3", "wait 0.3", "press Fire3", "wait 0.3");
		// The reinforced drone of index 6 loses one health per matching shot. After two it has 1
		// left, and the third destroys it.
		Assert.Equal(1, drone.health);
		Play.Do("press Fire3", "wait 0.3");
		Assert.False(drone);
	}

	[Fact]
	public void BaseShipFollowsTheGroupsAtTwoThirdsAndOneThirdOfTheWave()
	{
		Game game = Play.Playfield();
		// Wave 10 has 6 groups: a base ship follows the group after which 4, or 2, are left to come.
		int[] groupsLeft = { 5, 4, 3, 2 };
		int[] baseShips = { 0, 1, 1, 2 };
		// Each pass sets up the last member of a group, due this frame, with groupCount at 5, 4, 3
		// and then 2. baseShips holds the running total, which rises only on the passes with 4 and
		// 2 left.
		for (int i = 0; i < 4; i++)
		{
			game.wave = 10;
			game.waveStarted = true;
			game.groupCount = groupsLeft[i];
			game.groupMemberCount = 1;
			game.enemyType = 0;
			game.spawnTimer = 0;
			Play.Do("wait 0.02");
			Assert.Equal(baseShips[i], UnityEngine.Object.FindObjectsOfType(typeof(BaseShipAI)).Length);
		}
		Assert.False(Play.Find<BaseShipAI>().isWaveEnemy);
		// enemyCount ends at 4, one per pass, so the two base ships are left out of the wave's
		// count.
		Assert.Equal(4, game.enemyCount);
	}

	[Fact]
	public void PowerUpsAlreadyRunningAreLessLikely()
	{
		Game game = Play.Playfield();
		EnemyAI baseShip = Play.Spawn(game.enemies[9], 1, Mathf.PI, 5);
		game.speedDownTimer = 100;
		for (int i = 0; i < 700; i++)
		{
			// The base ship's explosion is triggered 700 times in place, each call dropping one
			// power-up.
			baseShip.gameObject.SendMessage("OnExplode", null);
		}
		int[] counts = new int[3];
		foreach (PowerupAI powerUp in UnityEngine.Object.FindObjectsOfType(typeof(PowerupAI)))
		{
			counts[powerUp.type]++;
		}
		// With speedDownTimer running, type 0 appears about 100 times in 700 and the other two
		// about 300 each, a one-to-three ratio. The ranges leave room for chance under the seed
		// Play.Begin sets.
		Assert.InRange(counts[0], 60, 140);
		Assert.InRange(counts[1], 240, 360);
		Assert.InRange(counts[2], 240, 360);
	}
}
