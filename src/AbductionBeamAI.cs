/*
 * Expanding beam spawned by an abductor: each frame it grows toward a capped size and line width,
 * and once size passes 2 it drains planet population at planetDamage per second; Stop fades the
 * line width out and destroys the object a second later.
 */
using UnityEngine;

public class AbductionBeamAI : EnemyAI
{
	public float popDamage;

	public bool isStopping;

	public float width = 0.05f;

	public void Stop()
	{
		isStopping = true;
		Destroy(gameObject, 1f);
	}

	protected override void OnStart()
	{
		transform.localScale = new Vector3(size, size, 1f);
		SetRenderWidth();
	}

	protected override void OnUpdate()
	{
		if (!isStopping)
		{
			if (size < 2.5f)
			{
				size += speed * 2f * Time.deltaTime;
			}
			else
			{
				size = 2.5f;
			}
			if (width < 0.3f)
			{
				width += speed * 0.3f * Time.deltaTime;
			}
			else
			{
				width = 0.3f;
			}
			transform.localScale = new Vector3(size, size, 1f);
			if (size > 2f)
			{
				// Whole units go to ReducePopulation and the fraction carries over; e.g.
				// planetDamage 1000 at 0.016 s per frame adds 16, so 16 is reported and 0 is kept.
				popDamage += planetDamage * Time.deltaTime;
				if (popDamage > 1f)
				{
					Game.game.ReducePopulation((int)popDamage);
					popDamage %= 1f;
				}
			}
		}
		else
		{
			// Shrinks at 0.5 per second, so a full 0.3 width is gone after 0.6 s, before the 1 s
			// destroy set in Stop.
			width -= 0.5f * Time.deltaTime;
			if (width < 0f)
			{
				width = 0f;
			}
		}
		SetRenderWidth();
	}

	private void SetRenderWidth()
	{
		Component[] componentsInChildren = gameObject.GetComponentsInChildren(typeof(LineRenderer));
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			LineRenderer lineRenderer = (LineRenderer)componentsInChildren[i];
			lineRenderer.SetWidth(width, width);
		}
	}
}
