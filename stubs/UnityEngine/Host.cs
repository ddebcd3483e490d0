// Stand-in for the game engine: this file is the host's surface, the part that the engine's own
// player and editor would provide. It builds a scene from a delegate, steps frames, feeds input
// (touches, keys, GUI clicks and typing) and lists what is on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>UI, the layer of objects that the HUD camera shows in screen pixels.</summary>
		public const int HUDLayer = 5;

		public struct Element
		{
			public string kind, text;
			/// <summary>Pixels from the top left.</summary>
			public Rect rect;

			public Element(string kind, string text, Rect rect)
			{
				this.kind = kind;
				this.text = text;
				this.rect = rect;
			}
		}

		class HeldTouch
		{
			public Touch touch;
			public int frame, frames;
			public Vector2 step;
		}

		internal static readonly List<Element> drawn = new List<Element>();
		internal static string click, typed;
		static readonly List<HeldTouch> held = new List<HeldTouch>();
		static KeyCode pendingKey;
		static int fingers;

		/// <summary>Where the engine's messages for the player go (OpenURL).</summary>
		public static Action<string> output = Console.WriteLine;

		/// <summary>GUI elements drawn in the last frame.</summary>
		public static List<Element> Drawn { get { return drawn; } }
		public static bool quit { get { return Application.quitRequested; } }

		internal static void Print(string line)
		{
			output(line);
		}

		/// <summary>Starts the engine afresh with the scene that buildScene makes.</summary>
		public static void Load(Action buildScene)
		{
			Time.time = 0;
			Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Random.Reset();
			Application.loadRequested = Application.quitRequested = false;
			Input._touches = new Touch[0];
			Input.keyDown = KeyCode.None;
			GUI.skin = null;
			GUI.color = Color.white;
			drawn.Clear();
			held.Clear();
			click = typed = null;
			SceneLoop.Load(buildScene);
		}

		/// <summary>Makes the object and its children an asset: never woken, only copied.</summary>
		public static T Prefab<T>(T obj) where T : Component
		{
			SceneLoop.MarkAsset(obj.gameObject);
			return obj;
		}

		public static void Frame()
		{
			if (quit) return;
			List<Touch> touches = new List<Touch>();
			for (int i = held.Count - 1; i >= 0; i--)
			{
				HeldTouch h = held[i];
				Touch t = h.touch;
				bool moving = h.step.x != 0 || h.step.y != 0;
				t.deltaPosition = h.frame == 0 || !moving ? Vector2.zero : h.step;
				t.position = h.touch.position + t.deltaPosition;
				t.phase = h.frame == 0 ? TouchPhase.Began : h.frame == h.frames - 1 ? TouchPhase.Ended : moving ? TouchPhase.Moved : TouchPhase.Stationary;
				h.touch = t;
				touches.Insert(0, t);
				if (++h.frame >= h.frames) held.RemoveAt(i);
			}
			Input._touches = touches.ToArray();
			Input.keyDown = pendingKey;
			pendingKey = KeyCode.None;
			SceneLoop.Frame();
			Input.keyDown = KeyCode.None;
		}

		public static void Wait(float seconds)
		{
			for (int f = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.fixedDeltaTime)); f > 0 && !quit; f--) Frame();
		}

		/// <summary>A finger held still at a point (pixels from the bottom left) for the next frames.</summary>
		public static void Touch(Vector2 position, int frames)
		{
			held.Add(new HeldTouch { touch = new Touch { fingerId = fingers++, position = position }, frames = Mathf.Max(1, frames) });
		}

		/// <summary>A finger that moves up by dy over the next twelve frames.</summary>
		public static void Swipe(Vector2 position, float dy)
		{
			held.Add(new HeldTouch { touch = new Touch { fingerId = fingers++, position = position }, frames = 12, step = new Vector2(0, dy / 10) });
		}

		public static void Key(KeyCode key)
		{
			pendingKey = key;
			Frame();
		}

		/// <summary>Clicks the GUI button with this caption; false when no such button was drawn.</summary>
		public static bool Click(string caption)
		{
			click = caption;
			Frame();
			bool clicked = click == null;
			click = null;
			Frame();
			return clicked;
		}

		/// <summary>Types into the text field drawn next frame.</summary>
		public static void Type(string text)
		{
			typed = text;
			Frame();
			typed = null;
			Frame();
		}

		/// <summary>The GUI drawn in the last frame, the HUD objects shown, what the scene's camera sees and the sounds playing.</summary>
		public static List<string> Screen()
		{
			List<string> lines = new List<string>();
			lines.Add(string.Format(CultureInfo.InvariantCulture, "time {0:F2} s, time scale {1}", Time.time, Time.timeScale));
			foreach (Element e in drawn)
				lines.Add(string.Format("{0} \"{1}\" {2}", e.kind, Short(e.text), e.rect));
			Camera camera = null;
			foreach (GameObject go in SceneLoop.Objects)
				if (camera == null && !go.asset && go.activeInHierarchy) camera = go.GetComponent<Camera>();
			List<string> world = new List<string>();
			foreach (GameObject go in SceneLoop.Objects)
			{
				if (go.asset || !go.activeInHierarchy) continue;
				TextMesh text = go.GetComponent<TextMesh>();
				MeshRenderer renderer = go.GetComponent<MeshRenderer>();
				if (renderer == null || !renderer.enabled) continue;
				if (go.layer != HUDLayer)
				{
					Vector3 s = camera == null ? Vector3.zero : camera.WorldToScreenPoint(go.transform.position);
					if (s.z > 0 && s.x >= 0 && s.x <= UnityEngine.Screen.width && s.y >= 0 && s.y <= UnityEngine.Screen.height)
						world.Add(string.Format(CultureInfo.InvariantCulture, "world {0} ({1:F0} {2:F0}) {3:F0}", renderer.material == null ? "?" : renderer.material.name,
							s.x, s.y, (go.transform.position - camera.transform.position).magnitude));
					continue;
				}
				if (text != null)
				{
					lines.Add(string.Format("hud text \"{0}\" at ({1:F0} {2:F0})", text.text, go.transform.position.x, go.transform.position.y));
					continue;
				}
				MeshFilter filter = go.GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null) continue;
				Vector3[] v = filter.sharedMesh.vertices;
				if (v.Length == 0) continue;
				Vector3 min = v[0], max = v[0];
				foreach (Vector3 p in v)
				{
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), 0);
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), 0);
				}
				Vector3 o = go.transform.position;
				lines.Add(string.Format("hud {0} {1}", renderer.material == null ? "?" : renderer.material.name, new Rect(o.x + min.x, o.y + min.y, max.x - min.x, max.y - min.y)));
			}
			lines.AddRange(world);
			foreach (AudioSource source in SceneLoop.Sources())
				foreach (AudioClip clip in source.Playing()) lines.Add("sound " + clip.name);
			return lines;
		}

		static string Short(string text)
		{
			text = text.Replace("\n", " ");
			return text.Length > 60 ? text.Substring(0, 57) + "..." : text;
		}
	}
}
