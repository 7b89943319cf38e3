/*
 * Reads and updates per-app user profiles through a Java AppProfilesService on Android. Each
 * method attaches its callbacks to static AppProfilesHandler events and then calls the Java side.
 * Get and GetList pass their identifiers directly. Update flattens its parameter list to JSON
 * first, so the list crosses JNI as a single string.
 */
using JsonFx;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sollevik
{
    public class AppProfilesAndroidService : IAppProfilesService
    {
        public AppProfilesAndroidService() {
        }

        public void Get(string guid, string appId, Action<AppProfile> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AppProfilesHandler.didGetEvent += onSuccess;
                AppProfilesHandler.didFailEvent += onError;
                Call("get", new object[] { guid, appId });
            }
        }

        public void GetList(string[] guids, string appId, Action<ModelList<AppProfile>> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AppProfilesHandler.didGetListEvent += onSuccess;
                AppProfilesHandler.didFailEvent += onError;
                // Unity converts the C# string[] to a Java String[], so the Java getList must
                // accept an array followed by a String.
                Call("getList", new object[] { guids, appId });
            }
        }

        public void Update(string level, string nickname, string url, string avatarUrl, string birthday, List<AppProfileModel.Param> paramList, Action<AppProfile> onSuccess, Action<Error> onError) {
            if (Application.platform == RuntimePlatform.Android) {
                AppProfilesHandler.didUpdateEvent += onSuccess;
                AppProfilesHandler.didFailEvent += onError;
                // JsonFx turns the list into one JSON string, because a C# List of
                // AppProfileModel.Param objects cannot be passed through CallStatic directly.
                string json = JsonWriter.Serialize(paramList);
                Call("update", new object[] { level, nickname, url, avatarUrl, birthday, json });
            }
        }

        /// <summary>
        /// Every call in this class carries arguments, so only this overload exists.
        /// </summary>
        void Call(string service, object[] args)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.AppProfilesService").CallStatic(service, args);
        }
    }
}
