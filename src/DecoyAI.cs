/*
 * Enemy that orbits the planet at a wobbling distance, firing lasers on a timer and sidestepping
 * player lasers reported by a child ProximityAlerter. Alert queues lasers and OnUpdate drains the
 * queue like the abductor but without its distance check, while OnLateUpdate runs the fire timer.
 * After 50 seconds alive it posts a HUD warning, and from 55 seconds it keeps speeding up, firing
 * more often and launching faster lasers.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecoyAI : EnemyAI, IColorFire, IAlerted
{
	public float fireCooldownTimer;

	public float fireCooldown = 2f;

	public float movementWave1 = 0.5f;

	public float movementWave2 = 1.75f;

	public GameObject laserPrefab;

	public AudioClip fireAudio;

	public float fireVolume = 1f;

	public float directionMod = 1f;

	public float movementTimer;

	public bool isMad;

	public bool warnGettingMad;

	public List<GameObject> alertObjects = new List<GameObject>();

	public int GetColor()
	{
		return color;
	}

	public void SetColor(int color)
	{
		this.color = color;
	}

	public void Alert(GameObject other)
	{
		alertObjects.Add(other);
	}

	protected override void OnStart()
	{
		ProximityAlerter proximityAlerter = GetComponentInChildren(typeof(ProximityAlerter)) as ProximityAlerter;
		if (proximityAlerter != null)
		{
			proximityAlerter.alertTarget = this;
		}
		// Scaling by enemySpeed shortens the fire interval and speeds up both distance
		// oscillations.
		fireCooldown /= Game.game.enemySpeed;
		movementWave1 *= Game.game.enemySpeed;
		movementWave2 *= Game.game.enemySpeed;
		directionMod = UnityEngine.Random.Range(0, 2) * 2 - 1;
	}

	protected override void OnUpdate()
	{
		if (canMove)
		{
			LaserAI laserAI = null;
			float angleDiff = 0f;
			if (alertObjects.Count > 0)
			{
				do
				{
					GameObject alertObject = alertObjects[0];
					if (alertObject != null)
					{
						laserAI = alertObject.GetComponent(typeof(LaserAI)) as LaserAI;
					}
					if (laserAI == null)
					{
						alertObjects.RemoveAt(0);
						continue;
					}
					angleDiff = Game.GetAngleDiff(laserAI.angle, angle);
					if (angleDiff > Mathf.PI / 6f || angleDiff < -Mathf.PI / 6f)
					{
						alertObjects.RemoveAt(0);
						laserAI = null;
					}
				}
				while (laserAI == null && alertObjects.Count > 0);
			}
			if (laserAI != null)
			{
				if (angleDiff > -1f && angleDiff < 0f)
				{
					angleDiff = -1f;
				}
				if (angleDiff < 1f && angleDiff > 0f)
				{
					angleDiff = 1f;
				}
				if (angleDiff == 0f)
				{
					angleDiff = 1f;
				}
				angle += speed * Time.deltaTime * 0.67f / -angleDiff;
			}
			else
			{
				angle += speed * Time.deltaTime * 0.67f * directionMod;
			}
			movementTimer += Time.deltaTime;
			// The two cosines sum to between -1.5 and 1.5, so distance stays within 2 to 5.
			distance = 3.5f + Mathf.Cos(movementTimer * movementWave1) * 0.5f + Mathf.Cos(movementTimer * movementWave2);
			transform.rotation = Quaternion.Euler(0f, 0f, -angle * 180f / Mathf.PI);
			if (movementTimer > 50f && !warnGettingMad)
			{
				Game.hud.message = "WARNING!!! Enemy Power Up Detected! Destroy Enemies NOW!!!";
				Game.hud.messageTimer = 10f;
				warnGettingMad = true;
			}
			if (movementTimer > 55f)
			{
				// Each frame multiplies speed by 1 + 0.2 × deltaTime, compounding to about 22% per
				// second, and divides the cooldown and the running timer by the same factor.
				speed *= 1f + Time.deltaTime * 0.2f;
				fireCooldown /= 1f + Time.deltaTime * 0.2f;
				fireCooldownTimer /= 1f + Time.deltaTime * 0.2f;
				isMad = true;
			}
		}
	}

	protected override void OnLateUpdate()
	{
		if (canMove)
		{
			// fireCooldownTimer starts at 0, so the first shot comes on the first late update.
			fireCooldownTimer -= Time.deltaTime;
			if (fireCooldownTimer <= 0f)
			{
				fireCooldownTimer = fireCooldown;
				Fire();
			}
		}
	}

	private void Fire()
	{
		GameObject laserObject = (GameObject)Instantiate(laserPrefab, Vector3.zero, Quaternion.identity);
		laserObject.layer = Layers.EnemyFire;
		EnemyLaserAI enemyLaserAI = laserObject.GetComponent(typeof(EnemyLaserAI)) as EnemyLaserAI;
		if (enemyLaserAI != null)
		{
			enemyLaserAI.color = color;
			enemyLaserAI.angle = angle;
			enemyLaserAI.distance = distance;
			// Laser speed becomes the prefab's speed times twice enemySpeed, and is tripled once
			// mad.
			enemyLaserAI.speed = enemyLaserAI.speed * Game.game.enemySpeed * 2f;
			if (isMad)
			{
				enemyLaserAI.speed *= 3f;
			}
		}
		fireCooldownTimer = fireCooldown;
		// Lasers expire after 3 seconds whether or not they hit anything.
		DestroyObject(laserObject, 3f);
		Game.PlayAudioClip(fireAudio, transform.position, fireVolume);
	}
}
