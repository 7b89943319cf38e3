// Stand-in for Unity's Application, Debug, Time, Screen and Input, and for scene loading: the machine as the
// host sets it up (platform, debug build), a fixed frame time, a 640x1136 screen without touches.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16
	}

	public static class Application
	{
		static string persistentPath;

		internal static void ForgetPaths()
		{
			persistentPath = null;
		}

		/// <summary>
		/// Set by the host here, while Unity's platform is read-only and tells where the game runs.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.OSXEditor;

		public static bool isEditor
		{
			get {
				return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor
					|| platform == RuntimePlatform.LinuxEditor;
			}
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string unityVersion
		{
			// A fixed string here, while Unity reports the engine that is running.
			get { return "5.6.0f3"; }
		}

		public static string loadedLevelName { get; internal set; } = "";

		public static string persistentDataPath
		{
			get {
				if (persistentPath == null) {
					// The folder comes from APP_DATA_DIR, else a folder in the temp directory, and
					// is kept until ForgetPaths, while Unity picks a folder for each app.
					string dir = Environment.GetEnvironmentVariable("APP_DATA_DIR");
					if (string.IsNullOrEmpty(dir))
						dir = Path.Combine(Path.GetTempPath(), "app-data");
					Directory.CreateDirectory(dir);
					persistentPath = dir;
				}
				return persistentPath;
			}
		}

		public static string temporaryCachePath
		{
			get {
				string dir = Path.Combine(persistentDataPath, "Cache");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string dataPath
		{
			get { return Path.GetDirectoryName(Resources.Root ?? AppContext.BaseDirectory); }
		}

		public static void OpenURL(string url)
		{
			// Only logged here, while Unity opens the address.
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			// Only logged here, while Unity quits the player outside the editor.
			Debug.Log("Application.Quit");
		}

		public static void LoadLevel(string name)
		{
			EngineLoop.RequestScene(name, false, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.RequestScene(name, false, op);
			return op;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.RequestScene(name, true, op);
			return op;
		}
	}

	public static class Debug
	{
		public static TextWriter Output = Console.Out;

		public static bool isDebugBuild { get; set; } = true;

		public static void Log(object message)
		{
			Output.WriteLine(message);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Output.WriteLine("Warning: " + message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Output.WriteLine("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Output.WriteLine("Exception: " + exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}
	}

	public static class Time
	{
		internal static double timeD;
		static double realtime;
		static float scale = 1f;
		static float delta;

		public static float deltaTime
		{
			get { return delta; }
		}

		public static float time
		{
			get { return (float)timeD; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)realtime; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public static int frameCount { get; private set; }

		/// <summary>
		/// Each frame adds the fixed frame time, scaled for time and unscaled for
		/// realtimeSinceStartup, so realtime follows the frames and not the wall clock as in Unity.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			delta = EngineLoop.FrameTime * scale;
			timeD += delta;
			realtime += EngineLoop.FrameTime;
		}

		internal static void Reset()
		{
			timeD = 0;
			realtime = 0;
			scale = 1f;
			delta = 0f;
			frameCount = 0;
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 640; }
		}

		public static int height
		{
			get { return 1136; }
		}

		public static float dpi
		{
			get { return 326f; }
		}

		public static bool showCursor { get; set; } = true;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch GetTouch(int index)
		{
			throw new ArgumentOutOfRangeException("index", "Index out of bounds.");
		}

		// The host's finger, read as the editor's mouse: where it is, whether it presses, and the frame it went down or up.
		static Vector3 finger;
		static bool pressed;
		static int changedAt = -1;

		// Where the host's finger is from the next frame on, and whether it presses the screen.
		public static void Finger(bool press, Vector3 position)
		{
			if (press != pressed)
				changedAt = Time.frameCount + 1;
			pressed = press;
			finger = position;
		}

		public static Vector3 mousePosition
		{
			get { return finger; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && pressed;
		}

		// The object under the finger while the host presses it for a frame (there is no screen to touch): the first
		// button is down, and rays hit that object (Physics.RaycastAll).
		public static GameObject Touched;

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && (Touched != null || pressed && changedAt == Time.frameCount);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !pressed && changedAt == Time.frameCount;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			EngineLoop.RequestScene(sceneName, false, null);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Application.LoadLevelAsync(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Application.loadedLevelName };
		}
	}
}
