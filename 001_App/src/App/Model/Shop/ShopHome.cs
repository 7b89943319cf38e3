/*
 * Holds shop home screen data: lines for the navigator, their avatar, and new, limited and event
 * flags for each shop section.
 */
using System;
using UnityEngine;

namespace App.Model.Shop
{
	public class ShopHome : ModelBase
	{
		public string[] lines;
		public CharacterAvatar naviAvatar;
		public StatusConsume consume;
		public StatusAvatar avatar;
		public StatusInterior interior;
		public StatusGacha gacha;

		/// <summary>
		/// Unity's integer Random.Range excludes its upper bound, so the index runs from 0 to
		/// Length-1. An empty array gives an empty string, and lines must be non-null.
		/// </summary>
		public string GetLine() {
			string line = string.Empty;
			int cntLine = lines.Length;
			if (cntLine > 0) {
				int rnd = UnityEngine.Random.Range(0, cntLine);
				line = lines[rnd];
			}
			return line;
		}

		public abstract class StatusBase {
			public bool isNew;
			public bool isLimited;
			public bool isEvent;
		}

		public class StatusConsume : StatusBase {
		}

		public class StatusAvatar : StatusBase {
		}

		public class StatusInterior : StatusBase {
		}

		public class StatusGacha : StatusBase {
		}

		public class StatusPeco : StatusBase {
		}
	}
}
