/*
 * Turns string callbacks for picking and saving images into typed calls on an assigned handler,
 * through one scene object that is found or created on first access. Image data arrives
 * Base64-encoded and errors arrive as JSON. When no handler is set, every callback is dropped.
 */
using UnityEngine;
using System;

using JsonFx;

namespace Sy
{
	public class NativeCameraHandler : MonoBehaviour
	{
		private const string Name = "NativeCameraHandler";

		public INativeCameraHandler Handler;
		
		private static NativeCameraHandler instance;

		public static NativeCameraHandler Instance
		{
			get
			{
				if (instance == null) {
					instance = (NativeCameraHandler)FindObjectOfType(typeof(NativeCameraHandler));
					
					if (instance == null) {
						instance = new GameObject().AddComponent<NativeCameraHandler>();
					}
					
					// Renaming keeps the object under one fixed name, whether it was found in the
					// scene or newly created.
					if (instance.name != Name) {
						instance.name = Name;
					}
				};
				
				return instance;
			}
		}
		
		public void OnPickImageSuccess(string base64Encoded)
		{
			if (Handler != null) {
				byte[] data = Convert.FromBase64String(base64Encoded);
				Handler.OnPickImageSuccess(data);
			}
		}
		
		public void OnPickImageFail(string json)
		{
			if (Handler != null) {
				try {
					NativeCameraError error = JsonReader.Deserialize<NativeCameraError>(json);
					Handler.OnPickImageFail(error);
				} catch (JsonDeserializationException ex) {
					Handler.OnPickImageFail(new NativeCameraError(ex));
				}
			}
		}
		
		public void OnSaveImageSuccess()
		{
			if (Handler != null) {
				Handler.OnSaveImageSuccess();
			}
		}
		
		public void OnSaveImageFail(string json)
		{
			if (Handler != null) {
				try {
					NativeCameraError error = JsonReader.Deserialize<NativeCameraError>(json);
					Handler.OnSaveImageFail(error);
				} catch (JsonDeserializationException ex) {
					Handler.OnSaveImageFail(new NativeCameraError(ex));
				}
			}
		}
	}
}
