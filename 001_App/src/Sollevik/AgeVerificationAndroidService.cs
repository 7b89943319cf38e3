/*
 * Runs age checks through a Java AgeVerificationService on Android, attaching the caller's
 * callbacks to static AgeVerificationHandler events before each call. Verify can end in three
 * ways: verified, not verified, or failed. Register sends a birth month and reports success or
 * failure. Both methods share didFailEvent.
 */
using System;
using UnityEngine;

namespace Sollevik
{
    public class AgeVerificationAndroidService : IAgeVerificationService
    {
        public AgeVerificationAndroidService() {
        }

        public void Verify(Action<AgeVerification> onVerified, Action onNotVerified, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                // Each of the three outcomes has its own event, so exactly one kind of callback
                // matches each result.
                AgeVerificationHandler.verifiedEvent += onVerified;
                AgeVerificationHandler.notVerifiedEvent += onNotVerified;
                AgeVerificationHandler.didFailEvent += onError;
                Call("verify");
            }
        }

        public void Register(string birthmonth, Action<AgeVerification> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AgeVerificationHandler.didRegisterEvent += onSuccess;
                AgeVerificationHandler.didFailEvent += onError;
                // birthmonth is passed through unchanged as a Java String, and no format check is
                // done here.
                Call("register", new object[] { birthmonth });
            }

        }

        void Call(string service)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.AgeVerificationService").CallStatic(service);
        }

        void Call(string service, object[] args)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.AgeVerificationService").CallStatic(service, args);
        }
    }
}
