// Stand-in for the Unity engine's Time, Input, Screen, Application, Debug and WWW. Input comes from the player's typed
// commands; the page's calls are printed; WWW is an HTTP GET through HttpClient, which honours http_proxy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	/// <summary>60 frames a second of unscaled time; deltaTime is 1/60 times the timeScale at the frame's start.</summary>
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public enum KeyCode
	{
		Escape, LeftBracket, RightBracket, LeftArrow, RightArrow, LeftAlt, M, P, Z,
	}

	/// <summary>Names are matched whatever their case and spacing: "escape" is KeyCode.Escape.</summary>
	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> down = new HashSet<string>();
		public static string inputString { get; internal set; }

		internal static string Key(string name) { return name.Replace(" ", "").ToLowerInvariant(); }

		public static bool GetKey(KeyCode key) { return held.Contains(Key(key.ToString())); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
		public static bool GetKeyDown(string name) { return down.Contains(Key(name)); }
		public static bool GetButton(string name) { return held.Contains(Key(name)); }
		public static bool GetButtonDown(string name) { return down.Contains(Key(name)); }

		/// <summary>"Horizontal": -1 with LeftArrow held, +1 with RightArrow.</summary>
		public static float GetAxis(string axis)
		{
			return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
		}
	}

	public static class Screen
	{
		public static int width { get { return 1600; } }
		public static int height { get { return 900; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Player.output.WriteLine("Debug.Log: " + message); }
	}

	/// <summary>Scenes are the ones the start registered, in build order. With Player.streamSeconds above 0 the game
	/// arrives over that many seconds: scene i can be loaded once (i+1)/levelCount of the whole is there.</summary>
	public static class Application
	{
		const int totalBytes = 20661774;

		static float arrived
		{
			get { return Player.streamSeconds <= 0 ? 1 : Mathf.Clamp01(Time.realtimeSinceStartup / Player.streamSeconds); }
		}

		public static int levelCount { get { return Player.scenes.Count; } }
		public static int streamedBytes { get { return (int)(totalBytes * arrived); } }

		public static float GetStreamProgressForLevel(int index)
		{
			return Mathf.Clamp01(arrived * levelCount / (index + 1));
		}

		public static float GetStreamProgressForLevel(string name) { return GetStreamProgressForLevel(Player.SceneIndex(name)); }
		public static bool CanStreamedLevelBeLoaded(string name) { return Player.SceneIndex(name) >= 0 && GetStreamProgressForLevel(name) >= 1; }

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Player.pendingLevel = name; }

		public static void ExternalEval(string script) { Player.output.WriteLine("ExternalEval: " + script); }

		public static void ExternalCall(string functionName, params object[] args)
		{
			string[] values = Array.ConvertAll(args, delegate(object arg) { return arg is string ? "\"" + arg + "\"" : Convert.ToString(arg, CultureInfo.InvariantCulture); });
			Player.output.WriteLine("ExternalCall: " + functionName + "(" + string.Join(", ", values) + ")");
		}
	}

	/// <summary>The request is made at once: the frame that makes it waits for the answer.</summary>
	public class WWW
	{
		public string text = string.Empty;
		public string error;

		public WWW(string url)
		{
			try
			{
				using (HttpClient client = new HttpClient())
				{
					client.Timeout = TimeSpan.FromSeconds(10);
					HttpResponseMessage response = client.GetAsync(url).Result;
					text = response.Content.ReadAsStringAsync().Result;
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		/// <summary>Letters, digits and -_. stay; a space becomes +; any other byte of the UTF-8 text becomes %xx.</summary>
		public static string EscapeURL(string s)
		{
			StringBuilder escaped = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				char c = (char)b;
				if (char.IsAsciiLetterOrDigit(c) || c == '-' || c == '_' || c == '.')
				{
					escaped.Append(c);
				}
				else if (c == ' ')
				{
					escaped.Append('+');
				}
				else
				{
					escaped.Append('%').Append(b.ToString("x2"));
				}
			}
			return escaped.ToString();
		}
	}
}
