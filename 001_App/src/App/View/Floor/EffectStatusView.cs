/*
 * Floating status number that moves from a start to an end position and hides itself when the
 * tween ends. StartAnimation uses local inspector positions, while StartAnimationGlobalPos uses
 * world positions set by setGlobalPositions, which must run first. Subclasses extend OnComplete.
 */
using UnityEngine;
using App.View;
using Holoville.HOTween;

namespace App.View.Floor
{
    public class EffectStatusView : ViewBase
    {
        [SerializeField]
        protected Vector3 startPos;
        [SerializeField]
        protected Vector3 endPos;
        [SerializeField]
        protected float seconds = 0.5f;
        [SerializeField]
        protected int digit = 4;
        [SerializeField]
        protected string spritePrefix;

        /// <summary>
        /// Set through StatusValue and drawn by UpdateWidget.
        /// </summary>
        protected int statusValue;
        protected Vector3 startPosGlobal;
        protected Vector3 endPosGlobal;

        public EffectStatusView()
        {
        }

        public int StatusValue
        {
            set
            {
                statusValue = value;
            }
        }

		// 処理 -----------------------
		public override void UpdateView()
		{

		}

        public void UpdateWidget()
        {
            // Zero leaves the label text unchanged.
            if (statusValue == 0)
                return;

            UILabel label = transform.FindChild("Label").GetComponent<UILabel>();
            label.text = statusValue.ToString();
        }

        public void StartAnimation()
        {
            gameObject.SetActive(true);
            // Snaps to the start before tweening, so a replay always starts at startPos.
            this.transform.localPosition = startPos;
            HOTween.To(gameObject.transform, seconds, new TweenParms()
                .Prop("localPosition", endPos)
                .OnComplete(OnComplete)
             );
        }
        public void StartAnimationGlobalPos()
        {
            gameObject.SetActive(true);
            this.transform.position = startPosGlobal;
            HOTween.To(this.gameObject.transform, seconds, new TweenParms()
                .Prop("position", endPosGlobal)
                .OnComplete(OnComplete)
            );
        }

        public void setGlobalPositions(Vector3 start, Vector3? end = null)
        {
            // Without an end, the current world position at call time becomes the target.
            if (end == null)
                end = gameObject.transform.position;
            this.startPosGlobal = start;
            this.endPosGlobal = (Vector3) end;
        }

        /// <summary>
        /// Hides the object; overrides should call the base to keep this.
        /// </summary>
        protected virtual void OnComplete()
        {
            gameObject.SetActive(false);
        }
    }
}
