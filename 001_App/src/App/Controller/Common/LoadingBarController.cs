/*
 * Drives a percentage loading bar through the dispatcher. The static helpers find the container
 * tagged LoadingBarContainer and deactivate it, then either return its controller or replace its
 * children with a fresh bar instance. Each instance keeps a running width in percent. InitBar
 * resets it, CalcStep splits the remaining percent into equal steps, OnForward advances by one
 * step or by the steps finished since the last call, and CompleteBar jumps to 100. Every change is
 * clamped to 100 and published as a width and as integer text.
 */
using App.View.Common.Bind;
using UnityEngine;

namespace App.Controller.Common
{
    public class LoadingBarController : StaticController
    {
        public BindScaleViewBase _bar;

        /// <summary>
        /// width is the current percent, step is the percent per item set by CalcStep, and count is
        /// the number of items still expected.
        /// </summary>
        private float width = 0;
        private float step = 0;
        private int count = 0;


        /// <summary>
        /// Every lookup deactivates the container, including the one made by
        /// GetLoadingBarController.
        /// </summary>
        private static GameObject GetLoadingBarContainer()
        {
            GameObject parent
                = GameObject.FindGameObjectWithTag("LoadingBarContainer");

            if(parent != null)
            {
                parent.SetActive(false);
            }
            return parent;
        }

        public static LoadingBarController GetLoadingBarController()
        {
            GameObject parent = GetLoadingBarContainer();

            if (parent == null)
            {
                return null;
            }

            LoadingBarController controller = parent.GetComponent<LoadingBarController>();
            return controller;
        }

        public static LoadingBarController GetLoadingBar(GameObject _loadingBarPrefab)
        {
            GameObject parent = GetLoadingBarContainer();
            GameObject obj = null;

            // Existing children are destroyed so that only the new bar remains under the
            // container.
            foreach (Transform item in parent.transform)
            {
                //子のプレハブを削除する
                GameObject.Destroy(item.gameObject);
            }

            obj = (GameObject)GameObject.Instantiate(_loadingBarPrefab);
            obj.name = "LoadingBar";
            // Setting the parent keeps the world transform, so layer, local scale and local
            // position are copied from the prefab afterward.
            obj.transform.parent = parent.transform;
            obj.layer = _loadingBarPrefab.layer;
            obj.transform.localScale = _loadingBarPrefab.transform.localScale;
            obj.transform.localPosition = _loadingBarPrefab.transform.localPosition;
            obj.SetActive(true);

            // The new bar is active, but the container stays deactivated from
            // GetLoadingBarContainer.
            return obj.GetComponent<LoadingBarController>();
        }

        public void InitBar()
        {
            this.width = 0;

            SetLoadingBarProperty(0f);
            _bar.ScaleZero();
        }

        public void ProgressBar(float value)
        {
            this.width += value;

            SetLoadingBarProperty(width);
        }

        public void ProgressBarByPercent(float percent)
        {
            this.width = percent;
            SetLoadingBarProperty(percent);
        }

        public void CompleteBar()
        {
            this.width = 100;

            SetLoadingBarProperty(100);
        }

        /// <summary>
        /// Example: width 40 and count 4 give a step of 15. A count of 0 or less makes the whole
        /// remaining 60 a single step.
        /// </summary>
        public void CalcStep(int count)
        {
            this.count = count;
            if (count > 0)
            {
                this.step = (100.0f - this.width) / count;
            }
            else
            {
                this.step = 100.0f - this.width;
            }
        }

        private void SetLoadingBarProperty(float value)
        {
            if (this.dispatcher != null)
            {
                // Values are clamped to 100, and the integer cast truncates, so 99.9 shows as
                // "99%".
                if(value > 100)
                {
                    value = 100;
                }

                this.dispatcher.Set("LoadingBarWidth", value);
                this.dispatcher.Set("LoadingRateText", ((int)value) + "%");
                this.dispatcher.Notify();
            }
        }

        public void OnForward()
        {
            ProgressBar(step);
        }

        /// <summary>
        /// remainCount is the number of items still left. With count 4, step 15 and remainCount 1,
        /// three items are done, so the bar grows by 45 and count becomes 1. A remainCount equal to
        /// or above count is ignored, so the bar never moves back.
        /// </summary>
        public void OnForward(int remainCount)
        {
            if(this.count <= remainCount)
            {
                return;
            }

            int currentCount = this.count - remainCount;
            this.count = remainCount;
            ProgressBar(step * currentCount);
        }
    }
}
