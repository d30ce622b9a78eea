// Stand-in for the Unity engine's Object: the destroyed-equals-null rule, Destroy, Instantiate, FindObjectOfType and
// DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static bool operator ==(Object a, Object b) { return Alive(a) ? (object)a == (object)b : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		/// <summary>
		/// Only references are compared, so Equals(null) on a destroyed object is false; Unity's
		/// Equals follows the same destroyed-equals-null rule as ==.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object o) { Destroy(o, 0); }

		/// <summary>Takes effect after t seconds of scaled time, at the end of that frame.</summary>
		public static void Destroy(Object o, float t)
		{
			if ((object)o != null)
			{
				Player.destroys.Add(new KeyValuePair<Object, float>(o, Player.clock + t));
			}
		}

		public static void DestroyObject(Object o, float t) { Destroy(o, t); }

		/// <summary>
		/// Only a GameObject can be passed here, and a component throws InvalidCastException. Unity
		/// instead clones that component's whole GameObject and returns the copy of the component.
		/// </summary>
		public static Object Instantiate(Object original) { return Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation); }

		/// <summary>Clones a GameObject or prefab with its children: new components with their public fields copied
		/// (arrays and lists copied, references inside the clone pointed at the clone), then Awake.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> awake = new List<Component>();
			GameObject clone = Clone((GameObject)original, map);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (KeyValuePair<object, object> pair in map)
			{
				Component component = pair.Key as Component;
				if (component != null && !(component is Transform))
				{
					CopyFields(component, (Component)pair.Value, map);
					awake.Add((Component)pair.Value);
				}
			}
			foreach (Component component in awake)
			{
				component.OnAwake();
			}
			return clone;
		}

		static GameObject Clone(GameObject original, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(original.name);
			map[original] = clone;
			map[original.transform] = clone.transform;
			clone.layer = original.layer;
			clone.active = original.active;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localRotation = original.transform.localRotation;
			clone.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components)
			{
				if (!(component is Transform) && !component.destroyed)
				{
					Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
					clone.Attach(copy);
					map[component] = copy;
				}
			}
			foreach (Transform child in original.transform)
			{
				Clone(child.gameObject, map).transform.parent = clone.transform;
			}
			return clone;
		}

		/// <summary>Public fields of scripts; every field of the engine's own components.</summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private script fields marked [SerializeField] are not copied here, though
					// Unity copies them when it instantiates.
					if (field.IsPublic || engine)
					{
						field.SetValue(to, CopyValue(field.GetValue(from), map));
					}
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			return value;
		}

		/// <summary>A live, active object of the current scene, kept-through-loads objects included.</summary>
		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Player.objects)
			{
				if (go.active && !go.destroyed)
				{
					found.AddRange(Array.FindAll(go.components.ToArray(), delegate(Component c) { return !c.destroyed && type.IsInstanceOfType(c); }));
				}
			}
			return found.ToArray();
		}

		/// <summary>Given a component or a GameObject, keeps that whole GameObject through level loads.</summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null)
			{
				go = ((Component)o).gameObject;
			}
			go.persistent = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}
}
