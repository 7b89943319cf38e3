using UnityEngine;

using App.Model.Floor.Events;

namespace App.Model.Floor
{
	/// <summary>
	/// 料理を出す
	/// </summary>
	public class SaleResponse : ModelBase
	{
        /// <summary>
        /// フロア画面用の情報
        /// </summary>
        public FirstView first_view;
		/// <summary>
		/// One entry for each sale processed in this response.
		/// </summary>
		public Sale[] sales;
		/// <summary>
		/// Timed events raised by the request. The response also carries a refreshed first view.
		/// </summary>
		public FloorEvents events;
		/// <summary>
		/// お助けがくるか
		/// </summary>
        public bool has_help;
	}
}
