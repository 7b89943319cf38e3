/*
 * Adds, fetches, removes and lists friends through a Java FriendService on Android. Each method
 * attaches its callbacks to its own success event on the static FriendHandler, plus the shared
 * didFailEvent, then calls the Java method of matching name. Each call passes its arguments as an
 * object array. Off Android, nothing is subscribed or called.
 */
using System;
using UnityEngine;

namespace Sollevik
{
    public class FriendAndroidService : IFriendService
    {
        public FriendAndroidService() {
        }

        public void Add(string friendId, Action<Friend> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                FriendHandler.didAddEvent += onSuccess;
                FriendHandler.didFailEvent += onError;
                Call("add", new object[] { friendId });
            }
        }

        public void Get(string friendId, Action<Friend> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                FriendHandler.didGetEvent += onSuccess;
                FriendHandler.didFailEvent += onError;
                Call("get", new object[] { friendId });
            }
        }

        public void Remove(string friendId, Action<Delete> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                // Removal reports a Delete result rather than a Friend.
                FriendHandler.didRemoveEvent += onSuccess;
                FriendHandler.didFailEvent += onError;
                Call("remove", new object[] { friendId });
            }
        }

        public void GetList(string guid, int limit, int offset, string filter, Action<ModelList<Friend>> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                FriendHandler.didGetListEvent += onSuccess;
                FriendHandler.didFailEvent += onError;
                // limit and offset are boxed ints, passed as Java int in this order after guid,
                // followed by filter. No range check is done here, so values such as a negative
                // offset reach Java as given.
                Call("getList", new object[] { guid, limit, offset, filter });
            }
        }

        void Call(string service, object[] args)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.FriendService").CallStatic(service, args);
        }
    }
}
