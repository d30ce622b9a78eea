/*
 * Moves an enemy by advancing its angle and swinging its distance, and fires shots of its own
 * color on a cooldown. OnStart scales the cooldown and wave rates by Game.enemySpeed and picks a
 * turn direction. OnUpdate moves it and, after 50 and then 55 seconds of movement, warns through
 * the HUD and keeps raising its speed and fire rate. OnLateUpdate times the shots, and Fire spawns
 * a laser that copies this enemy's color, angle and distance.
 */
using UnityEngine;

public class FighterAI : EnemyAI , IColorFire {
	public float fireCooldown = 2;
	public float fireCooldownTimer = 0;
	public float movementTimer = 0;
	public float movementWave1 = 0.5f;
	public float movementWave2 = 1.75f;
	public GameObject laserPrefab;
	public AudioClip fireAudio;
	public float fireVolume = 1;
	public bool isMad;
	public bool warnGettingMad;
	public float directionMod = 1;
	
	protected override void OnStart()
	{
		fireCooldown /= Game.game.enemySpeed;
		movementWave1 *= Game.game.enemySpeed;
		movementWave2 *= Game.game.enemySpeed;
		// Integer Random.Range(0,2) returns 0 or 1, so this is -1 or +1.
		directionMod = (Random.Range(0,2)*2-1);
	}
			
	protected override void OnUpdate()
	{
		if (!canMove)
			return;
		movementTimer += Time.deltaTime;
		// Ranges from 2 to 5: 3.5 plus cosines of amplitude 0.5 and 1 at different rates.
		distance = 3.5f + Mathf.Cos(movementTimer*movementWave1) * 0.5f + Mathf.Cos(movementTimer*movementWave2);
		angle += speed * Time.deltaTime * 0.67f * directionMod;
		transform.rotation = Quaternion.Euler(0,0,-angle/Mathf.PI*180);
		if (movementTimer > 50 && !warnGettingMad)
		{	
			warnGettingMad = true;
			Game.hud.message = "WARNING!!! Enemy Power Up Detected! Destroy Enemies NOW!!!";
			Game.hud.messageTimer = 10;
		}
		if (movementTimer > 55)
		{
			// Compounding by 1 + 0.2·dt each frame grows speed and fire rate by about e^0.2 ≈ 1.22
			// per second.
			speed *= 1 + Time.deltaTime * 0.2f;
			fireCooldown /= 1 + Time.deltaTime * 0.2f;
			fireCooldownTimer /= 1 + Time.deltaTime * 0.2f;
			isMad = true;
		}
	}

	protected override void OnLateUpdate()
	{
		if (!canMove)
			return;
		fireCooldownTimer -= Time.deltaTime;
		if (fireCooldownTimer <= 0)
		{
			fireCooldownTimer = fireCooldown;
			Fire();
		}
	}

	private void Fire()
	{
		GameObject go = (GameObject)Instantiate(laserPrefab, Vector3.zero, Quaternion.identity);
		go.layer = Layers.EnemyFire;
		EnemyLaserAI laser = go.GetComponent(typeof(EnemyLaserAI)) as EnemyLaserAI;
		if (laser != null)
		{
			laser.color = color;
			laser.angle = angle;
			laser.distance = distance;
			laser.speed *= Game.game.enemySpeed * 2;
			if (isMad)
				laser.speed *= 3;
		}
		
		fireCooldownTimer = fireCooldown;
		Destroy(go, 3);
		
		Game.PlayAudioClip(fireAudio, transform.position, fireVolume);
	}

	public int GetColor()
	{
		return color;
	}
	
	public void SetColor(int color)
	{
		this.color = color;

	}
}
