/*
 * Ship that circles the planet in a random direction and removes itself after 4 / enemySpeed
 * seconds; shooting it down spawns a power-up at its position.
 */
using UnityEngine;

public class BaseShipAI : EnemyAI, IColorFire
{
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
		// Range(0, 2) returns 0 or 1, giving -1 or +1.
		directionMod = UnityEngine.Random.Range(0, 2) * 2 - 1;
		Destroy(gameObject, 4f / Game.game.enemySpeed);
	}

	protected override void OnUpdate()
	{
		if (canMove)
		{
			angle += speed * Time.deltaTime * 0.67f * directionMod;
			transform.rotation = Quaternion.Euler(0f, 0f, -angle * 180f / Mathf.PI);
		}
	}

	protected override void OnExplode()
	{
		int powerUpIndex = 0;
		// Power-ups whose timer is already running get weight 1 instead of 3; e.g. with only
		// double fire active the weights are 3, 1, 3, so rolls 0–2 pick index 0, roll 3 picks 1
		// and rolls 4–6 pick 2.
		int speedDownWeight = (Game.game.speedDownTimer > 0f) ? 1 : 3;
		int doubleFireWeight = (Game.playerController.doubleFireTimer > 0f) ? 1 : 3;
		int rapidFireWeight = (Game.playerController.rapidFireTimer > 0f) ? 1 : 3;
		int max = speedDownWeight + doubleFireWeight + rapidFireWeight;
		int roll = UnityEngine.Random.Range(0, max);
		if (roll < speedDownWeight)
		{
			powerUpIndex = 0;
		}
		else if (roll < speedDownWeight + doubleFireWeight)
		{
			powerUpIndex = 1;
		}
		else if (roll < speedDownWeight + doubleFireWeight + rapidFireWeight)
		{
			powerUpIndex = 2;
		}
		GameObject powerUp = Instantiate(Game.game.powerUps[powerUpIndex], Vector3.zero, Quaternion.identity) as GameObject;
		EnemyAI enemyAI = powerUp.GetComponent(typeof(EnemyAI)) as EnemyAI;
		if (enemyAI != null)
		{
			enemyAI.angle = angle;
			enemyAI.distance = distance;
		}
	}
}
