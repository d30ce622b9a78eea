/*
 * Scene-side receiver for the page's SendMessage callbacks. It is kept across scene loads so the
 * callbacks always find it, and it forwards each one to the static Kongregate class.
 */
using UnityEngine;

public class KongregateInitializer : MonoBehaviour {
	void Start() {
		DontDestroyOnLoad(transform.gameObject);
		Kongregate.Initialize();
	}

	void OnApiLoaded(string userInfo) {
		Kongregate.OnApiLoaded(userInfo);
	}

	void OnKongregateUserSignedIn(string userInfo) {
		Kongregate.OnKongregateUserSignedIn(userInfo);
	}
}
