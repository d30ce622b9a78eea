/*
 * Enemy shot that closes its distance by speed each frame and exposes its color.
 */
using UnityEngine;

public class EnemyLaserAI : EnemyAI , IColorFire {
	private Game game;
	
	protected override void OnUpdate()
	{
		distance -= speed * Time.deltaTime;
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
