using UnityEngine;

public class ProximityAlerter : MonoBehaviour {
	public IAlerted alertTarget;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 9 && alertTarget != null) {// laser?
			alertTarget.Alert(other.gameObject);
		}
	}
}
