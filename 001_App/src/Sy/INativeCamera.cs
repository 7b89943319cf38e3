/*
 * Camera requests return void; the outcome of each pick or save arrives through the matching
 * success or fail method of Handler.
 */
namespace Sy
{
	public interface INativeCamera
	{
		INativeCameraHandler Handler { get; }
		void PickImageFromCamera(int width, int height);
		void PickImageFromLibrary(int width, int height);
		void SaveImageToLibrary(byte[] data);
	}

	/// <summary>
	/// Receives the camera's answers.
	/// </summary>
	public interface INativeCameraHandler
	{
		void OnPickImageSuccess(byte[] data);
		void OnPickImageFail(NativeCameraError error);
		void OnSaveImageSuccess();
		void OnSaveImageFail(NativeCameraError error);
	}
}
