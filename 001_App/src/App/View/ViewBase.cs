using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using App.Controller;
using App.Model;

namespace App.View
{
	/// <summary>
	/// Base of every view: on Awake it registers with the Dispatcher of the controller above it,
	/// which calls UpdateView on each Notify; Get and GetByPath read the values set there.
	/// </summary>
	public class ViewBase : MonoBehaviour
	{
		protected bool registered = false;

		private ControllerBase cachedController;
		private List<object> cachedModels;

		protected ControllerBase controller
		{
			get { return GetController(); }
		}

		protected Dispatcher dispatcher
		{
			get {
				ControllerBase target = GetController();
				return (target != null) ? target.Dispatcher : null;
			}
		}

		// Registered on Awake, as the views that override Start without calling it (the avatar, the
		// feed list) expect; one registered after the first Notify is brought up to date on Start.
		public virtual void Awake()
		{
			RegistDispatcher(false);
		}

		public virtual void Start()
		{
			RegistDispatcher(true);
		}

		public virtual void OnDestroy()
		{
			if (registered) {
				registered = false;
				Dispatcher target = dispatcher;
				if (target != null) {
					target.UnRegist(this);
				}
			}
		}

		/// <summary>
		/// Dispatcherの値が変わったときに呼ばれる
		/// </summary>
		public virtual void UpdateView()
		{
		}

		/// <summary>
		/// リストの1件分のモデルを受け取る
		/// </summary>
		public virtual void UpdateWidget(ModelBase model)
		{
		}

		protected void RegistDispatcher(bool update)
		{
			Dispatcher target = dispatcher;
			if (target == null) {
				return;
			}
			// Set before Regist, which may call UpdateView at once.
			registered = true;
			target.Regist(this, update);
		}

		/// <summary>
		/// このViewを持つ一番近いコントローラー（自身のGameObjectも含む）
		/// </summary>
		public ControllerBase GetController()
		{
			if (cachedController == null) {
				cachedController = NGUITools.FindInParents<ControllerBase>(gameObject);
			}
			return cachedController;
		}

		public T GetController<T>() where T : ControllerBase
		{
			return NGUITools.FindInParents<T>(gameObject);
		}

		/// <summary>
		/// Dispatcherの値。なければnull
		/// </summary>
		public object Get(string key)
		{
			Dispatcher target = dispatcher;
			return (target != null) ? target.Get(key) : null;
		}

		/// <summary>
		/// "User.level" のようにドットで区切ったパス。先頭はDispatcherの値、以降はその公開フィールドかプロパティ。
		/// 途中でnullや見つからない名前があればnull
		/// </summary>
		public object GetByPath(string path)
		{
			if (string.IsNullOrEmpty(path)) {
				return null;
			}
			string[] names = path.Split('.');
			object value = Get(names[0]);
			for (int i = 1; i < names.Length; i++) {
				value = GetMember(value, names[i]);
			}
			return value;
		}

		private static object GetMember(object target, string name)
		{
			if (target == null) {
				return null;
			}
			IDictionary dictionary = target as IDictionary;
			if (dictionary != null) {
				return dictionary.Contains(name) ? dictionary[name] : null;
			}
			System.Type type = target.GetType();
			FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field != null) {
				return field.GetValue(target);
			}
			PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property != null && property.GetIndexParameters().Length == 0) {
				return property.GetValue(target, null);
			}
			return null;
		}

		/// <summary>
		/// 前回と違うモデルの並びならtrueを返し、今回の並びを覚える（リストのビューはSetCacheModelsで受け取る）
		/// </summary>
		protected bool ChangeModels(IList models)
		{
			if (models == null) {
				return false;
			}
			bool changed = (cachedModels == null || cachedModels.Count != models.Count);
			if (!changed) {
				for (int i = 0; i < models.Count; i++) {
					if (!ReferenceEquals(cachedModels[i], models[i])) {
						changed = true;
						break;
					}
				}
			}
			if (changed) {
				cachedModels = new List<object>();
				foreach (object model in models) {
					cachedModels.Add(model);
				}
				SendMessage("SetCacheModels", models, SendMessageOptions.DontRequireReceiver);
			}
			return changed;
		}

		protected void ClearChild()
		{
			ClearChild(transform);
		}

		protected void ClearChild(Transform parent)
		{
			// Detached first so that childCount is right before Destroy takes effect at the end of
			// the frame.
			List<GameObject> children = new List<GameObject>();
			foreach (Transform child in parent) {
				children.Add(child.gameObject);
			}
			foreach (GameObject child in children) {
				child.transform.parent = null;
				Destroy(child);
			}
		}
	}
}
