/*
 * Models the result of a shop purchase: payment mode, any error text, and per-currency paid, total
 * and shortage figures. createInstanceForCheck builds a local pre-check from the user's balances
 * and the fees, so a purchase can be judged before any request. Its isShort field is set if either
 * currency falls short, and each BuyResult's own isShort method reports its currency alone.
 */
namespace App.Model.Shop
{
    public class ShopBuy : ModelBase
    {
	    public const string BUY_TYPE_NONE = "none";
	    public const string BUY_TYPE_PECO = "peco";
	    public const string BUY_TYPE_DIAMOND = "diamond";
	    public const string BUY_TYPE_MIXED = "mixed";

	    public string type;
	    public string buyType;
	    public bool isShort;
	    public BuyResultDiamond diamond;
	    public BuyResultPeco peco;
	    public string error;

	    /// <summary>
	    /// A purchase succeeds only when there is no error text and no shortage.
	    /// </summary>
	    public bool isSuccess() {
		    return (!isError() && !isShort);
	    }

	    /// <summary>
	    /// A null error and an empty error both count as no error.
	    /// </summary>
	    public bool isError() {
		    return (error != null && error.Length > 0);
	    }

	    public abstract class BuyResultBase 
	    {
		    public int paid;
		    public int total;
		    public int shortage;

		    public bool isShort() {
			    return (shortage > 0);
		    }
	    }

	    public class BuyResultDiamond :BuyResultBase {

	    }

	    public class BuyResultPeco : BuyResultBase
	    {

	    }
    
	    /// <summary>
	    /// Fees of zero mean that currency is not charged. Both positive gives mixed, one positive
	    /// gives that currency, neither gives none.
	    /// </summary>
	    public static ShopBuy createInstanceForCheck(User user, int feeDiamond=0, int feePeco=0) {
		    ShopBuy instance = new ShopBuy();
		    instance.diamond = new BuyResultDiamond();
		    instance.peco = new BuyResultPeco();
		    instance.error = null;
		    instance.isShort = false;
		    instance.diamond.paid = 0;
		    instance.peco.paid = 0;
		    instance.diamond.total = user.diamond;
		    instance.peco.total = user.peco;
		    instance.buyType = BUY_TYPE_NONE;
		    if (feeDiamond > 0 && feePeco > 0) {
			    instance.buyType = BUY_TYPE_MIXED;
		    }  else if (feeDiamond > 0) {
			    instance.buyType = BUY_TYPE_DIAMOND;
		    } else if (feePeco > 0) {
			    instance.buyType = BUY_TYPE_PECO;
		    }
    		
		    if (feeDiamond > 0 && !user.hasEnoughDiamond(feeDiamond)) {
			    instance.isShort = true;
			    // A shortage is only written when the user lacks enough, so it otherwise stays 0.
			    // With a fee of 50 and 30 held, the shortage is 20.
			    instance.diamond.shortage = feeDiamond - user.diamond;
		    }
		    if (feePeco > 0 && !user.hasEnoughPeco(feePeco)) {
			    instance.isShort = true;
			    instance.peco.shortage = feePeco - user.peco;
		    }
		    return instance;
    	 
	    }
    }
}
