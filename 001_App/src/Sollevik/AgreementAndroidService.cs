/*
 * Fetches or displays four agreement texts through a Java AgreementService on Android. Each method
 * attaches its callbacks to static AgreementHandler events and then calls a Java static method of
 * matching name. The four Get methods all share the didGet event, and the four Show methods all
 * share the didClose event. Every method shares didFailEvent. Off Android, nothing is subscribed
 * or called.
 */
using System;
using UnityEngine;

namespace Sollevik
{
    public class AgreementAndroidService : IAgreementService
    {
        public AgreementAndroidService() {
        }

        /// <summary>
        /// This is the only Call overload here, because none of the agreement calls carries
        /// arguments.
        /// </summary>
        void Call(string service)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.AgreementService").CallStatic(service);
        }

        public void GetUsePolicy(Action<Agreement> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                // didGet is shared by GetUsePolicy, GetTradeLaw, GetPrivacyPolicy and GetCurrency.
                // A callback added here sits on the same event as those added by the other three
                // getters.
                AgreementHandler.didGet += onSuccess;
                AgreementHandler.didFailEvent += onError;
                Call("getUsePolicy");
            }
        }

        public void GetTradeLaw(Action<Agreement> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AgreementHandler.didGet += onSuccess;
                AgreementHandler.didFailEvent += onError;
                Call("getTradeLaw");
            }
        }

        public void GetPrivacyPolicy(Action<Agreement> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AgreementHandler.didGet += onSuccess;
                AgreementHandler.didFailEvent += onError;
                Call("getPrivacyPolicy");
            }
        }

        public void GetCurrency(Action<Agreement> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AgreementHandler.didGet += onSuccess;
                AgreementHandler.didFailEvent += onError;
                Call("getCurrency");
            }
        }

        /// <summary>
        /// The Show methods report closing of the displayed text through didClose with a Model,
        /// while the Get methods return an Agreement.
        /// </summary>
        public void ShowUsePolicy(Action<Model> onClose, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                // didClose is shared by all four Show methods, in the same way didGet is shared by
                // the getters.
                AgreementHandler.didClose += onClose;
                AgreementHandler.didFailEvent += onError;
                Call("showUsePolicy");
            }
        }

        public void ShowTradeLaw(Action<Model> onClose, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AgreementHandler.didClose += onClose;
                AgreementHandler.didFailEvent += onError;
                Call("showTradeLaw");
            }
        }

        public void ShowPrivacyPolicy(Action<Model> onClose, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AgreementHandler.didClose += onClose;
                AgreementHandler.didFailEvent += onError;
                Call("showPrivacyPolicy");
            }
        }

        public void ShowCurrency(Action<Model> onClose, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AgreementHandler.didClose += onClose;
                AgreementHandler.didFailEvent += onError;
                Call("showCurrency");
            }
        }
    }
}
