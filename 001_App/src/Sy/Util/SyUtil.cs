using System;
using System.Collections;
using UnityEngine;

namespace Sy.Util
{
	public static class SyUtil
	{
		private static string clipBoard;

		/// <summary>
		/// A created object is kept across scene loads, since it hosts singletons.
		/// </summary>
		public static GameObject GetOrCreateGameObject(string name, bool isCreate)
		{
			GameObject go = GameObject.Find(name);
			if (go == null && isCreate) {
				go = new GameObject(name);
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			return go;
		}

		public static T GetOrAddConponent<T>(GameObject go) where T : Component
		{
			T component = go.GetComponent<T>();
			if (component == null) {
				component = go.AddComponent<T>();
			}
			return component;
		}

		/// <summary>
		/// onComplete gets the downloaded texture; a failed download is logged and onComplete is
		/// not called.
		/// </summary>
		public static IEnumerator GetWebResource(string url, Action<Texture2D> onComplete)
		{
			using (WWW www = new WWW(SyApi.ATSUrl(url))) {
				yield return www;
				if (!string.IsNullOrEmpty(www.error)) {
					Debug.LogWarning("GetWebResource " + url + " : " + www.error);
					yield break;
				}
				if (onComplete != null) {
					onComplete(www.texture);
				}
			}
		}

		// There is no system clipboard to reach here, so the text is kept in memory.
		public static void TextToClipBoard(string text)
		{
			clipBoard = text;
			Debug.Log("TextToClipBoard: " + clipBoard);
		}
	}
}
