namespace App.Model
{
    /// <summary>
    /// Diamond balance received from the server. This class does not compute currency from the
    /// other two fields.
    /// </summary>
    public class DiamondCurrency : ModelBase
    {
        /// <summary>
        /// 通貨合計
        /// </summary>
        public int currency;

        /// <summary>
        /// 有料通貨
        /// </summary>
        public int paidCurrency;

        /// <summary>
        /// 無料通貨
        /// </summary>
        public int freeCurrency;
    }
}
