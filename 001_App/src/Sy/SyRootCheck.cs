/*
 * Runs a root check through an Android Java plugin and keeps its result. CheckRoot hands the
 * plugin this object's name and returns a coroutine that finishes once OnRootCheckFinished has
 * stored the answer, so IsRooted only means something after that coroutine ends.
 */
using System.Collections;
using App.UnityWrap;

namespace Sy
{
    public class SyRootCheck : SySingleton<SyRootCheck>
    {
        private bool isChecked;
        private bool isRooted;

        public bool IsRooted
        {
            get
            {
                // Before the callback arrives, this logs an error and returns the default false.
                if (!isChecked)
                {
                    Debug.LogError("Root is not checked");
                }
                return isRooted;
            }
        }

        /// <summary>
        ///     呼び出し前にコンポーネントがDestroyされていないこと
        /// </summary>
        public UnityEngine.YieldInstruction CheckRoot()
        {
            string orgName = gameObject.transform.name;
            var cls = new UnityEngine.AndroidJavaClass("jp.sollevik.plugin.rootcheck.RootCheck");
            cls.CallStatic("isRooted", new object[] {orgName});

            return StartCoroutine(WaitChecked());
        }

        public IEnumerator WaitChecked()
        {
            while (!isChecked)
            {
                yield return 0;
            }
            Debug.Log("Check Root End");
            yield return 0;
        }

        public void OnRootCheckFinished(string val)
        {
            Debug.Log("OnRootCheck:" + isRooted);
            isRooted = System.Convert.ToBoolean(val);
            // isRooted is written before the flag is set, so WaitChecked never sees the flag
            // without the value.
            isChecked = true;
        }
    }
}
