/*
 * Asks a Java AdminService to delete the user, on Android only. Success and failure callbacks are
 * attached to static events on AdminHandler before the Java call is made.
 */
using System;
using UnityEngine;

namespace Sollevik
{
    public class AdminAndroidService : IAdminService
    {
        public AdminAndroidService() {
        }

        public void DeleteUser(Action onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                // When not on Android, nothing is subscribed and nothing is called, so neither
                // callback ever runs.
                AdminHandler.didDeleteUserEvent += onSuccess;
                AdminHandler.didDeleteUserFailEvent += onError;
                Call("deleteUser");
            }
        }

        void Call(string service)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.AdminService").CallStatic(service);
        }

        void Call(string service, object[] args)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.AdminService").CallStatic(service, args);
        }
    }
}
