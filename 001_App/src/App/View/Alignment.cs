/*
 * Lays out the children of this game object in a row or column. RePosition gathers the children
 * into targetChildren, and PositionAdjustment then places each one from this object's local
 * position, stepping by width and height along the chosen axes. Start runs the layout once with
 * the active children only. Call RePosition again to lay them out after children are added,
 * removed or toggled.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Util;

namespace App.View {
	public class Alignment : MonoBehaviour {
		public TypeHorizontal typeHorizontal;
		public TypeVertical typeVertical;
		public int width = 0;
		public int height = 0;

		public enum TypeHorizontal {
			Empty,
			Center,
			Left,
			Right
		}
		public enum TypeVertical {
			Empty,
			Center,
			Top,
			Bottom
		}

		/// <summary>
		/// Filled by either RePosition overload just before PositionAdjustment reads it; nothing
		/// else sets it, so PositionAdjustment must not run first.
		/// </summary>
		private List<Transform> targetChildren;
		// Use this for initialization
		void Start () {
			RePosition(true);
		}

		public void RePosition() {
			targetChildren = CommonFunc.GetAllChild<Transform>(this.gameObject);
			PositionAdjustment();
		}
		/// <summary>
		/// Lays out only children whose active state matches isActive, which is how Start uses it
		/// with true.
		/// </summary>
		public void RePosition(bool isActive) {
			targetChildren = CommonFunc.GetActivityChild<Transform>(this.gameObject, isActive);
			PositionAdjustment();
		}

		private void PositionAdjustment() {
			int i = 0;
			foreach(Transform temp in targetChildren) {
				// Every child first starts at this object's local position, and each enabled axis
				// then offsets from there.
				temp.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);

				if(typeHorizontal != TypeHorizontal.Empty) {
					// width / 2 is integer division, so a width of 5 gives a step of 2. Center
					// example with 3 children and width 100: the pivot is 100, so the children
					// land at x-100, x and x+100.
					float tmpPivotW = (targetChildren.Count - 1) * (width / 2);
					float tmpW = i * width;

					if(typeHorizontal == TypeHorizontal.Center) {
						temp.localPosition = new Vector3(temp.localPosition.x - tmpPivotW, temp.localPosition.y, temp.localPosition.z);
						temp.localPosition = new Vector3(temp.localPosition.x + tmpW, temp.localPosition.y, temp.localPosition.z);
					}
					if(typeHorizontal == TypeHorizontal.Left) {
						// Left grows rightward by i*width and Right grows leftward; below, Top
						// grows downward and Bottom upward.
						temp.localPosition = new Vector3(temp.localPosition.x + tmpW, temp.localPosition.y, temp.localPosition.z);
					}
					if(typeHorizontal == TypeHorizontal.Right) {
						temp.localPosition = new Vector3(temp.localPosition.x - tmpW, temp.localPosition.y, temp.localPosition.z);
					}
				}
				
				if(typeVertical != TypeVertical.Empty) {
					float tmpPivotH = (targetChildren.Count - 1) * (height / 2);
					float tmpH = i * height;
					
					if(typeVertical == TypeVertical.Center) {
						temp.localPosition = new Vector3(temp.localPosition.x, temp.localPosition.y - tmpPivotH, temp.localPosition.z);
						temp.localPosition = new Vector3(temp.localPosition.x, temp.localPosition.y + tmpH, temp.localPosition.z);
					}
					if(typeVertical == TypeVertical.Top) {
						temp.localPosition = new Vector3(temp.localPosition.x, temp.localPosition.y - tmpH, temp.localPosition.z);
					}
					if(typeVertical == TypeVertical.Bottom) {
						temp.localPosition = new Vector3(temp.localPosition.x, temp.localPosition.y + tmpH, temp.localPosition.z);
					}
				}
				i++;
			}
		}
	}
}
