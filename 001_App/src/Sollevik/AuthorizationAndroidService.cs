/*
 * Starts the sign-in and account flows of a Java AuthorizationService on Android. Each flow
 * attaches the caller's callbacks to static AuthorizationHandler events, then calls a Java static
 * method named after the flow. Every sign-in variant shares didAuthorizeEvent, didCancelEvent and
 * didFailEvent, so callbacks from different flows sit on the same events. AccountSetting differs
 * only in reporting success through its own event. Off Android, nothing is subscribed or called.
 */
using System;
using UnityEngine;

namespace Sollevik
{
    public class AuthorizationAndroidService : IAuthorizationService
    {

        public AuthorizationAndroidService() {
        }

        /// <summary>
        /// Signs in with the device. lang is forwarded unchanged for the Java side to use.
        /// </summary>
        public void AuthorizeWithDevice(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AuthorizationHandler.didAuthorizeEvent += onSuccess;
                AuthorizationHandler.didCancelEvent += onCancel;
                AuthorizationHandler.didFailEvent += onError;
                Call("authorizeWithDevice", new object[] { lang });
            }
        }

        /// <summary>
        /// Signs in with an account. It has the same callbacks and argument shape as
        /// AuthorizeWithDevice; only the Java method name differs.
        /// </summary>
        public void AuthorizeWithAccount(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AuthorizationHandler.didAuthorizeEvent += onSuccess;
                AuthorizationHandler.didCancelEvent += onCancel;
                AuthorizationHandler.didFailEvent += onError;
                Call("authorizeWithAccount", new object[] { lang });
            }
        }

        /// <summary>
        /// Convenience overload that fixes isExclusive to false.
        /// </summary>
        public void AuthorizeWithCode(string code, string password, string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError) {
            AuthorizeWithCode(code, password, false, lang, onSuccess, onCancel, onError);
        }

        public void AuthorizeWithCode(string code, string password, bool isExclusive, string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AuthorizationHandler.didAuthorizeEvent += onSuccess;
                AuthorizationHandler.didCancelEvent += onCancel;
                AuthorizationHandler.didFailEvent += onError;
                // CallStatic builds the JNI signature from the argument types, so the boxed bool
                // becomes a Java boolean. The Java method must therefore take (String, String,
                // boolean, String) in this order.
                Call("authorizeWithCode", new object[] { code, password, isExclusive, lang });
            }
        }

        /// <summary>
        /// Takes a resetToken in place of lang, but reports through the same session, cancel and
        /// failure events as sign-in.
        /// </summary>
        public void Reset(string resetToken, Action<Session> onSuccess, Action onCancel, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AuthorizationHandler.didAuthorizeEvent += onSuccess;
                AuthorizationHandler.didCancelEvent += onCancel;
                AuthorizationHandler.didFailEvent += onError;
                Call("reset", new object[] { resetToken });
            }
        }

        /// <summary>
        /// Social sign-in variants, including the two below, share one shape: a language argument
        /// and the same three events.
        /// </summary>
        public void LoginByFacebook(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AuthorizationHandler.didAuthorizeEvent += onSuccess;
                AuthorizationHandler.didCancelEvent += onCancel;
                AuthorizationHandler.didFailEvent += onError;
                Call("loginByFacebook", new object[] { lang });
            }
        }

        public void LoginByTwitter(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AuthorizationHandler.didAuthorizeEvent += onSuccess;
                AuthorizationHandler.didCancelEvent += onCancel;
                AuthorizationHandler.didFailEvent += onError;
                Call("loginByTwitter", new object[] { lang });
            }
        }
        public void LoginByMailAddress(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AuthorizationHandler.didAuthorizeEvent += onSuccess;
                AuthorizationHandler.didCancelEvent += onCancel;
                AuthorizationHandler.didFailEvent += onError;
                Call("loginByMailAddress", new object[] { lang });
            }
        }

        /// <summary>
        /// AccountSetting reports success with no payload through didAccountSettingEvent. It still
        /// uses the shared cancel and failure events.
        /// </summary>
        public void AccountSetting(Action onSuccess, Action onCancel, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AuthorizationHandler.didAccountSettingEvent += onSuccess;
                AuthorizationHandler.didCancelEvent += onCancel;
                AuthorizationHandler.didFailEvent += onError;
                Call("accountSetting");
            }
        }
        /// <summary>
        /// The no-argument overload, used only by accountSetting.
        /// </summary>
        void Call(string service)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.AuthorizationService").CallStatic(service);
        }

        /// <summary>
        /// The overload used by every call that passes arguments. Each object becomes the matching
        /// Java parameter type.
        /// </summary>
        void Call(string service, object[] args)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.AuthorizationService").CallStatic(service, args);
        }
    }
}
