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
using App.Controller.Common;
using App.Controller.StarCoin;
using App.Controller.StarShop;
using App.View.Common.Button;
using App.View.Navi;
using App.View.StarCoin;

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
			EngineLoop.IsAsset = t => SceneTable.Prefabs.Any(p => p.IsAssignableFrom(t));
			EngineLoop.Edited = (c, f) => SceneTable.Values.Where(e => Edited(f, e.Value) && e.Key.EndsWith("." + f.Name)
				&& Holds(c, e.Key.Split('.'))).Select(e => e.Value).FirstOrDefault();
			EngineLoop.SceneMaker = MakeScene;
			EngineLoop.Filled = Filled;
			EngineLoop.ClipEvent = clip => SceneTable.ClipEvents.TryGetValue(clip, out string call) ? call : null;
			Resources.Placeholder = Placeholder;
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

		// Laid out as the code looks the scene up: the object carrying the scene's controller (named as
		// DebugPanelController.cs:82 shows) is the UI Root, found under the scene (SceneManager.cs:573) and above its
		// views (InputFieldView.cs:41), with its camera; past the title the common header and footer under the camera
		// (CommonFooterController.cs:123).
		static void MakeScene(string name)
		{
			var scene = new GameObject("Scene" + name);
			scene.AddComponent<UIRoot>();
			var camera = new GameObject("Camera");
			camera.transform.parent = scene.transform;
			camera.AddComponent<Camera>();
			camera.AddComponent<UICamera>();
			Type type = ControllerType(name);
			emptyScene = type == null ? name : null;
			if (type == null) {
				UnityEngine.Debug.LogWarning("no controller for scene " + name + ": an empty scene");
				return;
			}
			making = name;
			header = null;
			try {
				// The parts first, so that the controller's dialogs can refer to them (SceneTable.Values).
				foreach (Type part in Parts(type)) {
					Placed(scene.transform, part.Name, part);
				}
				Component controller = scene.AddComponent(type);
				foreach (var child in SceneTable.ChildTags.Where(t => t.Key.IsInstanceOfType(controller))) {
					new GameObject(child.Value) { tag = child.Value }.transform.parent = scene.transform;
				}
				if (TitleScenes.Contains(name)) {
					return;
				}
				if (header == null) {
					Type headerType;
					SceneTable.Headers.TryGetValue(name, out headerType);
					UnderCamera(camera, "Header", headerType ?? (name.StartsWith("Tutorial") ? typeof(TutorialMainHeaderNavi) : typeof(MainHeaderNavi)));
				}
				// StarCoinController.cs:38 and StarShopBaseController.cs:31 draw the coins in their own header.
				if (controller is StarCoinController || controller is StarShopBaseController) {
					UnderCamera(camera, "StarCoinHeader", typeof(StarCoinHeaderView));
				}
				// CommonFooterController.cs:121 reads its anchor with no check; MenuButton.cs:318 finds the menu button under
				// it, whose debug entry (MenuButton.cs:385) opens DebugTool.
				UnderCamera(camera, "Footer", typeof(UIAnchor), typeof(CommonFooterController));
				UnderCamera(camera.transform.Find("Footer").gameObject, "MenuButton", typeof(MenuButton));
				// After the header, as the rows' own fields may hold a header; wired, as the editor placed them.
				foreach (var child in Children(type)) {
					Placed(scene.transform, child.Key.Split('.')[1], child.Value);
				}
				// The fever's controller loads with each scene past the title as the header and footer do: it skips its first
				// load (FeverController.cs:38), spares the Gacha scene (:83) and moves its timer on My (FeverRemainTimer.cs:62).
				UnderCamera(camera, "Fever", typeof(App.Controller.Fever.FeverController));
				Refer(scene, type);
			} finally {
				making = null;
			}
		}

		static void UnderCamera(GameObject camera, string name, params Type[] components)
		{
			var go = new GameObject(name);
			go.transform.parent = camera.transform;
			foreach (Type component in components) {
				go.AddComponent(component);
			}
		}

		// The scene being made, and the header made for it so far.
		static string making;
		static HeaderNavi header;

		// Sets what the editor's scenes hold beyond the rules, as the engine stand-in fills a component.
		static void Filled(Component c)
		{
			Type type = c.GetType();
			if (c is DialogController) {
				foreach (Type part in Parts(type)) {
					var go = EngineLoop.Placed(part.Name);
					go.transform.parent = c.transform;
					go.AddComponent(part);
				}
			}
			// The scene's first header is its common one, with the scene's type.
			if (making != null && c is HeaderNavi && header == null) {
				header = (HeaderNavi)c;
				string sceneType;
				if (SceneTable.SceneTypes.TryGetValue(making, out sceneType)) {
					FieldInfo field = FindField(typeof(HeaderNavi), "sceneType");
					field.SetValue(c, Enum.Parse(field.FieldType, sceneType));
				}
			}
			if (making != null && (!(c is HeaderNavi) || c == header)) {
				foreach (var tag in SceneTable.Tags.Where(t => t.Key.IsAssignableFrom(type))) {
					c.gameObject.tag = tag.Value;
				}
			}
			foreach (var entry in SceneTable.FieldTags.Where(e => Named(type, e.Key.Split('.')[0]))) {
				FieldInfo field = FindField(type, entry.Key.Split('.')[1]);
				var go = field == null ? null : field.GetValue(c) as GameObject;
				if (go != null) {
					go.tag = entry.Value;
				}
			}
			foreach (var entry in SceneTable.Views.Where(v => v.Key.IsInstanceOfType(c))) {
				var go = new GameObject(entry.Value.Last().Name);
				go.transform.parent = c.transform;
				foreach (Type component in entry.Value) {
					go.AddComponent(component);
				}
			}
			foreach (string entry in SceneTable.Inactive) {
				if (Holds(c, (entry + ".").Split('.'))) {
					c.gameObject.SetActive(false);
				}
			}
			// A dialog's prefab holds its parts too (SceneTable.Children), as a scene's do (MakeScene).
			if (c is DialogController) {
				foreach (var child in Children(type)) {
					EngineLoop.MakeChild(c.gameObject, child.Key.Split('.')[1], child.Value);
				}
			}
			foreach (var entry in SceneTable.Values) {
				string[] path = entry.Key.Split('.');
				FieldInfo field = FindField(c.GetType(), path[path.Length - 1]);
				if (Holds(c, path) && field != null && !Edited(field, entry.Value)) {
					SetValue(c, path[path.Length - 1], entry.Value);
				}
				// A prefab field's object is an asset outside the hierarchy: its values are reached through the holder.
				string[] holder = path.Take(path.Length - 1).ToArray();
				FieldInfo held = path.Length > 3 && Holds(c, holder) ? FindField(c.GetType(), holder[holder.Length - 1]) : null;
				var asset = held == null ? null : held.GetValue(c) as Component;
				if (asset != null && asset.transform.parent == null && FindField(asset.GetType(), path[path.Length - 1]) != null) {
					SetValue(asset, path[path.Length - 1], entry.Value);
				}
			}
			foreach (var entry in SceneTable.Finished.Where(e => Named(type, e.Key.Split('.')[0]))) {
				var tween = (UITweener)FindField(type, entry.Key.Split('.')[1]).GetValue(c);
				MethodInfo handler = Handler(type, entry.Value, 0);
				EventDelegate.Set(tween.onFinished, () => handler.Invoke(c, null));
			}
			foreach (var entry in SceneTable.Parents.Where(e => Named(type, e.Key.Split('.')[0]))) {
				var child = FindField(type, entry.Key.Split('.')[1]).GetValue(c) as Component;
				object held = FindField(type, entry.Value)?.GetValue(c);
				var parent = (held as Component)?.gameObject ?? held as GameObject ?? Placed(c, entry.Value);
				child.transform.parent = parent.transform;
			}
		}

		// An object that no field holds, placed under the component's object: it carries the class of its name.
		static GameObject Placed(Component c, string name)
		{
			return Placed(c.transform, name, gameTypes.FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t)));
		}

		// An object the editor placed under the parent, carrying the class given, if any.
		static GameObject Placed(Transform parent, string name, Type type)
		{
			var go = EngineLoop.Placed(name);
			go.transform.parent = parent;
			if (type != null) {
				go.AddComponent(type);
			}
			return go;
		}

		static void Placeholder(UnityEngine.Object asset)
		{
			foreach (var entry in SceneTable.Assets) {
				string[] path = entry.Key.Split('.');
				if (Named(asset.GetType(), path[0])) {
					FindField(asset.GetType(), path[1]).SetValue(asset, entry.Value);
				}
			}
		}

		// Whether the component stands at the path: "<Component>.<field>…" names the component's class, then the
		// fields down to it, whose wired objects carry the fields' names (DESIGN.md, "What the editor would have
		// wired"), then the field to set.
		static bool Holds(Component c, string[] path)
		{
			GameObject go = c.gameObject;
			for (int i = path.Length - 2; i > 0; i--) {
				if (go == null || go.name != path[i]) {
					return false;
				}
				go = go.transform.parent == null ? null : go.transform.parent.gameObject;
			}
			// The scene's parts are made before its controller.
			return go != null && (go.GetComponents<Component>().Any(k => Named(k.GetType(), path[0]))
					|| making != null && go.name == "Scene" + making && Named(ControllerType(making), path[0]))
				&& (path.Length > 2 || Named(c.GetType(), path[0]));
		}

		// The table's entries that the engine stand-in reads while it fills the field (EngineLoop.Edited): a list's count,
		// the class of a component field, the class that a GameObject field's object carries.
		static bool Edited(FieldInfo field, object value)
		{
			return typeof(IList).IsAssignableFrom(field.FieldType) && (value is int || value is Type[]) || value is Type && (field.FieldType == typeof(GameObject)
				|| typeof(Component).IsAssignableFrom(field.FieldType) && field.FieldType.IsAssignableFrom((Type)value));
		}

		// A field of the table's class refers to the one on its holder's own object, else to the scene's controller or
		// the object under it of that class (SceneTable.Children), once all are made, instead of one that the engine
		// stand-in made for it; the holder's own object carries the engine's or NGUI's class when nothing does.
		static void Refer(GameObject scene, Type type)
		{
			IEnumerable<GameObject> parts = Children(type).Select(k => Child(scene.transform, k.Key.Split('.')[1]).gameObject);
			foreach (var entry in SceneTable.Values.Where(e => e.Value is Type)) {
				string[] path = entry.Key.Split('.');
				foreach (Component holder in scene.GetComponentsInChildren<Component>(true).Where(h => Holds(h, path))) {
					FieldInfo field = FindField(holder.GetType(), path[path.Length - 1]);
					Component target = new[] { holder.gameObject, scene }.Concat(parts).SelectMany(go => go.GetComponents((Type)entry.Value)).FirstOrDefault()
						?? (((Type)entry.Value).Assembly == typeof(GameObject).Assembly ? holder.gameObject.AddComponent((Type)entry.Value) : null);
					var made = field == null ? null : field.GetValue(holder) as Component;
					if (target != null && field != null && field.FieldType.IsInstanceOfType(target) && made != target) {
						if (made != null && made.transform.parent == holder.transform) {
							UnityEngine.Object.DestroyImmediate(made.gameObject);
						}
						field.SetValue(holder, target);
					}
				}
			}
		}

		static Type[] Parts(Type controller)
		{
			Type[] parts;
			return SceneTable.Parts.TryGetValue(controller, out parts) ? parts : new Type[0];
		}

		// The objects under the scene's controller that no field holds (SceneTable.Children).
		static IEnumerable<KeyValuePair<string, Type>> Children(Type controller)
		{
			return SceneTable.Children.Where(k => Named(controller, k.Key.Split('.')[0]));
		}

		// A part or child that the scene's objects hold directly, by its name.
		static Transform Child(Transform holder, string name)
		{
			return holder.Cast<Transform>().First(t => t.name == name);
		}

		static bool Named(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType) {
				if (t.Name == name) {
					return true;
				}
			}
			return false;
		}

		const BindingFlags AnyField = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType) {
				FieldInfo field = t.GetField(name, AnyField | BindingFlags.DeclaredOnly);
				if (field != null) {
					return field;
				}
			}
			return null;
		}

		// A GameObject field gets the component class, a prefab's controller or a row's view, and so does the object of
		// a component field; an empty field typed with a dialog's controller gets the prefab of that class, one of
		// another component class a child carrying the class; a list or an array gets that count of wired objects.
		static void SetValue(Component c, string name, object value)
		{
			FieldInfo field = FindField(c.GetType(), name);
			if (value is Type && (field.FieldType == typeof(GameObject) || field.GetValue(c) is Component)) {
				var go = field.GetValue(c) is Component ? ((Component)field.GetValue(c)).gameObject : field.GetValue(c) as GameObject;
				if (go != null && go.GetComponents((Type)value).Length == 0) {
					// A dialog's object is a prefab, inactive until the code instantiates it; the class given takes the
					// place of the one the engine stand-in guessed from the field's name.
					if (EngineLoop.IsPrefab((Type)value)) {
						go.SetActive(false);
					}
					foreach (Component guessed in go.GetComponents<MonoBehaviour>().Where(k => k.GetType().IsAssignableFrom((Type)value))) {
						UnityEngine.Object.Destroy(guessed);
					}
					go.AddComponent((Type)value);
				}
			} else if (value is Type && typeof(Component).IsAssignableFrom(field.FieldType)) {
				if (EngineLoop.IsPrefab((Type)value)) {
					field.SetValue(c, Resources.Load<GameObject>(((Type)value).Name).GetComponent((Type)value));
				} else {
					var go = new GameObject(name);
					go.transform.parent = c.transform;
					field.SetValue(c, go.AddComponent((Type)value));
				}
			} else if (value is Array && field.FieldType.IsGenericType) {
				// A list of plain values: an element for each that the table gives, holding its strings and numbers,
				// its objects wired under one named after it.
				var list = (IList)Activator.CreateInstance(field.FieldType);
				foreach (object given in (Array)value) {
					object e = Activator.CreateInstance(given.GetType(), true);
					foreach (FieldInfo f in given.GetType().GetFields().Where(f => f.FieldType == typeof(string) || f.FieldType.IsValueType)) {
						f.SetValue(e, f.GetValue(given));
					}
					var go = new GameObject(name + "[" + list.Count + "]");
					go.transform.parent = c.transform;
					EngineLoop.Fill(e, go);
					list.Add(e);
				}
				field.SetValue(c, list);
			} else if (value is int && typeof(IList).IsAssignableFrom(field.FieldType)) {
				Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
				IList list = field.FieldType.IsArray ? Array.CreateInstance(element, (int)value) : (IList)Activator.CreateInstance(field.FieldType);
				for (int i = 0; i < (int)value; i++) {
					var go = new GameObject(name + "[" + i + "]");
					go.transform.parent = c.transform;
					Component e = go.AddComponent(element);
					if (field.FieldType.IsArray) {
						list[i] = e;
					} else {
						list.Add(e);
					}
				}
				field.SetValue(c, list);
			} else {
				field.SetValue(c, value);
			}
		}

		// The last scene made, when it has no controller.
		static string emptyScene;

		static readonly string[] TitleScenes = { "App", "Top", "FirstOpening", "Transition", "Empty" };

		// The one the code shows, else <Scene>Controller, else the name without underscores.
		static Type ControllerType(string scene)
		{
			string shown;
			SceneTable.Controllers.TryGetValue(scene, out shown);
			foreach (string name in new[] { shown, scene + "Controller", scene.Replace("_", "") + "Controller" }) {
				var named = gameTypes.Where(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract);
				Type type = named.OrderBy(t => typeof(SceneController).IsAssignableFrom(t) ? 0 : 1).FirstOrDefault();
				if (type != null) {
					return type;
				}
			}
			return null;
		}

		// Opens the scene as the editor would.
		public string LoadScene(string name)
		{
			Application.LoadLevel(name);
			EngineLoop.RunUntilIdle(FramesPerCommand);
			return Screen();
		}

		const string Usage = "commands: tap <Method> [args], tap <path/to/object> [Message [arg]], tap <path/to/object>/<Method> [text], "
			+ "tap <button text> | \"<button text>\", set <field or path/to/widget> <value>, scene <Name> [key value ...], "
			+ "dialog <Type> [key value ...], close, flick right|left|up|down, frames <N>, quit";

		public string Command(string line)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string error = null;
			try {
				switch (words[0]) {
				case "tap":
					error = words.Length < 2 ? "usage: tap <Method> [args] | tap <path/to/object> [Message [arg]] | tap <path/to/object>/<Method> [text]" : Tap(words[1], words.Skip(2).ToArray());
					break;
				case "scene":
				case "dialog":
					ControllerRequest request = Request(words);
					if (words.Length < 2 || (words.Length > 2 && request == null)) {
						return "usage: " + words[0] + (words[0] == "scene" ? " <Name>" : " <Type>") + " [key value ...]";
					}
					if (words[0] == "dialog") {
						error = Dialog(words[1], request);
					} else {
						// What the menu's LoadSceneButton does.
						App.Global.SceneManager.LoadScene(words[1], request);
					}
					break;
				case "set":
					error = words.Length < 3 ? "usage: set <field or path/to/widget> <value>" : Set(words[1], string.Join(" ", words.Skip(2)));
					break;
				case "close":
					error = Close();
					break;
				case "flick":
					error = Flick(words.Length < 2 ? null : words[1]);
					break;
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
					return Usage;
				}
			} catch (Exception e) {
				UnityEngine.Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
			}
			if (error != null) {
				return error;
			}
			EngineLoop.RunUntilIdle(FramesPerCommand);
			return Screen();
		}

		// The key and value pairs after the name; a value that reads as a number is one, unless it stands in quotes.
		static ControllerRequest Request(string[] words)
		{
			if (words.Length <= 2) {
				return null;
			}
			return ControllerRequest.Create(words.Skip(2).Select((w, i) => {
				int n;
				return i % 2 == 1 && int.TryParse(w, out n) ? (object)n : w.Trim('"');
			}).ToArray());
		}

		// Stands in for the touch that the editor's button wiring, SendMessage or an NGUI event delegate would
		// deliver; those reach handlers of any access. On an object, the touch is its OnClick or the message named.
		string Tap(string target, string[] args)
		{
			// A quoted text is a button's only (TestRouletteController.cs:21 draws "Start", which is also a handler's name).
			bool quoted = target.StartsWith("\"");
			foreach (MonoBehaviour receiver in target.Contains("/") || quoted ? new MonoBehaviour[0] : Receivers()) {
				MethodInfo method = Handler(receiver.GetType(), target, args.Length);
				MethodInfo touched = method == null && args.Length % 2 == 0 ? Handler(receiver.GetType(), target, 1) : null;
				Type button = touched == null ? null : touched.GetParameters()[0].ParameterType;
				if (button != null && typeof(Component).IsAssignableFrom(button)) {
					method = touched;
				}
				if (method != null) {
					object[] values = method == touched ? new object[] { Button(receiver, button, args) }
						: method.GetParameters().Select((p, i) => Arg(args[i], p.ParameterType)).ToArray();
					object result = method.Invoke(receiver, values);
					if (result is IEnumerator) {
						receiver.StartCoroutine((IEnumerator)result);
					}
					return null;
				}
			}
			// tap <path>/<Method> [text]: what an NGUI event delegate, or a plug-in's message, delivers to that object.
			int slash = target.LastIndexOf('/');
			string message = target.Substring(slash + 1);
			GameObject holder = slash < 0 ? null : FindObject(target.Substring(0, slash));
			if (holder != null && holder.GetComponents<MonoBehaviour>().Any(m => Handler(m.GetType(), message, 0) != null || Handler(m.GetType(), message, 1) != null)) {
				holder.SendMessage(message, args.Length > 0 ? string.Join(" ", args) : null, SendMessageOptions.DontRequireReceiver);
				return null;
			}
			GameObject go = quoted ? null : FindObject(target);
			if (go == null) {
				// A button that a behaviour draws in OnGUI, touched by its text.
				GUI.Touched = string.Join(" ", new[] { target }.Concat(args)).Trim('"');
				EngineLoop.Step();
				bool pressed = GUI.Touched == null;
				GUI.Touched = null;
				return pressed ? null : "nothing to tap: " + string.Join(" ", new[] { target }.Concat(args));
			}
			// A disabled button takes no touch (its collider is off): the object's own, or the one its view holds.
			if (args.Length == 0 && go.GetComponents<MonoBehaviour>().SelectMany(m => m is UIButton ? new[] { (UIButton)m } : m.GetType()
					.GetFields(AnyField).Where(f => f.FieldType == typeof(UIButton)).Select(f => f.GetValue(m) as UIButton)).Any(b => b != null && !b.isEnabled)) {
				return "nothing to tap: " + target + " is disabled";
			}
			// A message other than the click is what the object's own button sends it (a stove's DelayEventButton:
			// OnClickEvent on a tap, OnDelayEvent on a long press; a switch's press), with its one argument.
			bool flag;
			object arg = args.Length < 2 ? null : bool.TryParse(args[1], out flag) ? (object)flag : args[1];
			go.SendMessage(args.Length > 0 ? args[0] : "OnClick", arg, SendMessageOptions.DontRequireReceiver);
			if (args.Length == 0 && !go.GetComponents<MonoBehaviour>().Any(m => Handler(m.GetType(), "OnClick", 0) != null)) {
				// An object with no click handler is one the code finds under the finger (MyOtherController.cs:445):
				// the finger is on it for a frame.
				Input.Touched = go;
				EngineLoop.Step();
				Input.Touched = null;
			}
			return null;
		}

		// The top dialog that takes touches, then the scene's controller (a dialog's button may call the scene's
		// handler: the NPC room list's load, MioDecoRoomEditController.cs:187), each with what a button's SendMessage
		// reaches beside it (the coin shop's age check) and its parts (SceneTable.Parts), and the objects under the scene
		// that no field holds (SceneTable.Children).
		static IEnumerable<MonoBehaviour> Receivers()
		{
			MonoBehaviour scene = SceneController();
			IEnumerable<MonoBehaviour> receivers = new[] { Touched(), scene }.Where(r => r != null).SelectMany(r => new[] { r }
				.Concat(r.GetComponents<MonoBehaviour>())
				.Concat(Parts(r.GetType()).Select(p => Child(r.transform, p.Name).GetComponents(p)[0] as MonoBehaviour)));
			return scene == null ? receivers : receivers.Concat(Children(scene.GetType())
				.SelectMany(k => Child(scene.transform, k.Key.Split('.')[1]).GetComponents<MonoBehaviour>()));
		}

		// The button that a handler taking it was touched through (a tab that sends itself), carrying the values that
		// the editor set on it: tap OnTabClick type 0.
		static Component Button(MonoBehaviour receiver, Type type, string[] pairs)
		{
			var go = new GameObject(type.Name);
			go.transform.parent = receiver.transform;
			Component button = go.AddComponent(type);
			for (int i = 0; i < pairs.Length; i += 2) {
				FieldInfo field = FindField(type, pairs[i]);
				field.SetValue(button, Convert.ChangeType(pairs[i + 1], field.FieldType));
			}
			return button;
		}

		// What a button hands its handler: the input field the user typed the word into, the object at the path (a row
		// view), or the word as a value.
		static object Arg(string word, Type type)
		{
			if (type == typeof(UnityEngine.UI.InputField)) {
				var input = new GameObject("InputField").AddComponent<UnityEngine.UI.InputField>();
				input.text = word;
				return input;
			}
			if (type == typeof(GameObject)) {
				return Sender(word);
			}
			if (typeof(Component).IsAssignableFrom(type)) {
				GameObject go = FindObject(word);
				// A dialog class names the prefab that the button hands on (a select dialog), as the dialog command loads it.
				if (go == null && typeof(DialogController).IsAssignableFrom(type)) {
					go = Resources.Load<GameObject>(word);
				}
				return go == null ? null : go.GetComponents(type).FirstOrDefault();
			}
			return Convert.ChangeType(word, type);
		}

		// Stands in for the finger that flicks across the screen: it presses, crosses half the screen in a sixth of a second
		// and lifts, which a flick needs (KitchenFloorFlickInput.cs:13,18: under 0.5 s, over 40 % of the screen).
		static string Flick(string direction)
		{
			int way = Array.IndexOf(new[] { "right", "left", "up", "down" }, direction);
			if (way < 0) {
				return "usage: flick right|left|up|down";
			}
			Vector3 across = new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down }[way];
			across = new Vector3(across.x * UnityEngine.Screen.width, across.y * UnityEngine.Screen.height, 0f) * 0.5f;
			Vector3 start = new Vector3(UnityEngine.Screen.width, UnityEngine.Screen.height, 0f) * 0.5f - across * 0.5f;
			for (int i = 0; i <= 5; i++) {
				Input.Finger(true, start + across * (i / 5f));
				EngineLoop.Step();
			}
			Input.Finger(false, start + across);
			return null;
		}

		// Stands in for the keyboard or the finger on a widget: at a path, or in a field of the top dialog, else of the
		// scene's controller or its part: an input's text (NGUI's or uGUI's), a slider's value, a label's text.
		static string Set(string name, string value)
		{
			GameObject go;
			if (name.Contains("/")) {
				go = FindObject(name);
			} else {
				MonoBehaviour receiver = Receivers().FirstOrDefault(r => FindField(r.GetType(), name) != null);
				FieldInfo field = receiver == null ? null : FindField(receiver.GetType(), name);
				go = field == null ? null : (field.GetValue(receiver) as Component)?.gameObject ?? field.GetValue(receiver) as GameObject;
			}
			if (go == null) {
				return "nothing to set: " + name;
			}
			if (go.GetComponents<UIInput>().Length > 0) {
				go.GetComponents<UIInput>()[0].value = value;
			} else if (go.GetComponents<UnityEngine.UI.InputField>().Length > 0) {
				go.GetComponents<UnityEngine.UI.InputField>()[0].text = value;
			} else if (go.GetComponents<UISlider>().Length > 0) {
				go.GetComponents<UISlider>()[0].value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
			} else if (go.GetComponents<UILabel>().Length > 0) {
				go.GetComponents<UILabel>()[0].text = value;
			} else if (go.GetComponent<UIInput>() != null) {
				// An object with no widget known is the input the user types into, as the editor would have made it.
				go.GetComponent<UIInput>().value = value;
			} else {
				return "nothing to set on " + name;
			}
			return null;
		}

		static MethodInfo Handler(Type type, string name, int argCount)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
				if (method != null) {
					return method;
				}
			}
			return null;
		}

		// What the scene's InstantiateDialogButton does with a prefab of that dialog class.
		static string Dialog(string name, ControllerRequest request)
		{
			Type type = gameTypes.FirstOrDefault(t => t.Name == name && typeof(DialogController).IsAssignableFrom(t) && !t.IsAbstract);
			if (type == null) {
				return "no dialog class " + name;
			}
			App.Global.SceneManager.InstantiateDialog(Resources.Load<GameObject>(type.Name), request);
			return null;
		}

		// What the top dialog's close button does: a CloseDialogButton on the dialog (not its background one), pressed.
		static string Close()
		{
			DialogController dialog = TopDialog();
			if (dialog == null) {
				return "no dialog to close";
			}
			// Looked up without the engine stand-in's wiring, which would make the button on a wired dialog.
			Transform placed = Match(dialog.transform, new[] { "CloseButton" }, 0);
			var button = placed == null ? null : placed.GetComponents<CloseDialogButton>().FirstOrDefault();
			if (button == null) {
				var go = new GameObject("CloseButton");
				go.transform.parent = dialog.transform;
				button = go.AddComponent<CloseDialogButton>();
			}
			// The button closes the dialog it stands on, and takes presses from its Start on (ButtonBase.cs:13): the one
			// made where the editor put it (Find and GetComponent on a wired dialog) starts in the next frame.
			button.dialog = dialog;
			EngineLoop.Step();
			button.SendMessage("OnPress", true);
			return null;
		}

		// The path starts at a root, else at any active object; "Name#2" is the second child of that name (the rows
		// that a list view makes share one).
		static GameObject FindObject(string path)
		{
			foreach (GameObject root in Roots()) {
				if (path == root.name) {
					return root;
				}
				if (path.StartsWith(root.name + "/")) {
					Transform found = Match(root.transform, path.Substring(root.name.Length + 1).Split('/'), 0);
					if (found != null) {
						return found.gameObject;
					}
				}
			}
			string[] names = path.Split('/');
			GameObject first = GameObject.Find(names[0]);
			Transform below = first == null ? null : Match(first.transform, names, 1);
			return below != null ? below.gameObject : GameObject.Find(path);
		}

		// The button that sends itself: on a wired object, the one the editor placed there under that name.
		static GameObject Sender(string path)
		{
			int slash = path.LastIndexOf('/');
			GameObject holder = slash < 0 ? null : FindObject(path.Substring(0, slash));
			Transform placed = holder == null ? null : holder.transform.Find(path.Substring(slash + 1));
			return FindObject(path) ?? (placed == null ? null : placed.gameObject);
		}

		// The first object down the path, where rows made from one prefab share a name.
		static Transform Match(Transform parent, string[] names, int i)
		{
			if (i == names.Length) {
				return parent;
			}
			string name = names[i];
			int n;
			int hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) {
				name = name.Substring(0, hash);
			} else {
				n = 1;
			}
			foreach (Transform child in parent) {
				Transform found = child.name == name && --n <= 0 ? Match(child, names, i + 1) : null;
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		static IEnumerable<GameObject> Roots()
		{
			return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject);
		}

		// The game's scene manager's current scene; a scene opened from the editor registers itself there.
		public static SceneController SceneController()
		{
			return App.Global.SceneManager.currentScene;
		}

		public static DialogController[] OpenDialogs()
		{
			return Roots().SelectMany(r => r.GetComponentsInChildren<DialogController>()).ToArray();
		}

		// The top dialog that takes touches: one whose own camera the code switched off (the recipe level-up guide's
		// dialogs, RecipeLevelupDirectiveTutorialController.cs:140,156) leaves them to the last open one that does.
		static DialogController Touched()
		{
			Func<DialogController, bool> touched = d => d.GetComponents<UICamera>().All(k => k.enabled);
			DialogController top = TopDialog();
			return top == null || touched(top) ? top : OpenDialogs().LastOrDefault(touched);
		}

		// The dialog opened last, as the game's dialog history holds it.
		public static DialogController TopDialog()
		{
			DialogController top = App.Global.History.PeekDialog();
			return top != null && top.gameObject.activeInHierarchy ? top : OpenDialogs().LastOrDefault();
		}

		public string Screen()
		{
			var text = new StringBuilder();
			SceneController scene = SceneController();
			// The scene being loaded, while the scene manager loads one (a maintenance load names none).
			bool busy = (bool)FindField(typeof(App.Util.SceneManager), "loading").GetValue(App.Global.SceneManager);
			string loading = busy ? App.Global.SceneManager.nowSceneName : null;
			string name = scene != null ? scene.transform.root.name : Application.loadedLevelName;
			name = name.StartsWith("Scene") ? name.Substring("Scene".Length) : name;
			if (emptyScene != null && (loading == null || loading == emptyScene)) {
				text.AppendLine("== scene: " + emptyScene + " (empty)");
			} else if (loading != null && loading != name) {
				text.AppendLine("== scene: " + loading + " (loading)");
			} else {
				text.AppendLine("== scene: " + name);
				if (scene != null) {
					Values(scene.Dispatcher, text);
				}
			}
			foreach (DialogController dialog in OpenDialogs()) {
				text.AppendLine("== dialog: " + dialog.name);
				Values(dialog.Dispatcher, text);
				// A controller inside the dialog, such as its loading bar, with its own values.
				foreach (ControllerBase inner in dialog.GetComponentsInChildren<ControllerBase>()) {
					if (!(inner is DialogController)) {
						Values(inner.Dispatcher, text);
					}
				}
			}
			foreach (UILabel label in Roots().SelectMany(r => r.GetComponentsInChildren<UILabel>())) {
				if (label.enabled && !string.IsNullOrEmpty(label.text)) {
					text.AppendLine(label.name + ": " + label.text);
				}
			}
			// A popup list's choices (APIChangeController.cs:34).
			foreach (UIPopupList popup in Roots().SelectMany(r => r.GetComponentsInChildren<UIPopupList>()).Where(p => p.items.Count > 0)) {
				text.AppendLine(popup.name + ": " + string.Join(", ", popup.items));
			}
			// The debug screens' uGUI texts (DebugTableView.cs:21, DebugAspectController.cs:17).
			foreach (UnityEngine.UI.Text label in Roots().SelectMany(r => r.GetComponentsInChildren<UnityEngine.UI.Text>())) {
				if (label.enabled && !string.IsNullOrEmpty(label.text)) {
					text.AppendLine(label.name + ": " + label.text);
				}
			}
			return text.ToString();
		}

		// The values a controller hands its views: texts, numbers and flags as they are, a list or a paginator as its count.
		static void Values(App.Dispatcher dispatcher, StringBuilder text)
		{
			foreach (string key in dispatcher.Keys) {
				object value = dispatcher.Get(key);
				if (value is App.Util.IPaginator) {
					value = ((App.Util.IPaginator)value).GetList();
				}
				FieldInfo id = value == null ? null : value.GetType().GetField("uid") ?? value.GetType().GetField("id");
				if (value is string && ((string)value).Length > 0 || value is ValueType) {
					text.AppendLine("  " + key + ": " + value);
				} else if (value is App.Model.ModelBase && id != null) {
					// A model by its id.
					text.AppendLine("  " + key + ": " + id.Name + " " + id.GetValue(value));
				} else if (value is ICollection) {
					text.AppendLine("  " + key + ": " + ((ICollection)value).Count + " items");
				} else if (value != null && value.GetType().Assembly == typeof(ControllerBase).Assembly && !(value is App.Model.ModelBase)
						&& !(value is UnityEngine.Object) && !(value is Delegate)) {
					// Another of the game's values by its fields (a gacha's shortage).
					text.AppendLine("  " + key + ": " + string.Join(", ", value.GetType().GetFields()
						.Where(f => !f.IsStatic && (f.FieldType == typeof(string) || f.FieldType.IsValueType)).Select(f => f.Name + " " + f.GetValue(value))));
				}
			}
		}

		public void Dispose()
		{
			EngineLoop.Reset();
			emptyScene = null;
			Server.Stop();
		}
	}
}
