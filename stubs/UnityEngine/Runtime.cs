// Stand-in for the game engine's time, screen, application and input: a simulated clock of fixed
// frames, a 1920 x 1080 screen, and input fed by the host (see Host.cs).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal const float frameTime = 0.02f;
		internal static float _timeScale = 1;
		internal static bool inFixedStep;

		public static float fixedDeltaTime { get { return frameTime; } }
		/// <summary>The frame's time scaled by timeScale; the fixed step inside FixedUpdate.</summary>
		public static float deltaTime { get { return inFixedStep ? frameTime : frameTime * _timeScale; } }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = Math.Max(0, value); }
		}
	}

	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Application
	{
		internal static bool loadRequested, quitRequested;

		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get { return 0; } }

		/// <summary>The scene is destroyed and built again at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			loadRequested = true;
		}

		/// <summary>Ends the loop at the end of the frame.</summary>
		public static void Quit()
		{
			quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Host.Print("open URL: " + url);
		}

		/// <summary>PERSISTENT_DATA_PATH moves it; the folder is created on demand.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "space-combat");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public enum KeyCode
	{
		None,
		P
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Touch[] _touches = new Touch[0];
		internal static KeyCode keyDown;

		public static Touch[] touches { get { return _touches; } }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Present for the using directive; scenes are loaded with Application.LoadLevel.</summary>
	public static class SceneManager
	{
	}
}
