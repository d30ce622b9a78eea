/*
 * Power-up that drifts inward, expires on its own, and grants an effect chosen by type when it
 * explodes, with a HUD message lasting 3 seconds.
 */
using UnityEngine;

public class PowerupAI : EnemyAI {
	public string message;
	public int type = 0;// 0 = Speed down, 1 = Double Fire, 2 = Rapid Fire, 3 = Extra Life

	protected override void OnStart()
	{
		// Lifetime shrinks with enemy speed; enemySpeed 2 gives 2 seconds.
		Destroy(gameObject, 4 / Game.game.enemySpeed);
	}

	protected override void OnUpdate()
	{
		if (canMove) {
			distance -= speed * Time.deltaTime;
		}
	}

	protected override void OnExplode()
	{
		switch (type) {
		case 0:
			// Timed effects add 30 seconds to any time that remains, so repeated pickups stack.
			Game.game.speedDownTimer += 30;
			break;
		case 1:
			Game.playerController.doubleFireTimer += 30;
			break;
		case 2:
			Game.playerController.rapidFireTimer += 30;
			break;
		case 3:
			Game.game.lives++;			
			break;
		}
		Game.hud.message = message;
		Game.hud.messageTimer = 3;		
	}
}
