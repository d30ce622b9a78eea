// Stand-in for the Unity engine's data-only components and assets (colliders, renderers, meshes, materials, textures,
// text meshes) and its audio types. No sound is made and nothing is drawn; the player reads their state.
namespace UnityEngine
{
	public class Collider : Component
	{
	}

	/// <summary>The radius counts times the largest of the object's world scale.</summary>
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] _materials = new Material[0];

		public Material[] materials { get { return _materials; } set { _materials = value; } }
		public Material[] sharedMaterials { get { return _materials; } set { _materials = value; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>A silent clip of the given length, in seconds.</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public enum AudioRolloffMode
	{
		Linear = 1,
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public AudioRolloffMode rolloffMode;
		public float minDistance = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		internal override void OnAwake()
		{
			if (clip != null)
			{
				Play();
			}
		}

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }

		/// <summary>Plays on a temporary object, destroyed after the clip's length.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
