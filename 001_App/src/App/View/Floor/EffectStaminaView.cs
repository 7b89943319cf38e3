/*
 * Status effect for stamina that keeps a serialized scale reference and on completion only does
 * what the base does, which is to hide the object.
 */
using UnityEngine;
using App.Model;
using App.Controller;
using App.View;
using App.View.Common.Bind;

namespace App.View.Floor
{
	public class EffectStaminaView : EffectStatusView
	{
        [SerializeField]
        private BindScaleView scale;

        public EffectStaminaView()
		{
		}

        protected override void OnComplete()
        {
            base.OnComplete();
        }
    }
}
