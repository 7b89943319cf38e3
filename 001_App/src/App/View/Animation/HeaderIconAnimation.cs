using System.Collections.Generic;
using UnityEngine;

namespace App.View.Animation
{
    public class HeaderIconAnimation : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Every UITweener component on each of these objects is gathered once in Awake; an empty
        /// list means nothing plays.
        /// </summary>
        [SerializeField] private List<GameObject> tweenerObjects;
        [SerializeField] private float duration = 2;

        /// <summary>
        /// Filled only in Awake, so tweeners added to these objects later are never played or
        /// reset.
        /// </summary>
        private List<UITweener> tweenerList = new List<UITweener>();

        #endregion

        #region Unity Methods

        private void Awake()
        {
            foreach (GameObject gameObject in tweenerObjects)
            {
                tweenerList.AddRange(new List<UITweener>(gameObject.GetComponents<UITweener>()));
            }
        }

        private void OnEnable()
        {
            foreach (var t in tweenerList)
            {
                t.Play();
            }

            // After duration seconds (2 by default) Disable runs through a name-based Invoke, so
            // renaming Disable would silently stop the auto-hide.
            Invoke("Disable", duration);
        }

        private void OnDisable()
        {
            foreach (var t in tweenerList)
            {
                // Resets pair with the Play calls in OnEnable and run whether Disable or outside
                // code deactivates the object.
                t.Reset();
            }
        }

        #endregion

        #region Private Methods

        private void Disable()
        {
            gameObject.SetActive(false);
        }

        #endregion
    }
}
