/*
 * Base for star shop tab buttons. On the first update that finds a Contents list, a tab whose
 * HasItem test matches no content is disabled and dimmed. Clicks send the button to the controller
 * method named in methodName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using App.Controller;
using App.Model.StarShop;
using App.View.Common.Button;

namespace App.View.StarShop
{
	public abstract class MenuTabButtonView : TriggerButton
	{
		public string methodName;
		public string argument;
		
		[SerializeField]
		private UISprite background;
		
		
		private bool isUpdated = false;
		
		protected abstract bool HasItem(StarShopContent content);
		
		override public void UpdateView()
		{
			if(isUpdated)
			{
				return;
			}
			
			var list = Get("Contents") as IList;
			// Without a list, isUpdated stays false, so the check runs again on the next update.
			if ( list == null)
			{
				return;
			}
			
			var found = false;
			for(var i = 0; i < list.Count; i++)
			{
				var content = list[i] as StarShopContent;
				if( HasItem(content))
				{
					found = true;
					break;
				}
			}
			
			if(!found)
			{
				collider.enabled = false;
				
				background.color = new Color32(0, 0, 0, 128);
			}
			
			isUpdated = true;
		}

		override protected void Execute()
		{
			if (IsEnabled())
			{
				var con = GetController();
				if (con != null)
					con.SendMessage(methodName, this);
			}
		}
	}
}
