/*
 * Shows the gacha collection list passed in the request and binds it under GachaCollectionList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Model.Gacha;
using App.Service;

namespace App.Controller.Gacha
{
    public class GachaCollectionController : DialogController
    {
        protected GachaCollection[] gachaCollection = null;

        public override IEnumerator Start()
        {
            this.isBack = true;
            yield return StartCoroutine(base.Start());
        }

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            GachaCollection[] collection = request.Get<GachaCollection[]>("GachaCollection");
            // A missing collection keeps the array from an earlier load on this instance. Debug
            // builds that still have nothing fetch page 1 from GachaService, while release builds
            // publish null.
            if (collection != null)
			{
				this.gachaCollection = collection;
            }
			
            if (Debug.isDebugBuild && gachaCollection == null)
            {
				GachaService svc = new GachaService();
                yield return StartCoroutine(svc.RequestCollectionList(1));
				this.gachaCollection = svc.GachaCollectionList;
            }
            this.dispatcher.Set("GachaCollectionList", gachaCollection);
            this.dispatcher.Notify();
        }
    }
}
