/*
 * Stands in for a device camera. Picking returns a PNG of randomly colored pixels at the requested
 * size, and saving reports success at once, each result reaching the handler synchronously.
 */
using UnityEngine;

namespace Sy
{
	public class NativeCameraMock : INativeCamera
	{
		public NativeCameraMock(INativeCameraHandler handler)
		{
			Handler = handler;
			// Registering the same handler on the shared callback object also routes any callbacks
			// sent there to it.
			NativeCameraHandler.Instance.Handler = handler;
		}
		
		public void PickImageFromCamera(int width, int height)
		{
			Debug.Log("PickImageFromCamera");
			
			byte[] data = GetTextureData(width, height);
			Handler.OnPickImageSuccess(data);
		}
		
		public void PickImageFromLibrary(int width, int height)
		{
			Debug.Log("PickImageFromLibrary");
			
			byte[] data = GetTextureData(width, height);
			Handler.OnPickImageSuccess(data);
		}
		
		public void SaveImageToLibrary(byte[] data)
		{
			Debug.Log("SaveImageToLibrary");
			
			// The bytes are ignored and nothing is stored.
			Handler.OnSaveImageSuccess();
		}
		
		public INativeCameraHandler Handler { get; protected set; }
		
		private byte[] GetTextureData(int width, int height)
		{
			Texture2D texture = new Texture2D(width, height);
			
			// Each pixel gets independent random red, green and blue values from 0 to 1, with full
			// alpha.
			for (int x = 0; x < width; x++) {
				for (int y = 0; y < height; y++) {
					Color color = new Color(
						UnityEngine.Random.Range(0.0f, 1.0f),
						UnityEngine.Random.Range(0.0f, 1.0f),
						UnityEngine.Random.Range(0.0f, 1.0f)
					);
						
					texture.SetPixel(x, y, color);
				}
			}
			
			texture.Apply();
			
			return texture.EncodeToPNG ();
		}
	}
}
