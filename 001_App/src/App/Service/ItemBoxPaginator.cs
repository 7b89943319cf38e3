/*
 * Gathers box items page by page without repeating an item_id, and holds a total count that
 * callers set.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Model.ItemBox;

namespace App.Service
{
	public class ItemBoxPaginator
	{
		protected int total;
		
		public int Total
		{
			get{ return total;}
			set{ total = value;}
		}
		
		protected List<IBoxItem> items = new List<IBoxItem>();
		
		public List<IBoxItem> Items
		{
			get{ return items;}
		}

		public void AddList(List<IBoxItem> list)
		{
			for(var i=0;i<list.Count;i++)
			{
				var existing = items.Find(a => (a.item_id == list[i].item_id));
				
				if(existing == null)
				{
					items.Add(list[i]);
				}
			}
		}
		
		public void CleanUp()
		{
			total = 0;
			
			// A new list is assigned instead of clearing the old one, so a list obtained earlier
			// from Items keeps its old entries.
			items = new List<IBoxItem>();
		}
	}
}
