using System;
using System.Collections.Generic;

using Sy;


namespace App.Prefs
{
	/// <summary>
	/// Base for per-device preference stores; each subclass shares one instance and stores its keys
	/// under its own prefix.
	/// </summary>
	public abstract class Abstract<T>
		where T : Abstract<T>, new()
	{
		private static Dictionary<Type, object> instances = new Dictionary<Type, object>();


		/// <summary>
		/// SyPlayerPrefs のキー名の先頭に付く名前空間名を返す
		/// </summary>
		/// <returns>The ns.</returns>
		protected abstract string GetNs();


		/// <summary>
		/// インスタンス取得
		/// </summary>
		/// <returns>T型インスタンス</returns>
		public static T GetInstance() {
			Type  type  = typeof(T);
			object obj = null;
			
			// The first call for a type constructs it; later calls return that same object.
			if ( !instances.TryGetValue( type, out obj ) ) {
				obj = new T();
				instances.Add( type, obj );
			}

			return obj as T;
		}

		/// <summary>
		/// Save the preference file.
		/// </summary>
		public void Save() {
			SyPlayerPrefs.Save();
		}

		/// <summary>
		/// PlayerPrefs から指定した key の int 値を取り出す。
		/// key の指定 Doc で言われているとおりにプレフィックスを付与する。
		/// key が PlayerPrefs に登録されていない場合、引数 defaultValue を返す。
		/// <br/>
		/// Gets the int.
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		protected int GetInt(string key, int defaultValue = 0) {
			
			return SyPlayerPrefs.GetInt(GenKey(key), defaultValue);
		}


		/// <summary>
		/// PlayerPrefs に指定したキーに int 値を格納する。
		/// key の指定 Doc で言われているとおりにプレフィックスを付与する。
		/// <br/>
		/// Sets the int.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		protected void SetInt(string key, int value) {
			SyPlayerPrefs.SetInt(GenKey(key), value);
		}


		/// <summary>
		/// PlayerPrefs から指定した key の string の値を取り出す。
		/// key の指定 Doc で言われているとおりにプレフィックスを付与する。
		/// key が PlayerPrefs に登録されていない場合、引数 defaultValue を返す。
		/// <br/>
		/// Gets the string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		protected string GetString(string key, string defaultValue = null) {

			return SyPlayerPrefs.GetString(GenKey(key), defaultValue);
		}


		/// <summary>
		/// PlayerPrefs に指定したキーに string 値を格納する。
		/// key の指定 Doc で言われているとおりにプレフィックスを付与する。
		/// <br/>
		/// Sets the string.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		protected void SetString(string key, string value, bool save = true) {
			// Saves immediately unless save is false, unlike SetInt and Delete, which leave
			// writing to a later Save call.
			SyPlayerPrefs.SetString(GenKey(key), value);

			if(save) {
				Save();
			}
		}


		/// <summary>
		/// 指定した key の情報が PlayerPrefs に登録されているか。
		/// key の指定 Doc で言われているとおりにプレフィックスを付与する。
		/// <br/>
		/// Has the specified key.
		/// </summary>
		/// <returns><c>true</c>, if specified key was yed, <c>false</c> otherwise.</returns>
		/// <param name="key">Key.</param>
		protected bool Has(string key) {
			return SyPlayerPrefs.Has(GenKey(key));
		}


		/// <summary>
		/// 指定した key の情報を PlayerPrefs から削除する。
		/// key の指定 Doc で言われているとおりにプレフィックスを付与する。
		/// <br/>
		/// Delete the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		protected void Delete(string key, bool save = false) {
			SyPlayerPrefs.Delete(GenKey(key));

			if(save) {
				Save();
			}
		}


		/// <summary>
		/// 指定された key からプレフィックスを付与した値を返す。
		/// プレフィックスはクラスの個別の名前空間を表す。
		/// <br/>
		/// Gens the key.
		/// </summary>
		/// <returns>The key.</returns>
		/// <param name="key">Key.</param>
		private string GenKey(string key) {
			// Example: namespace "Quest" and key "ClearFlag" give "Quest_ClearFlag", so equal keys
			// in different subclasses never collide.
			return string.Format("{0}_{1}", GetNs(), key);
		}
	}
}
