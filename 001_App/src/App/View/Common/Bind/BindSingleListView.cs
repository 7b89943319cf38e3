/*
 * Rebuilds a grid of item prefabs from the list bound at BindPath, with one child per element,
 * each filled through its ListViewBase. A cached copy of the last drawn list lets UpdateModels
 * skip the rebuild when the new list holds the same elements. After each rebuild, the UIGrid on
 * this object lays the children out.
 */
using UnityEngine;
using App.Model;
using System.Collections;
using App.View.Common.Bind;
using System.Collections.Generic;
using System;

namespace App.View.Common.Bind
{
	public class BindSingleListView : BindSingleView
	{
		[SerializeField] protected GameObject itemPrefab;
		
		/// <summary>
		/// Holds a copy of the last drawn list rather than the list itself, so later changes to the
		/// bound list still compare as different.
		/// </summary>
		protected IList cacheModels;
		
		public override void Awake ()
		{
			base.Awake ();
			ClearChild ();
		}
		
		public override void UpdateView ()
		{
			IList models = Get (BindPath) as IList;
			UpdateModels (models);
		}
		
		public void UpdateModels (IList models)
		{
			if (CheckModels (models) == false) {
				return;
			}
			
			ClearChild ();
			for (int i = 0; i < models.Count; i++) {
				GameObject go = NGUITools.AddChild (gameObject, itemPrefab);
				NGUITools.SetLayer(go, this.gameObject.layer);
				ListViewBase item = go.GetComponent<ListViewBase> ();
				if (item == null) {
					continue;
				}
				item.UpdateWidget (models [i] as ModelBase);
				if (go.activeSelf == false) {
					go.SetActive (true);
				}
			}
			GetComponent<UIGrid> ().Reposition ();
			
			cacheModels = CopyModels (models);
		}
		
		public void ClearChildrenForce ()
		{
			ClearChild ();
		}
		
		/// <summary>
		/// True means rebuild. A null list returns false and keeps the current children. Only count
		/// and membership are compared, so [B,A] against a cache of [A,B] counts as unchanged, and
		/// so does [A,A] against [A,B].
		/// </summary>
		private bool CheckModels (IList models)
		{
			if (models == null) {
				return false;
			}
			
			if (models.Count == 0) {
				cacheModels = null;
				ClearChild();
				return false;
			}
			
			if (cacheModels == null) {
				return true;
			}
			
			if (models.Count != cacheModels.Count) {
				return true;
			}
			
			List<ModelBase> models2 = CopyModels(models);
			
			List<ModelBase> result = models2.FindAll (cacheModels.Contains);
			if(models.Count != result.Count) {
				return true;
			}
			
			return false;
		}
		
		private List<ModelBase> CopyModels (IList models)
		{
			ModelBase[] modelArray = new ModelBase[ models.Count ];
			models.CopyTo( modelArray , 0 );
			return new List<ModelBase>( modelArray );
		}
	}
}
