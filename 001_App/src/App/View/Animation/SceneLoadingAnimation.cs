/*
 * Forwards Show and Hide unchanged to the SceneLoadingSSView instance from GetInstance and keeps
 * no state of its own.
 */
namespace App.View.Animation
{
	/// <summary>
	/// シーンローディング画面を手動で出し入れする。Hideでローディング画面を出し、Showで消す（SceneAnimationと同じ向き）
	/// </summary>
	public class SceneLoadingAnimation
	{
		public void Show()
		{
			SceneLoadingSSView.GetInstance().Show();
		}

		public void Hide()
		{
			SceneLoadingSSView.GetInstance().Hide();
		}
	}
}
