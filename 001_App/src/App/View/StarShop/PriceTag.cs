/*
 * Shows a caption and the bronze, silver and gold prices of a star shop content on four labels;
 * Reset blanks all four.
 */
using UnityEngine;
using App.Model.StarShop;

namespace App.View.StarShop {
	public class PriceTag : MonoBehaviour
	{
		[SerializeField]
		private UILabel label;
		
		[SerializeField]
		private UILabel bronze;
		
		[SerializeField]
		private UILabel silver;
	
		[SerializeField]
		private UILabel gold;
		
		public void UpdateTag(string label, StarShopContent content)
		{
			this.label.text = label;
			this.bronze.text = content.bronze.ToString();
			this.silver.text = content.silver.ToString();
			this.gold.text = content.gold.ToString();
		}
		
		/// <summary>
		/// Unity also calls a method named Reset when the component is reset in the editor.
		/// </summary>
		public void Reset()
		{
			this.label.text = string.Empty;
			this.bronze.text = string.Empty;
			this.silver.text = string.Empty;
			this.gold.text = string.Empty;
		}
	}
}
