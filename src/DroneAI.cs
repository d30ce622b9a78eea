/*
 * Enemy that flies straight in toward the planet at speed until it collides.
 */
using UnityEngine;

public class DroneAI : EnemyAI, IColorFire
{
	public int GetColor()
	{
		return color;
	}

	public void SetColor(int color)
	{
		this.color = color;
	}

	protected override void OnUpdate()
	{
		if (canMove)
		{
			distance -= speed * Time.deltaTime;
		}
	}
}
