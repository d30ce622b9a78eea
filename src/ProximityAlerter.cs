/*
 * Forwards every player shot that enters this trigger to alertTarget; SmartDroneAI sets that
 * target in its OnStart.
 */
using UnityEngine;

public class ProximityAlerter : MonoBehaviour {
	public IAlerted alertTarget;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Layers.PlayerFire && alertTarget != null) {
			alertTarget.Alert(other.gameObject);
		}
	}
}
