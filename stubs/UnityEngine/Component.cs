// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the owner's shortcuts, enabled, coroutines and
// Invoke on the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject go;

		internal void AttachTo(GameObject owner)
		{
			go = owner;
		}

		// A copy made by Instantiate: a fresh component of the new owner.
		internal virtual void ResetEngineState(GameObject owner)
		{
			go = owner;
		}

		internal override bool IsAlive
		{
			get { return !destroyed && go != null && !go.destroyed; }
		}

		internal override string GetName()
		{
			return (object)go == null ? base.GetName() : go.name;
		}

		internal override void SetName(string value)
		{
			if ((object)go == null)
				base.SetName(value);
			else
				go.name = value;
		}

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public Collider collider { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (Collider)Sibling(CodeReader.CallerCast(typeof(Component), "get_collider") ?? typeof(Collider), System.Reflection.Assembly.GetCallingAssembly()); } }
		public Renderer renderer { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (Renderer)Sibling(typeof(Renderer), System.Reflection.Assembly.GetCallingAssembly()); } }
		public Camera camera { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (Camera)Sibling(typeof(Camera), System.Reflection.Assembly.GetCallingAssembly()); } }
		public Animation animation { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (Animation)Sibling(typeof(Animation), System.Reflection.Assembly.GetCallingAssembly()); } }
		public AudioSource audio { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (AudioSource)Sibling(typeof(AudioSource), System.Reflection.Assembly.GetCallingAssembly()); } }
		public ParticleSystem particleSystem { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return (ParticleSystem)Sibling(typeof(ParticleSystem), System.Reflection.Assembly.GetCallingAssembly()); } }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public T GetComponent<T>()
		{
			return (T)(object)Sibling(typeof(T), System.Reflection.Assembly.GetCallingAssembly());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Component GetComponent(Type type)
		{
			return Sibling(type, System.Reflection.Assembly.GetCallingAssembly());
		}

		// A game component asking for a sibling: on a wired object the editor would have put it there.
		Component Sibling(Type type, System.Reflection.Assembly caller)
		{
			return go.Get(type, caller, go.wired);
		}

		public Component GetComponent(string type)
		{
			return go.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}

		public Component[] GetComponents(Type type)
		{
			return go.GetComponents(type);
		}

		public void GetComponents<T>(List<T> results)
		{
			go.GetComponents(results);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public T GetComponentInChildren<T>()
		{
			return (T)(object)go.InChildren(typeof(T), System.Reflection.Assembly.GetCallingAssembly());
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return go.GetComponentInChildren<T>(includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return go.GetComponentInChildren(type);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return go.GetComponentInChildren(type, includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return go.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			go.GetComponentsInChildren(includeInactive, results);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return go.GetComponentsInChildren(type);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return go.GetComponentsInChildren(type, includeInactive);
		}

		/// <summary>
		/// When no object above carries one and the owner is wired, this gives what
		/// FieldFiller.Wire supplies, where Unity gives null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public T GetComponentInParent<T>()
		{
			return (T)(object)InParent(typeof(T), System.Reflection.Assembly.GetCallingAssembly());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Component GetComponentInParent(Type type)
		{
			return InParent(type, System.Reflection.Assembly.GetCallingAssembly());
		}

		// A game component asking for one above it that none carries: on a wired object the editor would have put it there.
		Component InParent(Type type, System.Reflection.Assembly caller)
		{
			return go.GetComponentInParent(type) ?? (go.wired ? FieldFiller.Wire(go, type, caller) : null);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return go.GetComponentsInParent<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			go.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			go.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			go.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			go.SendMessage(methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessageUpwards(methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			go.SendMessageUpwards(methodName, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.BroadcastMessage(methodName, parameter, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			go.BroadcastMessage(methodName, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledRaw = true;

		public bool enabled
		{
			get { return enabledRaw; }
			set {
				if (enabledRaw == value)
					return;
				enabledRaw = value;
				EngineLoop.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledRaw && IsAlive && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool enableCalled;
		internal bool started;
		internal EngineLoop.Magic magic;
		internal Action updateCall;
		internal Action lateUpdateCall;
		internal Action fixedUpdateCall;

		internal override void ResetEngineState(GameObject owner)
		{
			base.ResetEngineState(owner);
			awoken = false;
			enableCalled = false;
			started = false;
			magic = null;
			updateCall = null;
			lateUpdateCall = null;
			fixedUpdateCall = null;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Messages.Call(this, methodName, value, true);
			IEnumerator routine = result as IEnumerator;
			if (routine == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started! (" + GetType().Name + ")");
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutines.Stop(this, c => c.root == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Coroutines.Stop(this, c => c == routine);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(this, c => c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.Stop(this, c => true);
		}

		public void Invoke(string methodName, float time)
		{
			Invokes.Add(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Invokes.Add(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Invokes.Cancel(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Invokes.Cancel(this, methodName);
		}

		public bool IsInvoking()
		{
			return Invokes.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Invokes.IsInvoking(this, methodName);
		}
	}
}
