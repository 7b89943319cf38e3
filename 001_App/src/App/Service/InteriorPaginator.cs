/*
 * Collects box items from successive pages, one per item_id, beside a total that callers set;
 * CleanUp empties both.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Model.ItemBox;

namespace App.Service
{
	public class InteriorPaginator
	{
		protected int total;
		
		public int Total
		{
			get{ return total;}
			set{ total = value;}
		}

		public List<IBoxItem> items = new List<IBoxItem>();

		public List<IBoxItem> Items
		{
			get{ return items;}
		}

		public void AddList(List<IBoxItem> list)
		{
			for(var i=0;i<list.Count;i++)
			{
				// The first entry for an item_id is kept. Repeats within the same list are also
				// dropped, because items grows inside the loop.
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
			
			items = new List<IBoxItem>();
		}
	}
}
