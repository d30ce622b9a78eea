// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] found = gameObject.GetComponentsInChildren(type);
			return found.Length > 0 ? found[0] : null;
		}

		internal virtual void OnAwake() { }
	}

	/// <summary>
	/// Unlike Unity's Behaviour, this stub has no enabled flag.
	/// </summary>
	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override void OnAwake() { Player.Send(this, "Awake"); }

		/// <summary>Runs the method of that name (any access) as a coroutine, up to its first yield at once.</summary>
		public void StartCoroutine(string methodName)
		{
			MethodInfo method = Player.FindMethod(GetType(), methodName);
			IEnumerator routine = Player.Call(this, method, null) as IEnumerator;
			if (routine != null)
			{
				Player.Resume(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		/// <summary>Keeps the world position and rotation, as Unity does.</summary>
		public Transform parent
		{
			get { return _parent; }
			// Unity also changes localScale here to keep the world scale. This stub keeps only the
			// world position and rotation and leaves localScale as it was set.
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null)
				{
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = _parent == null ? Vector3.one : _parent.lossyScale;
				return new Vector3(s.x * _localScale.x, s.y * _localScale.y, s.z * _localScale.z);
			}
		}

		internal Transform root { get { return _parent == null ? this : _parent.root; } }

		public Matrix4x4 localToWorldMatrix
		{
			get { return (_parent == null ? Matrix4x4.identity : _parent.localToWorldMatrix) * Matrix4x4.TRS(_localPosition, _localRotation, _localScale); }
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		/// <summary>The children that are not destroyed.</summary>
		public IEnumerator GetEnumerator()
		{
			return children.FindAll(delegate(Transform child) { return !child.gameObject.destroyed; }).GetEnumerator();
		}
	}
}
