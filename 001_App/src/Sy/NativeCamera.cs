namespace Sy
{
	/// <summary>
	/// The camera for the running platform; without a device camera (the editor) that is
	/// NativeCameraMock.
	/// </summary>
	public class NativeCamera : INativeCamera
	{
		private readonly INativeCamera camera;

		public NativeCamera(INativeCameraHandler handler)
		{
			camera = new NativeCameraMock(handler);
		}

		public INativeCameraHandler Handler { get { return camera.Handler; } }

		public void PickImageFromCamera(int width, int height)
		{
			camera.PickImageFromCamera(width, height);
		}

		public void PickImageFromLibrary(int width, int height)
		{
			camera.PickImageFromLibrary(width, height);
		}

		public void SaveImageToLibrary(byte[] data)
		{
			camera.SaveImageToLibrary(data);
		}
	}
}
