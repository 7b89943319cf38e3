// The host's part of the Player: what Unity and the editor's scenes would provide around the game. It starts the
// game-server stand-in, sets the game's server settings and the host's own, makes scenes, prints the screen as text
// and carries out commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GameServer;
using UnityEngine;
using App.Controller;
using App.View.Navi;

namespace Player
{
	public class Host : IDisposable
	{
		public const int FramesPerCommand = 1800;

		public StandInServer Server { get; private set; }

		static readonly Type[] gameTypes = typeof(ControllerBase).Assembly.GetTypes();

		public Host(string dataDir, TextWriter serverLog = null)
		{
			EngineLoop.Reset();
			emptyScene = null;
			Server = new StandInServer();
			if (serverLog != null) {
				Server.Log = serverLog;
			}
			Server.Start(dataDir);
			string domain = "127.0.0.1:" + Server.Port;
			Sy.SyConfig.DomainApp = domain;
			Sy.SyConfig.DomainAppSSL = domain;
			Sy.SyConfig.DomainImg = domain;

			// The device is a Japanese phone: the game's language comes from its locale.
			System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("ja-JP");
			Application.platform = RuntimePlatform.OSXEditor;
			UnityEngine.Debug.isDebugBuild = true;
			EngineLoop.IsPrefab = t => typeof(DialogController).IsAssignableFrom(t);
			EngineLoop.SceneMaker = MakeScene;
		}

		// The folder at a path relative to the repository, found upward from the current and the program's folder.
		public static string FindFolder(string relative)
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
					string path = Path.Combine(dir.FullName, relative);
					if (Directory.Exists(path)) {
						return path;
					}
				}
			}
			throw new DirectoryNotFoundException(relative);
		}

		// Laid out as the editor's scenes are: a UI Root with a camera, and under it the scene's controller.
		static void MakeScene(string name)
		{
			var root = new GameObject("UI Root");
			root.AddComponent<UIRoot>();
			var camera = new GameObject("Camera");
			camera.transform.parent = root.transform;
			camera.AddComponent<Camera>();
			camera.AddComponent<UICamera>();
			Type type = ControllerType(name);
			emptyScene = type == null ? name : null;
			if (type == null) {
				UnityEngine.Debug.LogWarning("no controller for scene " + name + ": an empty scene");
				return;
			}
			var scene = new GameObject(name);
			scene.transform.parent = root.transform;
			scene.AddComponent(type);
			// The game's scenes past the title carry the common header, found by its tag.
			if (!TitleScenes.Contains(name)) {
				var header = new GameObject("Header");
				header.tag = "CommonHeader";
				header.transform.parent = root.transform;
				header.AddComponent(name.StartsWith("Tutorial") ? typeof(TutorialMainHeaderNavi) : typeof(MainHeaderNavi));
			}
		}

		// The last scene made, when it has no controller.
		static string emptyScene;

		static readonly string[] TitleScenes = { "App", "Top", "FirstOpening", "Transition", "Empty" };

		static Type ControllerType(string scene)
		{
			var named = gameTypes.Where(t => t.Name == scene + "Controller" && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract);
			return named.OrderBy(t => typeof(SceneController).IsAssignableFrom(t) ? 0 : 1).FirstOrDefault();
		}

		public string LoadScene(string name)
		{
			Application.LoadLevel(name);
			EngineLoop.RunUntilIdle(FramesPerCommand);
			return Screen();
		}

		public string Command(string line)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (words[0]) {
			case "tap":
				if (words.Length < 2) {
					return "usage: tap <Method> [args] | tap <path/to/object>";
				}
				string error = Tap(words[1], words.Skip(2).ToArray());
				if (error != null) {
					return error;
				}
				break;
			case "scene":
				if (words.Length < 2) {
					return "usage: scene <Name>";
				}
				return LoadScene(words[1]);
			case "frames":
				int n;
				if (words.Length < 2 || !int.TryParse(words[1], out n)) {
					return "usage: frames <N>";
				}
				for (int i = 0; i < n; i++) {
					EngineLoop.Step();
				}
				return Screen();
			default:
				return "commands: tap <Method> [args], tap <path/to/object>, scene <Name>, frames <N>, quit";
			}
			EngineLoop.RunUntilIdle(FramesPerCommand);
			return Screen();
		}

		// Stands in for the touch that the editor's button wiring would deliver.
		string Tap(string target, string[] args)
		{
			MonoBehaviour receiver = TopDialog() ?? (MonoBehaviour)SceneController();
			if (!target.Contains("/") && receiver != null) {
				MethodInfo method = receiver.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
					.FirstOrDefault(m => m.Name == target && m.GetParameters().Length == args.Length);
				if (method != null) {
					object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
					object result = method.Invoke(receiver, values);
					if (result is IEnumerator) {
						receiver.StartCoroutine((IEnumerator)result);
					}
					return null;
				}
			}
			GameObject go = FindObject(target);
			if (go == null) {
				return "nothing to tap: " + target;
			}
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			return null;
		}

		static GameObject FindObject(string path)
		{
			foreach (GameObject root in Roots()) {
				if (path == root.name) {
					return root;
				}
				if (path.StartsWith(root.name + "/")) {
					Transform found = root.transform.Find(path.Substring(root.name.Length + 1));
					if (found != null) {
						return found.gameObject;
					}
				}
			}
			return GameObject.Find(path);
		}

		static IEnumerable<GameObject> Roots()
		{
			return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject);
		}

		public static SceneController SceneController()
		{
			return UnityEngine.Object.FindObjectsOfType<SceneController>().LastOrDefault();
		}

		public static DialogController[] OpenDialogs()
		{
			return Roots().SelectMany(r => r.GetComponentsInChildren<DialogController>()).ToArray();
		}

		public static DialogController TopDialog()
		{
			return OpenDialogs().LastOrDefault();
		}

		public string Screen()
		{
			var text = new StringBuilder();
			// Scenes load additively, so the scene shown is the active scene controller's, or the last one made when
			// it has no controller.
			SceneController scene = SceneController();
			text.AppendLine("== scene: " + (emptyScene != null ? emptyScene + " (empty)" : scene != null ? scene.name : Application.loadedLevelName));
			foreach (DialogController dialog in OpenDialogs()) {
				text.AppendLine("== dialog: " + dialog.name);
				// The texts that the dialog hands its bound labels.
				foreach (string key in dialog.Dispatcher.Keys) {
					if (dialog.Dispatcher.Get(key) is string value && value.Length > 0) {
						text.AppendLine("  " + key + ": " + value);
					}
				}
			}
			foreach (UILabel label in Roots().SelectMany(r => r.GetComponentsInChildren<UILabel>())) {
				if (label.enabled && !string.IsNullOrEmpty(label.text)) {
					text.AppendLine(label.name + ": " + label.text);
				}
			}
			return text.ToString();
		}

		public void Dispose()
		{
			EngineLoop.Reset();
			emptyScene = null;
			Server.Stop();
		}
	}
}
