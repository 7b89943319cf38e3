/*
 * Creates and updates inherit codes through a Java InheritCodeService on Android. Each method
 * attaches its callbacks to static InheritCodeHandler events and then passes its strings to the
 * Java method of matching name. Both methods share didFailEvent.
 */
using System;
using UnityEngine;

namespace Sollevik
{
    public class InheritCodeAndroidService : IInheritCodeService
    {
        public InheritCodeAndroidService() {
        }

        public void CreateWithPassword(string password, Action<InheritCode> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                InheritCodeHandler.didCreateWithPasswordEvent += onSuccess;
                InheritCodeHandler.didFailEvent += onError;
                Call("createWithPassword", new object[] { password });
            }
        }

        public void UpdatePassword(string inhertCode, string password, Action<InheritCode> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                // The success event here is didResetPasswordEvent, while the Java method called is
                // updatePassword. inhertCode and password go over in that order.
                InheritCodeHandler.didResetPasswordEvent += onSuccess;
                InheritCodeHandler.didFailEvent += onError;
                Call("updatePassword", new object[] { inhertCode, password });
            }
        }

        void Call(string service, object[] args)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.InheritCodeService").CallStatic(service, args);
        }
    }
}
