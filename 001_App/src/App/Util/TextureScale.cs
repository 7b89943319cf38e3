/*
 * Resizes a texture in place by bilinear sampling. It copies the pixels out, resizes the texture,
 * and then blends each new pixel from its four nearest source pixels. The texture must be readable
 * for GetPixel and SetPixel.
 */
using UnityEngine;

namespace App.Util
{
	/// <summary>
	/// テクスチャをその場で拡大縮小する
	/// </summary>
	public static class TextureScale
	{
		public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
		{
			int w = tex.width, h = tex.height;
			var source = new Color[w * h];
			for (int y = 0; y < h; y++) {
				for (int x = 0; x < w; x++) {
					source[y * w + x] = tex.GetPixel(x, y);
				}
			}
			tex.Resize(newWidth, newHeight);
			// Maps corner to corner: scaling 100 wide to 50 gives a ratio of 99/49, so new x 49
			// samples old x 99; a target width of 1 samples only column 0.
			float ratioX = newWidth > 1 ? (float)(w - 1) / (newWidth - 1) : 0f;
			float ratioY = newHeight > 1 ? (float)(h - 1) / (newHeight - 1) : 0f;
			for (int y = 0; y < newHeight; y++) {
				float fy = y * ratioY;
				// y1 is clamped so the last row blends with itself instead of reading past the
				// array; x1 is clamped the same way.
				int y0 = (int)fy, y1 = Mathf.Min(y0 + 1, h - 1);
				for (int x = 0; x < newWidth; x++) {
					float fx = x * ratioX;
					int x0 = (int)fx, x1 = Mathf.Min(x0 + 1, w - 1);
					Color top = Color.Lerp(source[y0 * w + x0], source[y0 * w + x1], fx - x0);
					Color bottom = Color.Lerp(source[y1 * w + x0], source[y1 * w + x1], fx - x0);
					tex.SetPixel(x, y, Color.Lerp(top, bottom, fy - y0));
				}
			}
			tex.Apply();
		}
	}
}
