/*
 * Stacks the food objects being carried. Each added object is cloned under this view, raised by
 * Ystep for every item already held, and the original is destroyed. The clones are kept in
 * insertion order so CleanUp can destroy them all and Fadeout can fade them out one after another.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Controller;
using App.Controller.Kitchen;

namespace App.View.Kitchen
{
    public class HoldingFoodsView : ViewBase
    {
        public float Ystep = 30;
        protected List<GameObject> holdingFoodObjects = new List<GameObject>();

        public GameObject ThisGameObject{
            get{
                return gameObject;
            }
        }

        /// <summary>
        /// With the default Ystep of 30, the first clone keeps its y, the second sits 30 higher and
        /// the third 60 higher.
        /// </summary>
        public void Add(GameObject holdingFood)
        {
            GameObject clone = NGUITools.AddChild(gameObject,holdingFood);
            Vector3 vector = clone.transform.localPosition;
            clone.transform.localPosition = new Vector3(vector.x, vector.y + (Ystep*holdingFoodObjects.Count), 0);
            clone.transform.localScale = holdingFood.transform.localScale;
            clone.SetActive(true);
            holdingFoodObjects.Add(clone);
            // Destroy is deferred to the end of the frame, so callers may still touch holdingFood
            // during the same frame.
            Destroy(holdingFood);
        }

        public void CleanUp()
        {
            if(holdingFoodObjects.Count == 0) {
                return;
            }

            foreach(GameObject food in holdingFoodObjects) {
                Destroy(food);
            }

            holdingFoodObjects.Clear();
        }

        public void Fadeout()
        {
            const float fadeoutDuration = 0.3f;
            const float setDeley = 0.35f;

            // Delays start at count × 0.35 s and fall by 0.3 s per item. For three items that
            // gives 1.05, 0.75 and 0.45 s, so the first-added item fades last. Every held clone
            // must carry a FadeAnimation.
            float delay = holdingFoodObjects.Count * setDeley;
            foreach(GameObject holdingFoodObject in holdingFoodObjects)
            {
                var fa = holdingFoodObject.GetComponent<FadeAnimation>();
                fa.Play( FadeAnimation.FadeType.OUT, fadeoutDuration, delay );
                delay -= fadeoutDuration;
            }
        }

        public int HoldCount()
        {
            return holdingFoodObjects.Count;
        }
    }
}
