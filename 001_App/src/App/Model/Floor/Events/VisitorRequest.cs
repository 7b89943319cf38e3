namespace App.Model.Floor.Events
{
	/// <summary>
	/// A visitor's request for a condiment: the item, how many, and whether the player now has
	/// enough to answer.
	/// </summary>
	public class VisitorRequest : ModelBase
	{
		//要求
		public Condiment condiment;
		/// <summary>
		/// The number of condiments required.
		/// </summary>
		public int       num;
		
		//メッセージ
		public string    request_message;

		//返答可能になったか
		public bool      is_enough_condiment;

		/// <summary>
		/// メッセージ詳細
		/// </summary>
		public Messages messages;

		/// <summary>
		/// 人気度詳細
		/// </summary>
		public Popular popular;
	}

	/// <summary>
	/// Request text and response text; both stay null when absent.
	/// </summary>
	public class Messages
	{
		/// <summary>
		/// 要求
		/// </summary>
		public string request = null;
		/// <summary>
		/// 返答
		/// </summary>
		public string response = null;
	}

	/// <summary>
	/// Changes in popularity, which can be negative, split into the part from talk and the part
	/// from the condiment.
	/// </summary>
	public class Popular
	{
		/// <summary>
		/// 会話で増減した人気度
		/// </summary>
		public int talk = 0;
		/// <summary>
		/// 調味料で増減した人気度
		/// </summary>
		public int condiment = 0;
	}
}
