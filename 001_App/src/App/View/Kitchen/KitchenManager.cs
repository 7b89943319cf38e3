/*
 * Broadcasts kitchen events to every StoveStatusBase under the stove container: rating updates
 * after help, serve start and end, restart, and ice box open and close. The stove components are
 * looked up once and cached. The cache is dropped at serve start, serve end, restart and Clear, so
 * stoves rebuilt in between are found again. isServing stops a second serve notification from
 * reaching the stoves until the serve has ended or the stoves are restarted. MoveFoodTo flies a
 * food object onto the holding foods view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Controller.Kitchen;
using Holoville.HOTween;
using App.View.Common.Bind;

namespace App.View.Kitchen
{
    public class KitchenManager : MonoBehaviour
    {
        [SerializeField]
        protected GameObject stoveContainer;

        [SerializeField]
        protected HoldingFoodsView moveTarget;

        /// <summary>
        /// Filled lazily by GetStatusComponents; null means the next call looks the stoves up
        /// again.
        /// </summary>
        private StoveStatusBase[] cacheStatusList = null;
        private bool isServing = false;

        public IEnumerator AddRationgNotifyAll(List<Model.Kitchen.HelpRating> helpRatings)
        {
            yield return new WaitForSeconds(0.3f);

            var statusList = GetStatusComponents();

            foreach (var status in statusList)
            {
                // Ratings are matched by stove_id, and List.Find takes the first match. Stoves
                // with no entry keep their current stars.
                var rating = helpRatings.Find(o => o.stove_id == status.stove.stove_id);
                if (rating == null)
                    continue;

                status.UpdateRating(rating.rating, rating.feature_rating);
            }
        }

        public void RestartStoves()
        {
            foreach (var status in GetStatusComponents())
            {
                status.RestartStove();
            }

            isServing = false;
            cacheStatusList = null;
        }

        public void ServeNotifyAll()
        {
            // Only the first call of a serve reaches the stoves; ServeEndNotifyAll or
            // RestartStoves opens it again.
            if (isServing == false)
            {
                isServing = true;
                // Drops the cache so stoves replaced since the last lookup are included.
                cacheStatusList = null;

                foreach (var status in GetStatusComponents())
                {
                    status.ServeNotify();
                }
            }
        }

        public void ServeEndNotifyAll()
        {
            foreach (var status in GetStatusComponents())
            {
                status.ServeFinishNotify();
            }

            isServing = false;
            cacheStatusList = null;
        }

        public void OpenIceBoxNotifyAll()
        {
            foreach (var status in GetStatusComponents())
            {
                status.OnOpenIceBox();
            }
        }

        public void CloseIceBoxNotifyAll()
        {
            foreach (var status in GetStatusComponents())
            {
                status.OnCloseIceBox();
            }
        }

        public void MoveFoodTo(GameObject target, Action moveComplete)
        {   
            // Tweens the world position to the holding view over 1.5 s. On completion Add clones
            // the object into the stack and schedules the original for destruction, SetActive
            // hides the original for the rest of that frame, and then moveComplete runs.
            HOTween.To(target.transform, 1.5f, 
            new TweenParms().Prop("position", moveTarget.gameObject.transform.position)
                .Ease(EaseType.EaseOutExpo)
                .OnComplete(()=>{
                    moveTarget.Add(target);
                    target.SetActive(false);
                    moveComplete();
                })
            );
        }

        /// <summary>
        /// 炎のステータスを取得する
        /// </summary>
        private StoveStatusBase[] GetStatusComponents()
        {
            if (cacheStatusList == null)
            {
                // GetComponentsInChildren skips inactive children by default, so stoves inactive
                // at lookup time stay missing until the cache is cleared.
                cacheStatusList = this.stoveContainer.GetComponentsInChildren<StoveStatusBase>();
            }
            return cacheStatusList;
        }
        
        public void Clear()
        {
            // Clears the bound list of stove views if one exists and drops the cache, so the next
            // lookup sees whatever stoves are built next.
            var binds = GetComponentInChildren<BindContainerListView>();
            if( binds != null ) {
                binds.Clear();
            }
            cacheStatusList = null;
        }
    }
}
