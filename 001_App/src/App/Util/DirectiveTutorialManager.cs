/*
 * Decides whether a one-time guided tutorial of a given Type should appear, shows its prefab as a
 * dialog, and records it as seen in the DirectiveTutorial prefs store. Callers check IsShow, then
 * call Show or ShowModal, then Shown. Show does not mark the tutorial itself, so until Shown runs,
 * IsShow keeps returning the callback's answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Controller;
using App.Prefs;

namespace App.Util
{
    public class DirectiveTutorialManager : MonoBehaviour
    {
        public enum Type
        {
            MyOther = 0,
            Help,
            RandomVisit,
            StoveAdd,
            StoveLevelup,
            TableAdd,
            TableLevelup,
            RecipeLevelup,
            Friend,
            RecommendMenu,
            RecommendMenuChange,
            RecommendMenuChangeWait,
            Interior,
            InteriorSave,
            InteriorNoSave,
            Closet,
            ClosetSave,
            StoryQuest,
        }

        /// <summary>
        /// A serialized key and object pair, copied into every dialog request under that key.
        /// </summary>
        [System.Serializable]
        protected class RequestObject
        {
            public string key;
            public GameObject target;
        }

        [SerializeField]
        Type type;
        [SerializeField]
        App.Controller.DirectiveTutorial.DirectiveTutorialController directiveTutorialPrefab;
        [SerializeField]
        UICamera uiCamera;
        [SerializeField]
        List<RequestObject> requestObjects;
        [SerializeField]
        GameObject rootObject;
        [SerializeField]
        bool isDebug;

        public bool IsShow()
        {
            return IsShow(() => true);
        }

        public bool IsShow(System.Func<bool> callback)
        {
            if (IsForceShow())
            {
                return true;
            }

            // The stored flag is keyed by the enum member's name, so renaming a member loses its
            // recorded state.
            if (DirectiveTutorial.GetInstance().Get(type.ToString()))
            {
                return false;
            }

            // The callback is consulted only for unseen tutorials, which lets the caller add its
            // own condition.
            return callback();
        }

        public void Show(ControllerRequest request = null)
        {
            Global.SceneManager.InstantiateDialog(directiveTutorialPrefab.gameObject, CreateRequest(request), GetRootObject(), null);
        }

        public IEnumerator ShowModal(ControllerRequest request = null)
        {
            yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(directiveTutorialPrefab.gameObject, CreateRequest(request), GetRootObject(), null, null));
        }

        public void Shown()
        {
            DirectiveTutorial.GetInstance().Set(type.ToString(), true);
        }

        GameObject GetRootObject()
        {
            if (rootObject != null)
            {
                return rootObject;
            }

            return gameObject;
        }

        ControllerRequest CreateRequest(ControllerRequest request)
        {
            if (request == null)
            {
                request = new ControllerRequest();
            }

            // A passed-in request is filled in place, not copied.
            request.Set("UICamera", uiCamera);

            foreach (RequestObject requestObject in requestObjects)
            {
                request.Set(requestObject.key, requestObject.target);
            }

            return request;
        }

        bool IsForceShow()
        {
            // Forcing needs both a development build and the serialized isDebug flag, so release
            // builds never force the tutorial.
            return UnityEngine.Debug.isDebugBuild && isDebug;
        }
    }
}
