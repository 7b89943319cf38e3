/*
 * Shows one star coin exchange entry as a list row, with its name and point value on two labels,
 * and sends that entry to the controller's OnExchange handler when the row is clicked.
 */
#region --------------- Assembly, Namespace ---------------
using UnityEngine;
using System.Collections.Generic;

using App.Model;
using App.Model.StarCoin;
using App.View.Common.Button;
using App.Controller.StarCoin;
#endregion

namespace App.View.StarCoin
{
/// <summary>
///  StarCoin Exchange List Item View Class
/// </summary>
public class ExchangeItemView : ListViewBase, IListView {

	#region --------------- Class Variables ---------------
	[SerializeField] private UILabel label;
	[SerializeField] private UILabel point;
	#endregion

	#region --------------- Private Variables ---------------
	private StarCoinExchange exchange;
	#endregion

	#region --------------- Update Method(s) ---------------
	public override void UpdateWidget(ModelBase model) {
		base.UpdateWidget(model);
		// A model of any other type casts to null, and the label assignments below would then
		// throw.
		exchange = model as StarCoinExchange;
		this.label.text = exchange.name;
		this.point.text = exchange.point.ToString();
	}
	#endregion
	
	#region --------------- Event Method(s) ---------------
	private void OnClick() {
		GetController().SendMessage("OnExchange", exchange);
	}
	#endregion
}
}
