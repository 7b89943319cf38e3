// Stand-in for Unity's GameObject: active state, components, messages by reflection, Find by name or tag.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfRaw = true;
		internal bool keepOnLoad;
		// A prefab stand-in (a wired prefab field or a loaded prefab): its copies start active.
		internal bool isPrefab;
		// A loaded prefab: no part of any scene.
		internal bool isAsset;
		// Made by the editor stand-in (a wired field, a never-written prefab) or copied from one: the editor would
		// have put there the components that the code asks it for (see FieldFiller.Wire).
		internal bool wired;
		// A wired GameObject field with no component known by its name.
		internal bool bare;
		internal bool registered;
		Transform tr;
		string tagValue = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			tr = new Transform();
			tr.AttachTo(this);
			this.components.Add(tr);
			if (register)
				EngineLoop.Register(this, false);
		}

		public Transform transform
		{
			get { return tr; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return tagValue; }
			// Any string is taken as a tag in this stub, and null becomes Untagged; Unity gives an
			// error for a tag not defined in the project.
			set { tagValue = value ?? "Untagged"; }
		}

		/// <summary>
		/// Any int is kept as the layer here; Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool isStatic { get; set; }

		public bool activeSelf
		{
			get { return activeSelfRaw; }
		}

		public bool activeInHierarchy
		{
			get {
				for (Transform t = tr; t != null; t = t.parent) {
					if (!t.gameObject.activeSelfRaw)
						return false;
				}
				return !destroyed;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (destroyed || activeSelfRaw == value)
				return;
			bool was = activeInHierarchy;
			activeSelfRaw = value;
			if (value)
				isPrefab = false;
			bool now = activeInHierarchy;
			if (!was && now)
				EngineLoop.Activate(this);
			else if (was && !now)
				EngineLoop.Deactivate(this);
		}

		// The game's wired components, as GetComponent gives them.
		public Collider collider { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (Collider)Get(typeof(Collider), System.Reflection.Assembly.GetCallingAssembly(), bare); } }
		public Renderer renderer { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (Renderer)Get(typeof(Renderer), System.Reflection.Assembly.GetCallingAssembly(), bare); } }
		public Camera camera { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (Camera)Get(typeof(Camera), System.Reflection.Assembly.GetCallingAssembly(), bare); } }
		public Animation animation { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (Animation)Get(typeof(Animation), System.Reflection.Assembly.GetCallingAssembly(), bare); } }
		public AudioSource audio { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (AudioSource)Get(typeof(AudioSource), System.Reflection.Assembly.GetCallingAssembly(), bare); } }
		public ParticleSystem particleSystem { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (ParticleSystem)Get(typeof(ParticleSystem), System.Reflection.Assembly.GetCallingAssembly(), bare); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return tr;
			// As in the editor, the components that the class requires come with it, ahead of it.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type t in r.Types) {
					if (Find(t) == null)
						AddComponent(t);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.AttachTo(this);
			components.Add(c);
			FieldFiller.Fill(c);
			EngineLoop.ComponentAdded(c);
			return c;
		}

		public Component AddComponent(string className)
		{
			Type t = FieldFiller.FindType(className, typeof(Component));
			return t == null ? null : AddComponent(t);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public T GetComponent<T>()
		{
			return (T)(object)Get(typeof(T), System.Reflection.Assembly.GetCallingAssembly(), wired);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Component GetComponent(Type type)
		{
			return Get(type, System.Reflection.Assembly.GetCallingAssembly(), wired);
		}

		// The component of that type, or, where the editor would have put one there (wire), the one added for it.
		internal Component Get(Type type, System.Reflection.Assembly caller, bool wire)
		{
			return Find(type) ?? (wire ? FieldFiller.Wire(this, type, caller) : null);
		}

		internal Component Find(Type type)
		{
			foreach (Component c in components) {
				if (c.IsAlive && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) {
				if (c.IsAlive && c.GetType().Name == type)
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(typeof(T), list, false, false);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			Collect(type, list, false, false);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			Collect(typeof(T), results, false, false);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public T GetComponentInChildren<T>()
		{
			return (T)(object)InChildren(typeof(T), System.Reflection.Assembly.GetCallingAssembly());
		}

		// A stand-in widget (a balloon's label) that the game's code asks a wired object for: the editor put one in it.
		internal Component InChildren(Type type, System.Reflection.Assembly caller)
		{
			Component c = GetComponentInChildren(type, false);
			return c == null && wired && activeInHierarchy && type.Assembly == typeof(GameObject).Assembly ? FieldFiller.Wire(this, type, caller) : c;
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			if (c != null)
				return c;
			foreach (Transform child in tr.children) {
				if (!includeInactive && !child.gameObject.activeSelfRaw)
					continue;
				c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(typeof(T), list, true, includeInactive);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			Collect(typeof(T), results, true, includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(type, list, true, includeInactive);
			return list.ToArray();
		}

		internal void Collect(Type type, IList list, bool children, bool includeInactive)
		{
			if (children && !includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components) {
				if (c.IsAlive && type.IsInstanceOfType(c))
					list.Add(c);
			}
			if (!children)
				return;
			foreach (Transform child in tr.children) {
				if (includeInactive || child.gameObject.activeSelfRaw)
					child.gameObject.Collect(type, list, true, includeInactive);
			}
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = tr; t != null; t = t.parent) {
				if (!t.gameObject.activeInHierarchy)
					continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (Transform t = tr; t != null; t = t.parent) {
				if (includeInactive || t.gameObject.activeInHierarchy)
					t.gameObject.Collect(typeof(T), list, false, true);
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = tr; t != null; t = t.parent)
				received |= Messages.Send(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + methodName + " has no receiver! (" + name + ")");
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = Broadcast(methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		bool Broadcast(string methodName, object parameter)
		{
			if (!activeInHierarchy)
				return false;
			bool received = Messages.Send(this, methodName, parameter);
			foreach (Transform child in tr.children.ToArray())
				received |= child.gameObject.Broadcast(methodName, parameter);
			return received;
		}

		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			string[] parts = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			int first = fromRoot ? 1 : 0;
			if (parts.Length <= first)
				return null;
			string rest = string.Join("/", parts, first + 1, parts.Length - first - 1);
			foreach (GameObject go in EngineLoop.Objects()) {
				if (go.name != parts[first] || !go.activeInHierarchy)
					continue;
				if (fromRoot && go.tr.parent != null)
					continue;
				if (rest.Length == 0)
					return go;
				Transform t = go.tr.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined just finds nothing in this stub, unlike Unity, which throws
		/// for it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.Objects()) {
				if (go.tagValue == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// As in FindGameObjectWithTag, a tag that is not defined gives an empty array here, where
		/// Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.Objects()) {
				if (go.tagValue == tag && go.activeInHierarchy)
					list.Add(go);
			}
			return list.ToArray();
		}
	}
}
