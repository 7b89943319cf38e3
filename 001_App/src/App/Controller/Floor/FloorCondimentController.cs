/*
 * Effect dialog for a condiment event. Setup sets the sound effect and voice names. After the base
 * load, OnLoad binds the request's Condiment under the same key it was read from.
 */
namespace App.Controller.Floor {
    using App.Model.Floor.Events;
    using App.Service;
    using System.Collections;

    public class FloorCondimentController : EffectDialogController
    {
        private const string BIND_PATH = "Condiment";

        protected override void Setup ()
        {
            this.se = "SE_017";
            this.vc = "VC_001";
        }

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            yield return StartCoroutine( base.OnLoad ( request ) );
            Condiment param = request.Get<Condiment>(BIND_PATH);
            dispatcher.Set (BIND_PATH, param);
            dispatcher.Notify ();
        }
    }
}
