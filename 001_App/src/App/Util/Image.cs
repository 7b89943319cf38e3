/*
 * Keeps a process-wide cache of textures downloaded by URL and tracks which GameObjects use each
 * one. GetTexture serves a cached texture or downloads it through SyUtil.GetWebResource,
 * downscaling wide images, and each request records the calling GameObject as a reference. Clear
 * removes a reference and destroys the texture once its last reference is gone. The cache and the
 * reference lists live in one lazily created instance and are keyed by URL, which is also stored
 * as the texture's name so Clear can find them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sy.Util;

namespace App.Util
{
	public class Image
	{
		public const int ANISO_LEVEL_FOR_2D = 1;
		public const string EXTENTION_PNG = ".png";
		public const string EXTENTION_PVR = ".pvr";
		private static Image instance = null;

		private Dictionary<string, Texture> textures;
		private Dictionary<string, List<GameObject>> textureReferences;

		public Image ()
		{
			textures = new Dictionary<string, Texture>();
			textureReferences = new Dictionary<string, List<GameObject>>();
		}

		public static Image GetInstance()
		{
			if(instance == null) {
				instance = new Image();
			}
			return instance;
		}

		/// <summary>
		/// The texture's name is set to the URL, which Clear later uses as its key.
		/// </summary>
		public IEnumerator CreateTexture (GameObject obj, string imageUrl, int anisoLevel,  int width, int height, System.Action<Texture2D> onComplete){
			yield return SyGlobal.BeginCoroutine (SyUtil.GetWebResource (imageUrl, (Texture2D tex2d) => {
				tex2d.anisoLevel = anisoLevel;
				tex2d.name = imageUrl;
				// Images wider than 1399 pixels are rescaled to exactly 1400 by 960, so a 2000 by
				// 1000 image becomes 1400 by 960 whatever its aspect ratio.
				if(tex2d.width > 1399){
					TextureScale.Bilinear(tex2d, 1400, 960);
				}
				// Apply(true, true) updates the mipmaps and makes the texture no longer readable
				// from script.
				tex2d.Apply(true, true);
				AddTextureReference(imageUrl, obj);
				onComplete( tex2d);
			}));
		}

		/// <summary>
		/// A GameObject is recorded at most once per URL, so repeated requests from the same object
		/// need only one Clear.
		/// </summary>
		public void AddTextureReference(string imageUrl, GameObject go){
			if(!textureReferences.ContainsKey(imageUrl)){
				textureReferences.Add(imageUrl, new List<GameObject>{go});
			} else {
				if(!textureReferences[imageUrl].Contains(go)){
					textureReferences[imageUrl].Add(go);
				}
			}
		}

		public IEnumerator CreateTexture (GameObject obj, string imageUrl, int width, int height, System.Action<Texture> onComplete){
			yield return SyGlobal.BeginCoroutine (CreateTexture (obj, imageUrl, 1, width, height, delegate(Texture2D texture) {
				// Only this overload stores the result in the cache; the other overload, called on
				// its own, downloads without caching.
				textures[imageUrl] = texture;
				onComplete(texture);
			}), false);
		}

		public static IEnumerator GetTexture(GameObject obj, string imageUrl, int width, int height, System.Action<Texture> onComplete){
			Image image = GetInstance();
			Texture texture;
			image.textures.TryGetValue(imageUrl, out texture);
			// A missing entry and a destroyed texture both compare equal to null, so either one
			// leads to a fresh download.
			if(texture == null){
				yield return SyGlobal.BeginCoroutine(image.CreateTexture(obj, imageUrl, width, height, onComplete));
			} else {
				image.AddTextureReference(imageUrl, obj);
				onComplete(texture);
			}
		}

		public static void CacheTexture(string imageUrl, Texture texture){
			Image image = GetInstance();
			image.textures[imageUrl] = texture;
		}

		public static void Clear(GameObject obj, Texture tex)
		{
            if (tex == null || !tex.name.StartsWith("http://"))
			{
				return;
			}

            // Reads the instance field directly, so it expects GetInstance to have run earlier.
            if (!instance.textureReferences.ContainsKey(tex.name))
			{
				return;
			}
			
			instance.textureReferences[tex.name].Remove(obj);
			// The texture stays alive while any other GameObject still references it.
			if (instance.textureReferences[tex.name].Count > 0)
			{
				return;
			}
            instance.textures.Remove(tex.name);
            instance.textureReferences.Remove(tex.name);
            // Destroy is deferred and meant for play mode, so edit mode uses DestroyImmediate.
            if (Application.isPlaying)
            {
                GameObject.Destroy(tex);
            }
            else
            {
                GameObject.DestroyImmediate(tex);
            }
		}

		/// <summary>
		/// urlから末尾の拡張子を除いた画像名をReturnする
		/// </summary>
		/// <returns>The image name by URL.</returns>
		/// <param name="url">URL.</param>
		/// <param name="extention">The extension to remove (".png" if null).</param>
		public static string GetImageNameByUrl(string url, string extention = null){
			string[] urlArray = url.Split('/');
			string urlImageName = urlArray[urlArray.Length - 1];
			if(extention == null)
				urlImageName = urlImageName.Replace(EXTENTION_PNG, string.Empty);
			else
				urlImageName = urlImageName.Replace(extention, string.Empty);
			return urlImageName;
		}
	}
}
