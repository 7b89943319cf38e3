/*
 * A tab whose argument is "0" accepts every content; any other tab accepts contents whose item
 * category matches.
 */
using UnityEngine;
using App.Model.StarShop;
using App.View.Common.Button;

namespace App.View.StarShop
{
	public class AvatarMenuTabButtonView: MenuTabButtonView
	{
		override protected bool HasItem (StarShopContent content)
		{
			if(argument == "0")
			{
				return true;
			}
			return argument == content.GetItem().category
				;
		}
	}
	
}
