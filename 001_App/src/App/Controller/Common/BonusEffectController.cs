/*
 * Shows one rank effect out of an array of objects; Initialize hides them all first.
 */
using UnityEngine;

namespace App.Controller.Common
{
	public class BonusEffectController : MonoBehaviour
	{
		public GameObject[] rankEffect;

		public BonusEffectController()
		{
		}

		public void Initialize()
		{
			for (int i = 0; i < rankEffect.Length; ++i)
			{
				rankEffect[i].SetActive(false);
			}
		}

		public void SetRankEffect(int rankNum)
		{
			// Rank 1 maps to index 0; a rank of 0 or below also uses index 0.
			rankEffect[(rankNum > 0) ? rankNum - 1 : 0].SetActive(true);
		}
	}
}
