/*
 * Opens and closes a community screen through a Java CommunityService. Open runs only on Android
 * and reports through static CommunityHandler events. Close sends its request directly, with no
 * callbacks.
 */
using System;
using UnityEngine;

namespace Sollevik
{
    public class CommunityAndroidService : ICommunityService
    {
        public CommunityAndroidService() {
        }

        public void Open(Action<Model> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                // onSuccess receives a Model when opening is reported. failures go to
                // didFailEvent.
                CommunityHandler.didOpenEvent += onSuccess;
                CommunityHandler.didFailEvent += onError;
                Call("open");
            }
        }

        public void Close() {
            // No events are attached, so the caller learns nothing back from closing.
            Call("close");
        }

        void Call(string service)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.CommunityService").CallStatic(service);
        }

        void Call(string service, object[] args)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.CommunityService").CallStatic(service, args);
        }
    }
}
