/*
 * Waits for app initialization, polling each fixed-update step, then runs PrepareLoad, Load and
 * LoadAnimation in order without a request.
 */
using System.Collections;
using App.Model;

namespace App.Controller {
    public abstract class StaticController : ControllerBase {

        protected StaticController() {
        }

        public override IEnumerator Start()
        {
            while(!AppInitialize.done) {
                yield return new UnityEngine.WaitForFixedUpdate();
            }

            yield return PrepareLoad(null);
            yield return Load(null, true, false);
            yield return LoadAnimation(false);
        }
    }
}
