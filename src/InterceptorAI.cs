/*
 * Enemy that orbits the center at a slowly oscillating radius, circles in one direction and
 * sometimes reverses relative to the player's angle, and fires colored lasers on a cooldown.
 * Movement runs in OnUpdate and firing in OnLateUpdate, and both are gated by canMove. After 50
 * seconds alive it shows a one-time HUD warning. After 55 seconds its speed, fire rate and laser
 * speed keep increasing.
 */
using UnityEngine;

public class InterceptorAI : EnemyAI, IColorFire {
	public float fireCooldown = 2;
	public float fireCooldownTimer;
	
	public float movementWave1 = 0.5f;
	public float movementWave2 = 1.75f;
	public float movementTimer;
	
	public GameObject laserPrefab;
	public float fireVolume = 1;

	public AudioClip fireAudio;
	
	PlayerController player;
	
	public int GetColor()
	{
		return color;
	}

	public void SetColor( int color )
	{
		this.color = color;
	}
	
	protected override void OnStart()
	{
		player = Game.playerController;
		// Timing scales with the game's enemy speed; for example enemySpeed 2 turns a 2-second
		// cooldown into 1 second and doubles both wave frequencies.
		fireCooldown /= Game.game.enemySpeed;
		movementWave1 *= Game.game.enemySpeed;
		movementWave2 *= Game.game.enemySpeed;
		directionMod = UnityEngine.Random.Range(0,2) * 2 - 1;// random choice of 1 or -1
	}
	
	public float angleDiff = 0;
	public float directionMod = 1;// 1 or -1
	public bool isMad = false;
	public bool warnGettingMad = false;
	
	protected override void OnUpdate()
	{
		if (canMove) {
			angleDiff = Game.GetAngleDiff(player.angle, angle);
			// Reversal is considered only inside this wider bound. Within it, direction flips when
			// the difference is past the 60-degree mark with a sign opposite to directionMod:
			// positive with -1, or negative with +1.
			if (angleDiff < 2.104867196930509f) {
				if (angleDiff > 1.036725624543998f && directionMod < 0 || angleDiff < -1.036725624543998f && directionMod > 0) {// this is about 60 degrees - but as angles get close,
					directionMod *= -1;// we can get into an infinite sort of perpetual motion thing, so this forces it to spiral somewhat - the actual motion may not pass the player.  
				}
			}
			
			movementTimer += Time.deltaTime;
			// Radius ranges from 2.0 to 5.0; at movementTimer 0 both cosines are 1, giving 3.5 +
			// 0.5 + 1 = 5.0.
			distance = 3.5f + Mathf.Cos(movementTimer * movementWave1) * 0.5f + Mathf.Cos(movementTimer * movementWave2);
			
			angle += speed * Time.deltaTime * 0.67f * directionMod;
			transform.rotation = Quaternion.Euler(0, 0, -angle * 180 / Mathf.PI);
			
			// The flag limits the warning to a single showing per enemy.
			if (movementTimer > 50 && !warnGettingMad) {
				Game.hud.message = "WARNING!!! Enemy Power Up Detected! Destroy Enemies NOW!!!";
				Game.hud.messageTimer = 10;
				warnGettingMad = true;
			}
			
			if (movementTimer > 55) {
				// Compounding each frame grows speed by roughly 22% per second at small frame
				// times. Cooldown and the pending timer shrink by the same factor, so the fire
				// rate rises to match.
				speed *= 1 + 0.2f * Time.deltaTime;
				fireCooldown /= 1 + 0.2f * Time.deltaTime;
				fireCooldownTimer /= 1 + 0.2f * Time.deltaTime;
				isMad = true;
			}
		}
	}
	
	protected override void OnLateUpdate()
	{
		if (canMove) {	
			fireCooldownTimer -= Time.deltaTime;
			if (fireCooldownTimer <= 0) {
				fireCooldownTimer = fireCooldown;
				Fire();				
			}
		}
	}
	
	void Fire()
	{
		GameObject laserO = (GameObject)Instantiate(laserPrefab, Vector3.zero, Quaternion.identity);
		laserO.layer = Layers.EnemyFire;
		EnemyLaserAI laser = laserO.GetComponent(typeof(EnemyLaserAI)) as EnemyLaserAI;
		if (laser != null) {
			laser.color = color;
			laser.angle = angle;
			laser.distance = distance;
			// Laser speed is doubled on top of the enemy speed scale, and tripled again once this
			// enemy is mad.
			laser.speed = laser.speed * Game.game.enemySpeed * 2;
			if (isMad) {
				laser.speed *= 3;
			}
		}
		fireCooldownTimer = fireCooldown;
		// The laser is removed after 3 seconds whether or not it hit anything.
		Destroy(laserO, 3);
		
		Game.PlayAudioClip(fireAudio, transform.position, fireVolume);
	}
}
