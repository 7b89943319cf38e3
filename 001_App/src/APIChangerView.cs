using UnityEngine;
using App.View;
using App.View.Common;
using Sy;

public class APIChangerView : App.View.ViewBase
{
    [SerializeField] public UILabel targetLabel;

    public void OnClick()
    {
        var apiChangeController = this.GetController() as APIChangeController;

        string targetApi;
        // The label text is the key into domains; an unknown name leaves the domain unchanged.
        if( apiChangeController.domains.TryGetValue( this.targetLabel.text, out targetApi ) )
        {
            // Sets GarlaTor.DomainApp and shows the same value in the current-API label.
            apiChangeController.labelCurrentAPI.text = GarlaTor.DomainApp = targetApi;
        }
    }
}
