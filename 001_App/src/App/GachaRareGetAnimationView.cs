/*
 * Holds the "GachaCollection" bound to this view in a field, or returns early when none is bound.
 */
using UnityEngine;
using App.Model.Gacha;

namespace App
{
	namespace View
	{
		namespace Gacha
		{
			public class GachaRareGetAnimationView : ViewBase
			{
				protected GachaCollection gachaCollection;

				public override void UpdateView ()
				{
					gachaCollection = Get("GachaCollection") as GachaCollection;
					if (gachaCollection == null)
					{
						return;
					}
				}
			}
		}
	}
}
