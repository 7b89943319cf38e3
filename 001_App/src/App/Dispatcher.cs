using System.Collections;
using System.Collections.Generic;
using App.View;

namespace App
{
	/// <summary>
	/// コントローラーが画面に出す値を名前付きで持ち、Notifyで登録済みのViewに反映させる
	/// </summary>
	public class Dispatcher
	{
		protected Dictionary<string, object> values = new Dictionary<string, object>();
		protected List<ViewBase> views = new List<ViewBase>();

		// A view that asks to be updated when it registers after the first Notify is brought up to date at once.
		protected bool notified = false;

		public IEnumerable<string> Keys
		{
			get { return values.Keys; }
		}

		public void Set(string key, object value)
		{
			values[key] = value;
		}

		/// <summary>
		/// 値がなければnull
		/// </summary>
		public object Get(string key)
		{
			object value;
			if (key != null && values.TryGetValue(key, out value)) {
				return value;
			}
			return null;
		}

		public void Regist(ViewBase view, bool update)
		{
			if (!views.Contains(view)) {
				views.Add(view);
			}
			if (update && notified) {
				view.UpdateView();
			}
		}

		public void UnRegist(ViewBase view)
		{
			views.Remove(view);
		}

		public void Notify()
		{
			notified = true;
			// Copied because a view may register or unregister others while updating.
			foreach (ViewBase view in views.ToArray()) {
				// Destroyed views compare equal to null and are dropped.
				if (view == null) {
					views.Remove(view);
					continue;
				}
				view.UpdateView();
			}
		}

		/// <summary>
		/// コルーチンとして待てるNotify。反映の次のフレームで終わる
		/// </summary>
		public IEnumerator NotifyAsync()
		{
			Notify();
			yield return null;
		}
	}
}
