/*
 * Plays the reward "drop" effect for a list row showing a present. Subclasses supply the present
 * type, its amount and the object the effect starts from. PlayDrop maps the type string to peco,
 * exp or diamond and asks the matching Gain manager to spawn the effect. It then runs that
 * effect's header callback as a coroutine. For exp, the cached header is first asked to reserve a
 * level-up for the gained amount.
 */
using UnityEngine;
using System.Collections.Generic;

using App.View.Common;
using App.View.Navi;

namespace App.View.My {
	public abstract class PresentItemViewBase : ListViewBase, IListView {
		[SerializeField]
		protected GainPeco gainPeco = null;
		[SerializeField]
		protected GainChefExp gainExp = null;
		[SerializeField]
		protected GainDiamond gainDiamond = null;

		private HeaderNavi header;


		protected abstract string GetPresentType();
		protected abstract int GetPresentNum();
		protected abstract GameObject GetDropTarget();


		/// <summary>
		/// Built lazily on the first PlayDrop and shared by every row; lookups are case-sensitive.
		/// </summary>
		private static Dictionary<string, int> drop_types;



		//--------------------------------
		// Widget Interface
		//--------------------------------

		public override void Awake() {
			// Cached once; it is null when no object tagged CommonHeader exists, and only the exp
			// branch checks that.
			header = (HeaderNavi)HeaderNavi.GetInstance();
		}


		//--------------------------------
		// プレゼント報酬演出
		//--------------------------------

		// ドロップ（報酬演出）
		public void PlayDrop() {
			var type = GetPresentType();

			if(type != null) {
				if(drop_types == null)
				{
					drop_types = new Dictionary<string, int>(3) {
						{"peco", 0},
						{"exp", 1},
						{"diamond", 2},
					};
				}

				int typeId;
				// Null types and types outside the table play no effect.
				if(drop_types.TryGetValue(type, out typeId)) {
					switch(typeId) {
						// ペコ
						case 0:
							Drop<GainPeco>(gainPeco, GetPresentNum());
							break;
						// 経験値
						case 1:
							if(header != null) {
								// The level-up is reserved before the exp drop starts, using the
								// same amount.
								header.TryLevelupAppoint(GetPresentNum());
							}
							Drop<GainChefExp>(gainExp, GetPresentNum());
							break;
						// ダイヤ
						case 2:
							Drop<GainDiamond>(gainDiamond, GetPresentNum());
							break;
					}
				}
			}
		}


		//--------------------------------
		// 演出初期化
		//--------------------------------

		private void Drop<T>(HeaderCurveAnimationManager manager, int value) where T : HeaderCurveAnimationManager {
			var m = manager.DropRand<T>(GetDropTarget(), value);
			// The coroutine runs through SyGlobal instead of on this row.
			SyGlobal.BeginCoroutine(m.WaitAndPlay_CallHeader(), false);
		}
	}
}
