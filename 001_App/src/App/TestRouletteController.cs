/*
 * Debug scene with an on-screen Start button that fetches roulette data from the server's debug
 * endpoint. It then opens the serialized roulette dialog, handing it the parsed Roulette under the
 * request name "Roulette".
 */
namespace App
{
using System.Collections;
using App.Model.Floor.Events;
using App.Controller;
using App.Model.Floor;
using UnityEngine;
using App.View.Common;
using App.Service;
using App.Util;

	public class TestRouletteController : SceneController {
		[SerializeField]
		protected DialogController rouletteDialog;

        public override IEnumerator OnLoad(ControllerRequest request){
			return base.OnLoad(request);
		}
		
		void OnGUI(){
			if(GUI.Button(new Rect(20,30,75,40),"Start")){
                // The coroutine is started by its name string, so Init must keep this exact name
                // on this class.
                StartCoroutine("Init");
			}
		}


        public IEnumerator Init()
        {
            
            string url = ServerConfig.ServerApiUrl + "/debug/lotroulette";
            var client = new HttpClient();
            // Waits for the request to complete before reading the result.
            yield return client.Execute(url);
            Roulette roulette = client.GetResult<Roulette>();
            Global.SceneManager.LoadDialog(rouletteDialog, ControllerRequest.Create(
                "Roulette",
                roulette));
        }


        public class ResponseRoulette
        {
            public Roulette roulette;
        }

	}

}
