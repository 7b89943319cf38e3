/*
 * Overrides the web view dialog's margins with fixed values, 170 top, 40 left and right and 80
 * bottom, then runs the base margin setup.
 */
namespace App.Controller.DebugTool
{
    public class WebDebugToolController : WebViewDialogController
	{
        protected override void SetMargins()
        {
            marginTop = 170;
            marginLeft = 40;
            marginRight = 40;
            marginBottom = 80;

            base.SetMargins();
        }
    }
}
