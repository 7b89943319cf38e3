/*
 * Scene for browsing tips one at a time. OnLoad loads the tips from config and builds a Tips
 * model. Each navigation method then sets the 1-based currentTipsId and refreshes the labels.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using App;
using App.Service;
using App.Model;
using App.View.Common;
using App.Controller;
    
public class TipsViewerController : SceneController
{

	[SerializeField]
	protected Text label;
	
	[SerializeField]
	protected TextView idLabel;
	[SerializeField]
	protected TextView countNow;
	[SerializeField]
	protected TextView countAll;
		
	protected Tips model;


	protected int currentTipsId = 1;
	
	// Use this for initialization
	public override IEnumerator OnLoad(App.Controller.ControllerRequest request) {
	    yield return StartCoroutine(base.OnLoad(request));

	    Global.TipsService.LoadTipsByConfig();

        model = new Tips();
		model.Initialize();
		UpdateTipsLabel();
	}
	
	public void UpdateTipsLabel(){
		// The model is indexed from 0, so tip id 1 reads entry 0.
		label.text = model.GetTipsById(currentTipsId - 1);
		idLabel.text = currentTipsId.ToString();
		countNow.text = currentTipsId.ToString();
		countAll.text = Global.TipsService.tipsList.Length.ToString();
	}
	
	public void GoToNext(){
		currentTipsId = Mathf.Clamp(currentTipsId + 1,1,Global.TipsService.tipsList.Length);
		UpdateTipsLabel();
	}
	
	public void GoToPrev(){
		currentTipsId = Mathf.Clamp(currentTipsId - 1,1,Global.TipsService.tipsList.Length);
		UpdateTipsLabel();
	}
	
    public void GoToRandom()
    {
        // Random.Range with ints excludes the max, so adding 1 makes the last tip reachable; with
        // 5 tips it returns 1 to 5.
        currentTipsId = UnityEngine.Random.Range(1, Global.TipsService.tipsList.Length + 1);
        UpdateTipsLabel();
    }

    public void GoToSelectNumber()
    {
		int value;
		// A failed parse leaves value at 0, which the clamp below turns into tip 1.
		Int32.TryParse(idLabel.text,out value);
		currentTipsId = Mathf.Clamp(value,1,Global.TipsService.tipsList.Length);
		UpdateTipsLabel();
	}
}
