/*
 * Limits a DialogMock to one direction. In Up mode it runs the base Awake and plays forward; in
 * Down mode it only calls Init and plays only in reverse, then deactivates the target. Awake first
 * activates the target so that either setup finds it active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace App.View.Tutorial
{
	public class GachaResultDialogMock : DialogMock
	{
		public enum DialogMode {
			Up,
			Down,
		}
		
		[SerializeField] private DialogMode dialogMode;
		
		protected override void Awake()
		{
			if( !target.activeSelf) target.SetActive(true);
			if(dialogMode == DialogMode.Up)
			{
				base.Awake();
			}
			else
			{
				Init();

			} 
		}
		
		public override IEnumerator Play()
		{
			if(dialogMode == DialogMode.Up)
			{
				yield return StartCoroutine(base.Play());
			}
		}
		
		public override IEnumerator PlayReverse()
		{
			if(dialogMode == DialogMode.Down)
			{
				yield return StartCoroutine(base.PlayReverse());
				target.SetActive(false);
			}
		}
	}
}
