/*
 * Forwards action-log calls (boot, user id, taps and typed events) to static methods of a Java
 * ActionLogService class, and only when running on Android. On other platforms every public method
 * returns without doing anything. Each public method picks a Java method name and packs its
 * arguments, and one of the two Call overloads makes the JNI call. LogEvent first copies its C#
 * dictionary into a java.util.HashMap, so the Java side receives a native map rather than a C#
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sollevik
{
    public class ActionLogAndroidService : IActionLogService
    {
        public ActionLogAndroidService() {
        }

        public void LogBoot() {
            if (Application.platform == RuntimePlatform.Android) {
                Call("logBoot");
            }
        }

        public void SetUserId(string userId) {
            if (Application.platform == RuntimePlatform.Android) {
                Call("setUserId", new object[] { userId });
            }
        }

        public void LogTap(string src, string dst) {
            if (Application.platform == RuntimePlatform.Android) {
                Call("logTap", new object[] { src,dst });
            }
        }

        public void LogEvent(string type, Dictionary<string, string> parameters) {
            if (Application.platform == RuntimePlatform.Android) {
                // The map and each key and value wrapper sit in using blocks, so their JNI
                // references are released once they are no longer needed. HashMap.put keeps
                // Java-side references, so the entries survive the disposal of their wrappers. A
                // null parameters dictionary throws in the foreach below.
                using (AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap"))
                {
                    // put is called through raw JNI with its erased generic signature (Object,
                    // Object) -> Object. The same two-slot args array is refilled for every entry.
                    var put = AndroidJNIHelper.GetMethodID(map.GetRawClass(), "put",
                            "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
                    var args = new object[2];
                    foreach (var p in parameters) {
                        using (var key = new AndroidJavaObject("java.lang.String", p.Key)) {
                            using (var value = new AndroidJavaObject("java.lang.String", p.Value)) {
                                args[0] = key;
                                args[1] = value;
                                AndroidJNI.CallObjectMethod(map.GetRawObject(), put,
                                        AndroidJNIHelper.CreateJNIArgArray(args));
                            }
                        }
                    }
                    // The map wrapper is still undisposed here, so Unity can pass it to Java as an
                    // object reference.
                    Call("logEvent", new object[] { type, map });
                }
            }
        }

        /// <summary>
        /// Looks up the Java class by name and invokes the named static method with no arguments.
        /// Only the method name is logged.
        /// </summary>
        void Call(string service)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.ActionLogService").CallStatic(service);
        }

        void Call(string service, object[] args)
        {
            Debug.Log("Call " + service);
            new AndroidJavaClass("jp.sollevik.sdk.unity.services.ActionLogService").CallStatic(service, args);
        }
    }
}
