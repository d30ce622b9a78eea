/*
 * Enemy that closes in to bombDistance and then holds there projecting an abduction beam; player
 * lasers reported by a child ProximityAlerter make it sidestep and cancel the beam. Alert queues
 * lasers, OnUpdate drains that queue from the front until it finds one worth dodging, and
 * OnLateUpdate spawns a new beam whenever it is bombing without one.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbductorAI : EnemyAI, IColorFire, IAlerted
{
	public bool isBombing;

	public GameObject beamPrefab;

	public AbductionBeamAI beam;

	public float bombDistance = 3f;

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
	}

	protected override void OnUpdate()
	{
		if (canMove)
		{
			LaserAI laserAI = null;
			float angleDiff = 0f;
			if (alertObjects.Count > 0)
			{
				// Entries are dropped when destroyed, lacking a LaserAI, already farther out than
				// this enemy, or more than π/6 away in angle; the first entry that survives is the
				// one dodged.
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
					if (laserAI.distance > distance)
					{
						alertObjects.RemoveAt(0);
						laserAI = null;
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
				// The filter keeps |angleDiff| at or below π/6 (about 0.52), so these clamps
				// always yield ±1 and the sidestep is a fixed 0.67 × speed radians per second,
				// opposite to the sign of the difference.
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
				// The !isBombing block below still subtracts speed, so while dodging the net
				// motion is inward at half speed.
				distance += speed * Time.deltaTime * 0.5f;
				if (isBombing)
				{
					isBombing = false;
					if (beam != null)
					{
						// A stopped beam stays non-null until its delayed Destroy completes, so
						// OnLateUpdate does not fire a replacement before the old beam is gone.
						beam.Stop();
					}
				}
			}
			if (!isBombing)
			{
				distance -= speed * Time.deltaTime;
				if (distance < bombDistance)
				{
					distance = bombDistance;
					isBombing = true;
				}
			}
			transform.rotation = Quaternion.Euler(0f, 0f, -angle * 180f / Mathf.PI);
		}
	}

	protected override void OnLateUpdate()
	{
		if (canMove && isBombing && beam == null)
		{
			Fire();
		}
	}

	protected override void OnExplode()
	{
		if (beam != null)
		{
			beam.Stop();
		}
	}

	private void Fire()
	{
		GameObject beamObject = Instantiate(beamPrefab, transform.position, Quaternion.identity) as GameObject;
		beam = beamObject.GetComponent(typeof(AbductionBeamAI)) as AbductionBeamAI;
		if (beam != null)
		{
			beam.angle = angle;
			beam.distance = distance - 0.1f;
			beam.size = 0.25f;
			beam.color = UnityEngine.Random.Range(1, 7);
		}
	}
}
