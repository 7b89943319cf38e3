/*
 * Does nothing when the base IsEnabled check fails or sceneName is empty; otherwise it hands
 * sceneName to the scene manager.
 */
using App.Controller;

namespace App.View.Common.Button
{
	/// <summary>
	/// sceneNameのシーンを読み込むボタン
	/// </summary>
	public class LoadSceneButton : TriggerButton
	{
		public string sceneName;

		protected override void Execute()
		{
			if (!IsEnabled() || string.IsNullOrEmpty(sceneName)) {
				return;
			}
			Global.SceneManager.LoadScene(sceneName);
		}
	}
}
