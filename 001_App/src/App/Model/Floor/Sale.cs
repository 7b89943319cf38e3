using UnityEngine;

using App.Model.Floor.Events;

namespace App.Model.Floor
{
    /// <summary>
    /// 販売の結果
    /// </summary>
    public class Sale : ModelBase
    {
        /// <summary>
        /// 店の利益
        /// </summary>
        public int         profit;

        /// <summary>
        /// 消費したスタミナ
        /// </summary>
		public int         consume_stamina;

        /// <summary>
        /// The tables as they stand after this sale.
        /// </summary>
        public Table[]     tables;

        /// <summary>
        /// The visitor who accompanies the sale.
        /// </summary>
        public FloorVisitor visitor;
    }
}
