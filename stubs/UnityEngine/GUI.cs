// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn; each label, button and texture is recorded,
// in screen space through GUI.matrix, for the player's `show` command, and a button reports the click the player
// has due on its text.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;
		public static Color color = Color.white;
		public static int depth;

		internal static List<string> drawn = new List<string>();
		internal static string click;

		public static void Label(Rect position, string text) { Label(position, text, new GUIStyle()); }

		public static void Label(Rect position, string text, GUIStyle style)
		{
			if (OnScreen(position))
			{
				if (style.normal.background != null)
				{
					drawn.Add("texture: " + style.normal.background.name);
				}
				if (!string.IsNullOrEmpty(text))
				{
					drawn.Add("label: " + text.Replace("\n", " / "));
				}
			}
		}

		public static bool Button(Rect position, string text) { return Button(position, text, new GUIStyle()); }

		/// <summary>True on the frame a click on its text is due.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (OnScreen(position))
			{
				drawn.Add("button: [" + text + "]");
			}
			return text == click;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image != null && OnScreen(position))
			{
				drawn.Add("texture: " + image.name);
			}
		}

		/// <summary>False for what lies wholly off the 1600 by 900 screen.</summary>
		static bool OnScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
			return System.Math.Max(a.x, b.x) >= 0 && System.Math.Min(a.x, b.x) <= Screen.width && System.Math.Max(a.y, b.y) >= 0 && System.Math.Min(a.y, b.y) <= Screen.height;
		}
	}

	public class GUISkin : Object
	{
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();

		/// <summary>A plain style: the stand-in's skins hold no named styles.</summary>
		public static implicit operator GUIStyle(string styleName)
		{
			return new GUIStyle();
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}
}
