/*
 * Drone that moves inward and sidesteps player lasers heading its way. A child ProximityAlerter
 * queues lasers through Alert, and OnUpdate checks them in arrival order, keeping the first live
 * one that is still ahead and within 30 degrees of the drone's angle.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmartDroneAI : EnemyAI, IAlerted, IColorFire {
	public List<GameObject> alertObjects = new List<GameObject>();
	
	protected override void OnStart()
	{
		ProximityAlerter pa = GetComponentInChildren(typeof(ProximityAlerter)) as ProximityAlerter;
		if (pa != null) {
			pa.alertTarget = this;
		}
	}
	
	protected override void OnUpdate()
	{
		if (canMove) {						
			LaserAI targetLaser = null;
			float angleDiff = 0;
			if (alertObjects.Count > 0) {
				// Discards entries from the front until one qualifies: destroyed or non-laser
				// objects, lasers already past the drone, and lasers more than π/6 off angle are
				// all removed.
				do {
					GameObject o = alertObjects[0];
					if (o != null) {
						targetLaser = o.GetComponent(typeof(LaserAI)) as LaserAI;
					}
					if (targetLaser == null) {
						alertObjects.RemoveAt(0);
					} else if (targetLaser.distance > distance) {
						alertObjects.RemoveAt(0);
						targetLaser = null;// laser has passed the drone
					} else {
						angleDiff = Game.GetAngleDiff(targetLaser.angle, angle);
						if (angleDiff > Mathf.PI / 6 || angleDiff < -Mathf.PI / 6) {
							alertObjects.RemoveAt(0);
							targetLaser = null;// doesn't appear to be heading for us, remove
						}
					}
				}
				while (targetLaser == null && alertObjects.Count > 0);
			}
			
			if (targetLaser != null) {
				// Accepted differences are within ±π/6, which is under 1, so they always become
				// ±1. The sidestep therefore has a fixed size of speed × dt × 0.67, directed
				// opposite to the sign of the difference.
				if (angleDiff > -1 && angleDiff < 0) {
					angleDiff = -1;
				}
				if (angleDiff < 1 && angleDiff > 0) {
					angleDiff = 1;
				}
				if (angleDiff == 0) {
					angleDiff = 1;
				}
				angle += speed * Time.deltaTime * 0.67f / - angleDiff;// avoid div by 0
			}

			distance -= speed * Time.deltaTime;
			
			transform.rotation = Quaternion.Euler(0, 0, -angle * 180 / Mathf.PI);			
		}
	}

	#region IAlerted implementation
	
	public void Alert( GameObject other )
	{
		alertObjects.Add(other);
	}

	#endregion

	#region IColorFire implementation
	
	public int GetColor()
	{
		return color;
	}
	
	public void SetColor( int color )
	{
		this.color = color;
	}

	#endregion
}
