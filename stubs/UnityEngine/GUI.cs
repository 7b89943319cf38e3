// Stand-in for Unity's immediate-mode GUI (debug panels): nothing is drawn; a button is pressed only by the host's
// touch on its text (Touched), which the engine loop delivers to OnGUI; text fields give back their text.
namespace UnityEngine
{
	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState onHover { get; set; } = new GUIStyleState();
		public RectOffset padding { get; set; } = new RectOffset();
		public int fontSize { get; set; }
	}

	public class GUIContent
	{
		public GUIContent(string text)
		{
			this.text = text;
		}

		public string text { get; set; }
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;

		// The text of the button that the host touches; the button that answers the touch clears it.
		public static string Touched { get; set; }

		public static bool Button(Rect position, string text)
		{
			if (Touched == null || text != Touched)
				return false;
			Touched = null;
			return true;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, text);
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void Box(Rect position, string text)
		{
		}

		public static string TextField(Rect position, string text)
		{
			return text;
		}

		public static string TextArea(Rect position, string text)
		{
			return text;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}
	}
}
