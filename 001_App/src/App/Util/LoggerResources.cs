/*
 * Writes one debug line per loaded resource. Asset-bundle loads are always logged and marked when
 * the asset is null; web images are logged with their size, and only when present.
 */
using UnityEngine;

namespace App.Util
{
	/// <summary>
	/// 読み込んだリソースのログ
	/// </summary>
	public static class LoggerResources
	{
		public static void LogAssetBundle(object asset, string path)
		{
			App.UnityWrap.Debug.Log("asset loaded: " + path + (asset == null ? " (none)" : ""));
		}

		public static void LogWebImage(Texture2D texture)
		{
			if (texture != null) {
				App.UnityWrap.Debug.Log("web image loaded: " + texture.width + "x" + texture.height);
			}
		}
	}
}
