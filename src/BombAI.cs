/*
 * Bomb that falls straight in at speed, spinning 250 degrees per second from level time; the
 * spawning bomber sets its angle.
 */
using UnityEngine;

public class BombAI : EnemyAI, IColorFire
{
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
		transform.rotation = Quaternion.Euler(0f, 0f, Time.timeSinceLevelLoad * 250f);
	}

	protected override void OnUpdate()
	{
		if (canMove)
		{
			distance -= speed * Time.deltaTime;
			transform.rotation = Quaternion.Euler(0f, 0f, Time.timeSinceLevelLoad * 250f);
		}
	}
}
