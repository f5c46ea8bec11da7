// Stand-in for Unity 4's GUI, Screen and touch Input: the GUI records what each frame draws for the host to print,
// and a Button is pressed in the frame in which a touch ends inside it. Not the engine: a plain replacement.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class GUIStyle { }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	// The host fills the touches and buttons of each frame; touch positions are measured from the bottom left.
	public static class Input
	{
		public static int touchCount { get { return Engine.touches.Count; } }
		public static Touch GetTouch(int index) { return Engine.touches[index]; }
		public static bool GetButton(string name) { return Engine.held.Contains(name); }
		public static bool GetButtonUp(string name) { return Engine.released.Contains(name); }
	}

	public static class GUI
	{
		internal static readonly HashSet<int> taken = new HashSet<int>();

		static void Draw(string kind, Rect rect, string label) { Engine.drawn.Add(kind + " " + rect + " " + label); }
		static string Name(Texture image) { return image == null ? "" : image.name; }

		public static void Box(Rect position, Texture image, GUIStyle style) { Draw("Box", position, Name(image)); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, "\"" + text + "\""); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Draw("DrawTexture", position, Name(image)); }

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			Draw("Button", position, Name(image));
			return Pressed(position);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Draw("Button", position, "\"" + text + "\"");
			return Pressed(position);
		}

		// Only the first button drawn where a touch ends takes it.
		static bool Pressed(Rect position)
		{
			for (int i = 0; i < Engine.touches.Count; i++)
			{
				Touch touch = Engine.touches[i];
				if (touch.phase != TouchPhase.Ended || taken.Contains(i)) continue;
				if (position.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) return taken.Add(i);
			}
			return false;
		}
	}
}
