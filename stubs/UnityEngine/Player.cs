// The stand-in player: runs the scenes that the start registered, frame by frame in Unity's order, driven by typed
// commands that stand in for keyboard, mouse and screen (see the README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static TextWriter output = Console.Out;
		public static float streamSeconds;
		public static string loadedLevel { get; private set; }

		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static List<Component> awakeBatch;
		internal static string pendingLevel;
		internal static float clock;

		static HashSet<string> pressed = new HashSet<string>();
		static HashSet<KeyValuePair<SphereCollider, SphereCollider>> touching = new HashSet<KeyValuePair<SphereCollider, SphereCollider>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Scenes are registered in build order; build creates the scene's objects.</summary>
		public static void Register(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>An object that stays out of every scene until instantiated.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		internal static int SceneIndex(string name) { return scenes.FindIndex(delegate(KeyValuePair<string, Action> scene) { return scene.Key == name; }); }

		/// <summary>Empties the world, scenes and clocks, for a new start in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				DestroyNow(go);
			}
			scenes.Clear();
			destroys.Clear();
			coroutines.Clear();
			touching.Clear();
			pressed.Clear();
			Input.held.Clear();
			Time.timeScale = 1;
			Time.realtimeSinceStartup = 0;
			AudioListener.volume = 1;
			loadedLevel = pendingLevel = null;
		}

		/// <summary>Runs frames until that scene has arrived and is loaded.</summary>
		public static void Begin(string scene)
		{
			pendingLevel = scene;
			while (loadedLevel != scene)
			{
				Frame();
			}
		}

		/// <summary>Starts scene 0, then runs one command a line until the input ends.</summary>
		public static void Run(TextReader input)
		{
			Begin(scenes[0].Key);
			string line;
			while ((line = input.ReadLine()) != null)
			{
				Command(line);
			}
		}

		public static void Command(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				return;
			}
			string[] words = line.Split(new char[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			switch (words[0])
			{
				case "wait":
					for (int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) * 60); frames > 0; frames--)
					{
						Frame();
					}
					break;
				case "hold":
					Input.held.Add(Input.Key(rest));
					pressed.Add(Input.Key(rest));
					break;
				case "release":
					Input.held.Remove(Input.Key(rest));
					break;
				case "press":
					Command("hold " + rest);
					Input.inputString = Input.Key(rest) == "backspace" ? "\b" : Input.Key(rest) == "return" ? "\r" : string.Empty;
					Frame();
					Command("release " + rest);
					break;
				case "type":
					Input.inputString = rest;
					Frame();
					break;
				case "click":
					GUI.click = rest;
					Frame();
					break;
				case "send":
					string[] parts = rest.Split(new char[] { ' ' }, 3);
					GameObject target = GameObject.Find(parts[0]);
					if (target == null || parts.Length < 2)
					{
						output.WriteLine("No object named " + parts[0]);
					}
					else
					{
						target.SendMessage(parts[1], parts.Length > 2 ? parts[2] : null);
					}
					break;
				case "show":
					Show();
					break;
				default:
					output.WriteLine("Unknown command: " + line);
					break;
			}
		}

		/// <summary>What the last frame drew, then each text mesh and each audio source playing.</summary>
		static void Show()
		{
			foreach (string entry in GUI.drawn)
			{
				output.WriteLine(entry);
			}
			foreach (GameObject go in objects)
			{
				foreach (Component component in go.components)
				{
					TextMesh textMesh = component as TextMesh;
					AudioSource source = component as AudioSource;
					if (go.active && textMesh != null && !string.IsNullOrEmpty(textMesh.text))
					{
						output.WriteLine("text: " + textMesh.text);
					}
					if (source != null && source.isPlaying && source.clip != null)
					{
						output.WriteLine("audio: " + source.clip.name + " volume " + source.volume.ToString("0.##", CultureInfo.InvariantCulture));
					}
				}
			}
		}

		/// <summary>One frame: Start, triggers, Update, coroutines, LateUpdate, OnGUI, deferred destroys, then a pending
		/// level load.</summary>
		public static void Frame()
		{
			Time.realtimeSinceStartup += 1f / 60;
			Time.deltaTime = Time.timeScale / 60;
			Time.timeSinceLevelLoad += Time.deltaTime;
			clock += Time.deltaTime;
			Input.down = pressed;
			pressed = new HashSet<string>();
			foreach (MonoBehaviour script in Scripts())
			{
				if (!script.started)
				{
					script.started = true;
					Send(script, "Start");
				}
			}
			Triggers();
			Pass("Update");
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in coroutines.ToArray())
			{
				coroutines.Remove(routine);
				if (Live(routine.Key))
				{
					Resume(routine);
				}
			}
			Pass("LateUpdate");
			GUI.drawn.Clear();
			Pass("OnGUI");
			foreach (KeyValuePair<Object, float> entry in destroys.ToArray())
			{
				if (entry.Value <= clock)
				{
					destroys.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
			if (pendingLevel != null && Application.CanStreamedLevelBeLoaded(pendingLevel))
			{
				Load(pendingLevel);
			}
			Input.inputString = string.Empty;
			GUI.click = null;
		}

		static void Pass(string method)
		{
			foreach (MonoBehaviour script in Scripts())
			{
				if (script.started && Live(script))
				{
					GUI.matrix = Matrix4x4.identity;
					Send(script, method);
				}
			}
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				foreach (Component component in go.components)
				{
					MonoBehaviour script = component as MonoBehaviour;
					if (script != null && Live(script))
					{
						scripts.Add(script);
					}
				}
			}
			return scripts;
		}

		static bool Live(MonoBehaviour script) { return !script.destroyed && !script.gameObject.destroyed && script.gameObject.active; }

		/// <summary>OnTriggerEnter goes to the scripts of both objects when two active sphere colliders begin to
		/// overlap; colliders of one hierarchy never meet.</summary>
		static void Triggers()
		{
			List<SphereCollider> colliders = new List<SphereCollider>();
			List<Vector3> centres = new List<Vector3>();
			List<float> radii = new List<float>();
			foreach (GameObject go in objects)
			{
				// Only the first SphereCollider of each active object is tested, while Unity tests
				// every enabled collider of any shape.
				SphereCollider collider = go.active ? go.GetComponent(typeof(SphereCollider)) as SphereCollider : null;
				if (collider != null)
				{
					colliders.Add(collider);
					centres.Add(collider.transform.position);
					radii.Add(Radius(collider));
				}
			}
			HashSet<KeyValuePair<SphereCollider, SphereCollider>> now = new HashSet<KeyValuePair<SphereCollider, SphereCollider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					SphereCollider a = colliders[i], b = colliders[j];
					// Any two sphere colliders send OnTriggerEnter here, with no isTrigger or
					// Rigidbody check. Unity needs one of the pair to be a trigger and one to
					// carry a Rigidbody. OnTriggerStay and OnTriggerExit are never sent.
					if (a.transform.root != b.transform.root && (centres[i] - centres[j]).magnitude < radii[i] + radii[j])
					{
						KeyValuePair<SphereCollider, SphereCollider> pair = new KeyValuePair<SphereCollider, SphereCollider>(a, b);
						now.Add(pair);
						if (!touching.Contains(pair))
						{
							TriggerEnter(a.gameObject, b);
							TriggerEnter(b.gameObject, a);
						}
					}
				}
			}
			touching = now;
		}

		static float Radius(SphereCollider collider)
		{
			Vector3 s = collider.transform.lossyScale;
			return collider.radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}

		static void TriggerEnter(GameObject go, Collider other)
		{
			foreach (Component component in go.components.ToArray())
			{
				MonoBehaviour script = component as MonoBehaviour;
				if (script != null && Live(script))
				{
					Send(script, "OnTriggerEnter", other);
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			// Scripts destroyed here get no OnDestroy message, which Unity sends when it destroys
			// a script or its object.
			o.destroyed = true;
			GameObject go = o as GameObject;
			if ((object)go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component component in go.components)
				{
					component.destroyed = true;
				}
				objects.Remove(go);
			}
			else if (o is Component)
			{
				((Component)o).gameObject.components.Remove((Component)o);
			}
		}

		static void Load(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.transform.root.gameObject.persistent)
				{
					DestroyNow(go);
				}
			}
			touching.Clear();
			Time.timeSinceLevelLoad = 0;
			loadedLevel = name;
			output.WriteLine("Loaded scene " + name);
			awakeBatch = new List<Component>();
			try
			{
				scenes[SceneIndex(name)].Value();
			}
			finally
			{
				List<Component> batch = awakeBatch;
				awakeBatch = null;
				foreach (Component component in batch)
				{
					component.OnAwake();
				}
			}
		}

		internal static void Resume(KeyValuePair<MonoBehaviour, IEnumerator> routine)
		{
			try
			{
				// The value the coroutine yields is ignored, and it resumes on the next frame.
				// Unity waits on yields such as WaitForSeconds or a nested coroutine.
				if (routine.Value.MoveNext())
				{
					coroutines.Add(routine);
				}
			}
			catch (Exception e)
			{
				output.WriteLine("Exception in " + routine.Key.GetType().Name + " coroutine: " + e);
			}
		}

		internal static void Send(MonoBehaviour script, string methodName, params object[] args)
		{
			MethodInfo method = FindMethod(script.GetType(), methodName);
			if (method != null)
			{
				Call(script, method, args.Length == 0 ? null : args);
			}
		}

		/// <summary>An exception thrown by a script is printed and the frame goes on.</summary>
		internal static object Call(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				output.WriteLine("Exception in " + target.GetType().Name + "." + method.Name + ": " + e.InnerException);
				return null;
			}
		}

		/// <summary>A script's method of that name, of any access, on its class or a base class below MonoBehaviour.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out found))
			{
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), delegate(MethodInfo m) { return m.Name == name; });
				}
				methods[key] = found;
			}
			return found;
		}

		internal static Type FindType(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type type in assembly.GetExportedTypes())
				{
					if (type.Name == className && typeof(Component).IsAssignableFrom(type))
					{
						return type;
					}
				}
			}
			return null;
		}
	}
}
