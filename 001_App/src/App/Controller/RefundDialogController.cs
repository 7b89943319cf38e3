/*
 * Shows a refund dialog whose diamond counts, message, button label and link URL all come from
 * request strings. Each view is optional and is filled only when it is assigned. Loading also
 * clears the dialog history stack, and there is no other step.
 */
using UnityEngine;
using System.Collections;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Common.Button;
using App.Model;
using App.Service;
using App.Util;
using App.View.Navi;

namespace App.Controller 
{
  public class RefundDialogController : DialogController
  {
    [SerializeField]
    protected TextView dia;

    [SerializeField]
    protected TextView paidDia;

    [SerializeField]
    protected TextView freeDia;

    [SerializeField]
    protected TextView message;

    [SerializeField]
    protected TextView buttonName;

    [SerializeField]
    protected LoadWebViewDialogButton linkButton;

    public override IEnumerator OnLoad(ControllerRequest request)
    {      
      if(dia != null){
        dia.text = request.Get<string>("Dia");
      }
      
      if(paidDia != null){
        paidDia.text = request.Get<string>("PaidDia");
      }
      
      if(freeDia != null){
        freeDia.text = request.Get<string>("FreeDia");
      }
      
      if(message != null){
        message.text = request.Get<string>("Message");
      }
      
      if(buttonName != null){
        buttonName.text = request.Get<string>("ButtonName");
      }
      
      if(linkButton != null){
        linkButton.Url = request.Get<string>("LinkUrl");
      }

      Global.History.ClearDialogStack();
      yield break;
    }
    
  }
}
