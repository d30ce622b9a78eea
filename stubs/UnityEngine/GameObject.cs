// Stand-in for the Unity engine's GameObject: components, layers, activity, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal bool persistent;
		public bool active = true;
		public int layer;
		public Transform transform { get; private set; }

		/// <summary>Joins the current scene.</summary>
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool isPrefab)
		{
			this.name = name;
			this.isPrefab = isPrefab;
			transform = new Transform();
			Attach(transform);
			if (!isPrefab)
			{
				Player.objects.Add(this);
			}
		}

		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		/// <summary>Awake runs at once, or, while the player builds a scene, once the whole scene is built; a prefab's
		/// components wait for Instantiate.</summary>
		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			if (!isPrefab)
			{
				if (Player.awakeBatch != null)
				{
					Player.awakeBatch.Add(component);
				}
				else
				{
					component.OnAwake();
				}
			}
			return component;
		}

		public Component AddComponent(string className) { return AddComponent(Player.FindType(className)); }

		/// <summary>By class, base class or interface.</summary>
		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (!component.destroyed && type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public Component GetComponent(string type) { return GetComponent(Player.FindType(type)); }

		/// <summary>This object and its descendants, active ones only.</summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(type, found);
			return found.ToArray();
		}

		void Collect(Type type, List<Component> found)
		{
			if (!active)
			{
				return;
			}
			foreach (Component component in components)
			{
				if (!component.destroyed && type.IsInstanceOfType(component))
				{
					found.Add(component);
				}
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Collect(type, found);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform)
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Player.objects)
			{
				if (go.name == name && go.active && !go.destroyed)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>Calls the method of that name, public or not, on each of the object's scripts.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour script = component as MonoBehaviour;
				if (script != null && !script.destroyed)
				{
					MethodInfo method = Player.FindMethod(script.GetType(), methodName);
					if (method != null)
					{
						Player.Call(script, method, method.GetParameters().Length == 0 ? null : new object[] { value });
					}
				}
			}
		}
	}
}
