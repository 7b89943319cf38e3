/*
 * Status effect for peco that refreshes its bound text when the move animation ends, then lets the
 * base hide the object.
 */
using UnityEngine;
using App.View.Common.Bind;

namespace App.View.Floor
{
	public class EffectPecoView : EffectStatusView
	{
        [SerializeField]
        private BindTextView text;

        public EffectPecoView()
		{
		}

        protected override void OnComplete()
        {
            // text is optional.
            if (text != null)
            {
                text.UpdateView();
            }
            base.OnComplete();
        }
    }
}
