/*
 * Test scene controller that instantiates the assigned quest dialog under the main UI camera,
 * without a request.
 */
using App.Controller;

public class TestQuestDetailController  : SceneController
{
    public App.Controller.DialogController questDialog;

    public void OnClick()
    {
        App.Global.SceneManager.InstantiateDialog(questDialog.gameObject, null, UICamera.mainCamera.gameObject, null);
    }
}
