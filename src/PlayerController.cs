/*
 * Player ship that moves around a fixed circle, fires color-coded lasers chosen by button
 * combination, and handles death, respawn and timed power-ups. Update counts timers down, moves or
 * waits to respawn, and then fires. LateUpdate moves the object between the Player and Neutral
 * layers, which turns collisions on or off. Power-up timers are set from outside, and Explode
 * resets them and takes a life or ends the game.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	public float angle = 0;
	public float distance = 1.5f;
	public float movementSpeed = 1;

	public GameObject laserPrefab;
	public GameObject explosionPrefab;
	
	public float fireCooldown = 0.2f;
	public float fireCooldownTimer;
	
	public AudioClip fireAudio;
	public float fireVolume = 1;
	public AudioClip explosionAudio;
	public float explosionVolume = 1;

	
	public float deadTimer = 3;
	public float respawnTimer;
	
	public float doubleFireTimer;
	public float rapidFireTimer;
	public float invincibilityTimer;
	
	public bool canMove = true;
	public bool canCollide = true;

	void Start()
	{
	}

	void Update()
	{
		if (Game.game.gameOver) {
			canMove = false;
		}
		
		if (doubleFireTimer > 0) {
			doubleFireTimer -= Time.deltaTime;
		}

		if (rapidFireTimer > 0) {
			rapidFireTimer -= Time.deltaTime;
		}
		
		if (invincibilityTimer > 0) {
			invincibilityTimer -= Time.deltaTime;
			if (invincibilityTimer > 0) {
				// Alpha swings between 1 and 0.25 with a period of 2/3 second; the color is reset
				// to white once when the timer runs out.
				Color c = Color.Lerp(Color.white, new Color(1, 1, 1, 0.25f), Mathf.Sin(invincibilityTimer * Mathf.PI * 3) * 0.5f + 0.5f);
				SetRenderColors(c);
			} else {
				SetRenderColors(Color.white);
			}
		}


		if (canMove) {
			angle += Input.GetAxis("Horizontal") * Time.deltaTime * movementSpeed;
			// Keeps the angle within 0 to 2π so it stays comparable with other angles.
			while (angle < 0) {
				angle += 2 * Mathf.PI;
			}
			while (angle > 2 * Mathf.PI) {
				angle -= 2 * Mathf.PI;
			}
		}
		else {
			if (respawnTimer > 0) {
				respawnTimer -= Time.deltaTime;
				// Respawn happens on the frame the timer drops below zero. The player returns at
				// angle 0 with 2 seconds of invincibility.
				if (respawnTimer < 0) {
					invincibilityTimer = 2;
					angle = 0;
					foreach (Transform child in transform) {
						child.gameObject.SetActiveRecursively(true);
					}
					canMove = true;
					canCollide = true;
				}
			}
		}
		
		// Polar placement: angle 0 puts the ship straight up at distance 1.5.
		transform.position = new Vector3(Mathf.Sin(angle) * distance, Mathf.Cos(angle) * distance, transform.position.z);
		transform.rotation = Quaternion.Euler(0, 0, -angle * 180 / Mathf.PI);
		
		fireCooldownTimer -= Time.deltaTime;
		
		if (rapidFireTimer > 0) {
			// The second decrement halves the effective cooldown during rapid fire, so 0.2 seconds
			// becomes 0.1.
			fireCooldownTimer -= Time.deltaTime;
		}

		if (canMove) {
			if (fireCooldownTimer <= 0) {
				int color = 0;
				// Each button adds one bit, giving colors 1, 2 and 4, and pressing two buttons
				// together mixes them, as Fire1 plus Fire3 gives 5.
				if (Input.GetButton("Fire1")) {
					color |= 1;
				}
				if (Input.GetButton("Fire2")) {
					color |= 2;
				}
				if (Input.GetButton("Fire3")) {
					color |= 4;
				}
				
				// Holding all three buttons gives 7, which fires nothing.
				if (color > 0 && color < 7) {
					if (doubleFireTimer > 0) {
						// Double fire spreads two shots by ±0.01 radians and plays the sound once.
						FireLaser(color, -0.01f);
						FireLaser(color, 0.01f);
						Game.PlayAudioClip(fireAudio, transform.position, fireVolume);
					} else {
						FireLaser(color, 0);
						Game.PlayAudioClip(fireAudio, transform.position, fireVolume);
					}
				}
			}
		}
	}
	
	void LateUpdate()
	{
		if (canCollide) {
			// Switching layers every frame stops the dead ship from triggering collisions with
			// enemies and their fire.
			gameObject.layer = Layers.Player;
		}
		else {
			gameObject.layer = Layers.Neutral;
		}	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (canCollide) {
			if (other.gameObject.layer == Layers.EnemyFire || other.gameObject.layer == Layers.Enemy) {
				if (invincibilityTimer <= 0) {
					Explode();
				}
			}
		}
	}
	
	void FireLaser(int color, float  angleOffset)
	{
		GameObject laserO = (GameObject)Instantiate(laserPrefab, Vector3.zero, Quaternion.identity);
		laserO.layer = Layers.PlayerFire;
		LaserAI laser = laserO.GetComponent(typeof(LaserAI)) as LaserAI;
		if (laser != null) {
			laser.color = color;
			laser.angle = angle + angleOffset;
			// Shots start 0.3 units beyond the ship's orbit and are destroyed after 2 seconds.
			laser.distance = distance + 0.3f;
		}
		fireCooldownTimer = fireCooldown;
		Destroy(laserO, 2); 
	}
	
	void Explode()
	{
		doubleFireTimer = 0;
		rapidFireTimer = 0;
		invincibilityTimer = 0;
		// Dying clears every power-up, including the game's speed-down timer.
		Game.game.speedDownTimer = 0;
		
		Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		Game.PlayAudioClip(explosionAudio, transform.position, explosionVolume);
		foreach (Transform child in transform) {
			child.gameObject.SetActiveRecursively(false);
		}
		canCollide = false;
		canMove = false;
		// Lives count spare ships, so dying at 0 lives ends the game and no respawn timer is
		// started.
		if (Game.game.lives > 0) {
			Game.game.lives--;
			respawnTimer = 3;
		}
		else {
			Game.game.gameOver = true;
		}
	}
	
	void SetRenderColors(Color color)
	{
		Component[] lineRenderers = gameObject.GetComponentsInChildren(typeof(LineRenderer));
		foreach (LineRenderer l in lineRenderers) {
			l.SetColors(color, color);
		}
	}
}
