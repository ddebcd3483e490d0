// Stand-in for the game engine's immediate-mode GUI: nothing is drawn; every element is recorded
// with its screen rectangle (origin top left) for the host's screen list, and buttons and text
// fields answer the host's clicks and typing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public class GUIStyle
	{
		public string name = string.Empty;
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin _skin, defaultSkin = new GUISkin();
		static Vector2 origin;
		static Rect clip = new Rect(0, 0, Screen.width, Screen.height);
		static readonly Stack<Vector2> origins = new Stack<Vector2>();
		static readonly Stack<Rect> clips = new Stack<Rect>();
		public static Color color = Color.white;

		public static GUISkin skin
		{
			get { return _skin ?? defaultSkin; }
			set { _skin = value; }
		}

		internal static void BeginFrame()
		{
			origin = Vector2.zero;
			clip = new Rect(0, 0, Screen.width, Screen.height);
			origins.Clear();
			clips.Clear();
		}

		/// <summary>Records the element; false when it lies outside the current scroll view.</summary>
		static bool Record(string kind, Rect rect, string text)
		{
			Rect r = new Rect(rect.x + origin.x, rect.y + origin.y, rect.width, rect.height);
			if (r.x >= clip.xMax || r.xMax <= clip.x || r.y >= clip.yMax || r.yMax <= clip.y) return false;
			Host.drawn.Add(new Host.Element(kind, text, r));
			return true;
		}

		/// <summary>
		/// The window function is called at once and the same rect is always returned here; Unity
		/// returns the rect as moved by GUI.DragWindow.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("window", clientRect, text);
			origins.Push(origin);
			origin = new Vector2(origin.x + clientRect.x, origin.y + clientRect.y);
			func(id);
			origin = origins.Pop();
			return clientRect;
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, skin.button);
		}

		/// <summary>
		/// The style argument is ignored here, while Unity draws the button with it.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (!Record("button", position, text) || Host.click != text) return false;
			Host.click = null;
			return true;
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("label", position, text);
		}

		/// <summary>Typed text is added to the field's text, cut at maxLength.</summary>
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (Record("textfield", position, text) && Host.typed != null)
			{
				text += Host.typed;
				Host.typed = null;
				if (text.Length > maxLength) text = text.Substring(0, maxLength);
			}
			return text;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			DrawTexture(position, image, ScaleMode.StretchToFill);
		}

		/// <summary>
		/// scaleMode changes nothing here, unlike Unity, which uses it to fit the image into
		/// position.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Record("image", position, image == null ? string.Empty : image.name);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			DrawTexture(position, image, scaleMode);
		}

		/// <summary>Returns the scroll position kept inside the view.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
			origins.Push(origin);
			clips.Push(clip);
			clip = new Rect(origin.x + position.x, origin.y + position.y, position.width, position.height);
			origin = new Vector2(clip.x - scrollPosition.x, clip.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			origin = origins.Pop();
			clip = clips.Pop();
		}
	}
}
