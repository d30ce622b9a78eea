/*
 * Enemy that descends to bombDistance, then circles the planet in a random direction, dropping a
 * bomb every fireCooldown seconds; OnUpdate handles the descent and orbit, OnLateUpdate the bomb
 * timer.
 */
using UnityEngine;

public class BomberAI : EnemyAI, IColorFire
{
	public GameObject bombPrefab;

	public bool isBombing;

	public float fireCooldownTimer;

	public float bombDistance = 3f;

	public float fireCooldown = 2f;

	public float directionMod = 1f;

	public int GetColor()
	{
		return color;
	}

	public void SetColor(int color)
	{
		this.color = color;
	}

	protected override void OnStart()
	{
		transform.rotation = Quaternion.Euler(0f, 0f, Time.timeSinceLevelLoad * 150f);
		// A higher enemy speed shortens the interval; e.g. enemySpeed 2 turns the 2 s default into
		// 1 s.
		fireCooldown /= Game.game.enemySpeed;
		directionMod = UnityEngine.Random.Range(0, 2) * 2 - 1;
	}

	protected override void OnUpdate()
	{
		if (canMove)
		{
			if (!isBombing)
			{
				distance -= speed * Time.deltaTime;
				if (distance < bombDistance)
				{
					distance = bombDistance;
					isBombing = true;
					// Starting the timer full means the first bomb comes one interval after
					// arriving, not immediately.
					fireCooldownTimer = fireCooldown;
				}
			}
			else
			{
				angle += speed * Time.deltaTime * 0.67f * directionMod;
			}
			transform.rotation = Quaternion.Euler(0f, 0f, Time.timeSinceLevelLoad * 150f);
		}
	}

	protected override void OnLateUpdate()
	{
		if (canMove && isBombing)
		{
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
		GameObject bomb = Instantiate(bombPrefab, transform.position, Quaternion.identity) as GameObject;
		BombAI bombAI = bomb.GetComponent(typeof(BombAI)) as BombAI;
		if (bombAI != null)
		{
			// Only the angle is passed on; the bomb keeps its own distance rather than the
			// bomber's.
			bombAI.angle = angle;
		}
	}
}
