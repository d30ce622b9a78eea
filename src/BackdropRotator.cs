/*
 * Shows the backdrop as a two-material pair taken from Game.game.backdropMaterials, one material
 * per block of five waves, and crossfades to the next material when a new block starts.
 */
using UnityEngine;

public class BackdropRotator : MonoBehaviour
{
	public int lastWave;

	public float rotateTimer;

	private void Start()
	{
		gameObject.renderer.materials = new Material[]
		{
			Game.game.backdropMaterials[lastWave / 5 % Game.game.backdropMaterials.Length],
			Game.game.backdropMaterials[(lastWave / 5 + 1) % Game.game.backdropMaterials.Length]
		};
		gameObject.renderer.materials[0].color = Color.white;
		gameObject.renderer.materials[1].color = new Color(1f, 1f, 1f, 0f);
	}

	private void Update()
	{
		if (Game.game.wave > lastWave && Game.game.wave > 1)
		{
			lastWave = Game.game.wave;
			// Waves 6, 11, 16 and so on start a block; e.g. at wave 6 material 0 fades into
			// material 1 over 5 seconds, after which the pair becomes materials 1 and 2.
			if (lastWave % 5 == 1)
			{
				rotateTimer = 5f;
			}
		}
		if (rotateTimer > 0f)
		{
			rotateTimer -= Time.deltaTime;
			if (rotateTimer > 0f)
			{
				// rotateTimer / 5 runs from 1 down to 0, so material 0's alpha falls while
				// material 1's rises.
				gameObject.renderer.materials[0].color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, rotateTimer / 5f);
				gameObject.renderer.materials[1].color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), rotateTimer / 5f);
			}
			else
			{
				gameObject.renderer.materials = new Material[]
				{
					Game.game.backdropMaterials[lastWave / 5 % Game.game.backdropMaterials.Length],
					Game.game.backdropMaterials[(lastWave / 5 + 1) % Game.game.backdropMaterials.Length]
				};
				gameObject.renderer.materials[0].color = Color.white;
				gameObject.renderer.materials[1].color = new Color(1f, 1f, 1f, 0f);
			}
		}
	}
}
