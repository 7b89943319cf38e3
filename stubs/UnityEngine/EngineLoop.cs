// Stand-in for Unity's player loop: the registry of live objects, the life-cycle calls (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy), destruction at the end of the frame and scene loads. The host drives
// it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 30f;

		// Makes the named scene's objects; installed by the host.
		public static Action<string> SceneMaker;

		// Whether a component type stands for a prefab (its wired objects start inactive); set by the host.
		public static Func<Type, bool> IsPrefab;

		// Whether a component type stands for a prefab asset outside the hierarchy, as a ...Prefab field's; set by the host.
		public static Func<Type, bool> IsAsset;

		// What the editor set in a component's field where no rule reads it (a list's count, the class of a field typed
		// with an abstract class, the controller of a GameObject field's prefab), or null; set by the host.
		public static Func<Component, FieldInfo, object> Edited;

		// Called when a game component's serialized fields have been filled; the host sets what the editor's scenes
		// hold beyond the rules.
		public static Action<Component> Filled;

		// An object of the editor's that no field holds, under its holder, wired as a field's would be; for the host.
		public static GameObject MakeChild(GameObject holder, string name, Type component)
		{
			return FieldFiller.MakeChild(holder, name, component);
		}

		// An object that the editor put in a scene or a prefab: the game's code finds on it the components it asks for.
		public static GameObject Placed(string name)
		{
			return new GameObject(name) { wired = true, bare = true };
		}

		// The function that a clip's event calls on the animated object, "<Class>.<Method>", by the clip's name, or
		// null; set by the host (the clips are missing art).
		public static Func<string, string> ClipEvent;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> fixedUpdaters = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> delayedDestroy = new List<KeyValuePair<Object, double>>();
		static string pendingScene;
		static bool pendingAdditive;
		static AsyncOperation pendingOperation;
		static bool inFrame;

		internal static bool InFrame
		{
			get { return inFrame; }
		}

		// Fills a value of a [Serializable] class of the game's as the editor would have, its objects under the holder; the
		// host calls it for the elements of a list that its table gives.
		public static void Fill(object value, GameObject holder)
		{
			FieldFiller.FillPlain(value, holder);
		}

		public static void Step()
		{
			inFrame = true;
			try {
				Time.Advance();
				Coroutines.Resume(Coroutines.Phase.Fixed);
				Run(fixedUpdaters, m => m.fixedUpdateCall);
				RunStarts();
				Run(updaters, m => m.updateCall);
				Invokes.Run();
				Coroutines.Resume(Coroutines.Phase.Normal);
				Run(lateUpdaters, m => m.lateUpdateCall);
				if (GUI.Touched != null)
					RunGUI();
				Coroutines.Resume(Coroutines.Phase.EndOfFrame);
				EndOfFrame();
			} finally {
				inFrame = false;
			}
		}

		public static int RunUntilIdle(int maxFrames)
		{
			int frames = 0;
			while (frames < maxFrames && !Idle()) {
				Step();
				frames++;
			}
			return frames;
		}

		static bool Idle()
		{
			if (Coroutines.Any() || Invokes.Any() || pendingDestroy.Count > 0 || delayedDestroy.Count > 0 || pendingScene != null)
				return false;
			foreach (MonoBehaviour m in pendingStart) {
				if (m.isActiveAndEnabled)
					return false;
			}
			return true;
		}

		public static void Reset()
		{
			pendingScene = null;
			pendingOperation = null;
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null)
					DestroyNow(go);
			}
			objects.Clear();
			updaters.Clear();
			lateUpdaters.Clear();
			fixedUpdaters.Clear();
			pendingStart.Clear();
			pendingDestroy.Clear();
			delayedDestroy.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			Resources.Clear();
			PlayerPrefs.Clear();
			Application.ForgetPaths();
			Time.Reset();
			Application.loadedLevelName = "";
		}

		internal static void Register(GameObject go, bool recursive)
		{
			if (!go.registered) {
				go.registered = true;
				objects.Add(go);
			}
			if (recursive) {
				foreach (Transform child in go.transform.children)
					Register(child.gameObject, true);
				foreach (Component c in go.components) {
					if (c is MonoBehaviour)
						Track((MonoBehaviour)c);
				}
			}
		}

		internal static IEnumerable<GameObject> Objects()
		{
			return objects.ToArray();
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || go.isAsset || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go)) {
					yield return go;
					continue;
				}
				foreach (Component c in go.components.ToArray()) {
					if (c.IsAlive && type.IsInstanceOfType(c))
						yield return c;
				}
			}
		}

		// The magic methods of a component class, looked up once: any access level, in the class or its bases.
		internal sealed class Magic
		{
			public MethodInfo Awake, Start, Update, LateUpdate, FixedUpdate, OnEnable, OnDisable, OnDestroy, OnGUI;
		}

		static readonly Dictionary<Type, Magic> magicByType = new Dictionary<Type, Magic>();

		static Magic MagicOf(Type t)
		{
			Magic m;
			if (!magicByType.TryGetValue(t, out m)) {
				m = new Magic {
					Awake = Messages.FindNoArgs(t, "Awake"),
					Start = Messages.FindNoArgs(t, "Start"),
					Update = Messages.FindNoArgs(t, "Update"),
					LateUpdate = Messages.FindNoArgs(t, "LateUpdate"),
					FixedUpdate = Messages.FindNoArgs(t, "FixedUpdate"),
					OnEnable = Messages.FindNoArgs(t, "OnEnable"),
					OnDisable = Messages.FindNoArgs(t, "OnDisable"),
					OnDestroy = Messages.FindNoArgs(t, "OnDestroy"),
					OnGUI = Messages.FindNoArgs(t, "OnGUI"),
				};
				magicByType[t] = m;
			}
			return m;
		}

		static Action Bind(MonoBehaviour m, MethodInfo mi)
		{
			if (mi == null)
				return null;
			if (mi.ReturnType == typeof(void))
				return (Action)Delegate.CreateDelegate(typeof(Action), m, mi);
			return () => Call(m, mi);
		}

		static void Track(MonoBehaviour m)
		{
			if (m.magic != null)
				return;
			m.magic = MagicOf(m.GetType());
			m.updateCall = Bind(m, m.magic.Update);
			m.lateUpdateCall = Bind(m, m.magic.LateUpdate);
			m.fixedUpdateCall = Bind(m, m.magic.FixedUpdate);
			if (m.updateCall != null)
				updaters.Add(m);
			if (m.lateUpdateCall != null)
				lateUpdaters.Add(m);
			if (m.fixedUpdateCall != null)
				fixedUpdaters.Add(m);
		}

		static object Call(MonoBehaviour m, MethodInfo mi)
		{
			if (mi == null)
				return null;
			try {
				return mi.Invoke(m, null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			}
			return null;
		}

		static void Run(List<MonoBehaviour> list, Func<MonoBehaviour, Action> pick)
		{
			MonoBehaviour[] snapshot = list.ToArray();
			bool dead = false;
			foreach (MonoBehaviour m in snapshot) {
				if (!m.IsAlive) {
					dead = true;
					continue;
				}
				if (!m.started || !m.enabledRaw || !m.gameObject.activeInHierarchy)
					continue;
				try {
					pick(m)();
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
			if (dead)
				list.RemoveAll(m => !m.IsAlive);
		}

		// Nothing is drawn, so OnGUI runs only for an input event: the host's touch on an immediate-mode button.
		static void RunGUI()
		{
			foreach (Object o in FindObjects(typeof(MonoBehaviour))) {
				MonoBehaviour m = (MonoBehaviour)o;
				if (m.started && m.enabledRaw && m.magic != null && m.magic.OnGUI != null)
					Call(m, m.magic.OnGUI);
			}
		}

		static void RunStarts()
		{
			MonoBehaviour[] snapshot = pendingStart.ToArray();
			foreach (MonoBehaviour m in snapshot) {
				if (!m.IsAlive) {
					pendingStart.Remove(m);
					continue;
				}
				if (m.started || !m.isActiveAndEnabled)
					continue;
				pendingStart.Remove(m);
				m.started = true;
				object r = Call(m, m.magic.Start);
				if (r is IEnumerator)
					m.StartCoroutine((IEnumerator)r);
			}
		}

		// A component has been added to a live GameObject.
		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || !c.gameObject.registered)
				return;
			Track(m);
			if (c.gameObject.activeInHierarchy)
				Wake(m);
		}

		static void Wake(MonoBehaviour m)
		{
			if (!m.awoken) {
				m.awoken = true;
				Call(m, m.magic.Awake);
			}
			if (m.IsAlive && m.enabledRaw && !m.enableCalled && m.gameObject.activeInHierarchy)
				Enable(m);
		}

		static void Enable(MonoBehaviour m)
		{
			m.enableCalled = true;
			if (!m.started && !pendingStart.Contains(m))
				pendingStart.Add(m);
			Call(m, m.magic.OnEnable);
		}

		static void Disable(MonoBehaviour m)
		{
			m.enableCalled = false;
			Call(m, m.magic.OnDisable);
		}

		// The GameObject has become active in the hierarchy.
		internal static void Activate(GameObject go)
		{
			if (!go.registered)
				return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || !m.IsAlive)
					continue;
				Track(m);
				if (!go.activeInHierarchy)
					return;
				Wake(m);
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelfRaw && go.activeInHierarchy)
					Activate(child.gameObject);
			}
		}

		// The GameObject has stopped being active in the hierarchy.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || !m.IsAlive)
					continue;
				Coroutines.Stop(m, r => true);
				if (m.enableCalled)
					Disable(m);
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelfRaw)
					Deactivate(child.gameObject);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || !m.IsAlive || !m.gameObject.registered || !m.gameObject.activeInHierarchy)
				return;
			Track(m);
			if (m.enabledRaw)
				Wake(m);
			else if (m.enableCalled)
				Disable(m);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f)
				delayedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
			else if (!pendingDestroy.Contains(obj))
				pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.activeInHierarchy)
					Deactivate(go);
				DestroyTree(go);
				go.transform.SetParentRaw(null);
				return;
			}
			Component c = obj as Component;
			if (c is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (c != null) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null) {
					Coroutines.Stop(m, r => true);
					Invokes.Cancel(m, null);
					if (m.enableCalled)
						Disable(m);
					if (m.awoken)
						Call(m, m.magic.OnDestroy);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				c.OnDestroyed();
				return;
			}
			obj.destroyed = true;
			obj.OnDestroyed();
		}

		static void DestroyTree(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && !m.destroyed) {
					Coroutines.Stop(m, r => true);
					Invokes.Cancel(m, null);
					if (m.awoken)
						Call(m, m.magic.OnDestroy);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components) {
				c.destroyed = true;
				c.OnDestroyed();
			}
			go.OnDestroyed();
			if (go.registered) {
				go.registered = false;
				objects.Remove(go);
			}
		}

		static void EndOfFrame()
		{
			for (int i = 0; i < delayedDestroy.Count; i++) {
				if (delayedDestroy[i].Value <= Time.timeD + 1e-6) {
					if (!pendingDestroy.Contains(delayedDestroy[i].Key))
						pendingDestroy.Add(delayedDestroy[i].Key);
					delayedDestroy.RemoveAt(i--);
				}
			}
			while (pendingDestroy.Count > 0) {
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			if (pendingScene != null && (pendingOperation == null || pendingOperation.allowSceneActivation))
				LoadPendingScene();
		}

		internal static void RequestScene(string name, bool additive, AsyncOperation op)
		{
			pendingScene = name;
			pendingAdditive = additive;
			pendingOperation = op;
		}

		static void LoadPendingScene()
		{
			string name = pendingScene;
			bool additive = pendingAdditive;
			AsyncOperation op = pendingOperation;
			pendingScene = null;
			pendingOperation = null;
			if (!additive) {
				foreach (GameObject go in objects.ToArray()) {
					if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
						DestroyNow(go);
				}
				Application.loadedLevelName = name;
			}
			if (SceneMaker != null)
				SceneMaker(name);
			else
				Debug.LogWarning("No scene maker installed: scene " + name + " is empty");
			if (op != null)
				op.Finish();
		}
	}
}
