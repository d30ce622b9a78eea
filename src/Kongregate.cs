/*
 * Static bridge between the game and a JavaScript API on the hosting web page. Initialize asks the
 * page to load the API, and the page reports back through SendMessage to a scene object, which
 * forwards to OnApiLoaded and OnKongregateUserSignedIn here. User id, name and auth token are kept
 * in static fields. Outgoing calls go out only after the API has loaded.
 */
using UnityEngine;

public class Kongregate {
	private static bool _isApiLoaded;
	public static bool IsApiLoaded() { return _isApiLoaded; }
	private static int _userId;
	public static int UserId { get { return _userId; } }
	private static string _userName;
	public static string UserName { get { return _userName; } }
	private static string _gameAuthToken;
	public static string GameAuthToken { get { return _gameAuthToken; } }

	public static KongregateStats Stats = new KongregateStats();

	public static void Initialize() {
		// The callback targets a GameObject named 'KongregateInitializer' by name, so the scene
		// object must have exactly that name. Nothing happens if the page lacks the support
		// object.
		Application.ExternalEval(
			"if(typeof(kongregateUnitySupport) != 'undefined'){ " +
				"kongregateUnitySupport.initAPI('KongregateInitializer', 'OnApiLoaded');" +
			"};");
	}

	public static void OnApiLoaded(string userInfo) {
		_isApiLoaded = true;
		// Sets up later logins to send "id|name|token" back to the same object; the current user
		// info is applied right away below.
		Application.ExternalEval(
			"kongregate.services.addEventListener('login', " +
			  "function(){ " +
			    "  var services = kongregate.services; " +
			    "  var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|'); " +
			    "  kongregateUnitySupport.getUnityObject().SendMessage('KongregateInitializer', 'OnKongregateUserSignedIn', params);" +
			  "});");
		
		OnKongregateUserSignedIn(userInfo);
	}

	public static void OnKongregateUserSignedIn(string userInfo) {
		// Expects three '|'-separated parts; fewer throws an index error, and a non-numeric id
		// leaves UserId at 0.
		var info=userInfo.Split('|');
		int.TryParse(info[0],out _userId);
		_userName=info[1];
		_gameAuthToken=info[2];
	}

	public static void LoggedExternalCall(string function, params object[] args) {
		// Calls made before the API has loaded are dropped, not queued.
		if (IsApiLoaded()) {
			Application.ExternalCall(function, args);
		}
	}
}
