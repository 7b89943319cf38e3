using System;

namespace Sollevik
{
	/// <summary>
	/// The player's acceptance of the terms, in memory: nothing is accepted until Agree.
	/// </summary>
	public class TermsMockService : ITermsService
	{
		private bool agreed;

		public void GetStatus(Action<Terms> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			onSuccess(CurrentTerms());
		}

		/// <summary>
		/// The terms dialog shows the terms of use and the privacy policy; agreeing accepts both.
		/// </summary>
		public void Agree(Action<Terms> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			agreed = true;
			onSuccess(CurrentTerms());
		}

		private Terms CurrentTerms()
		{
			var terms = new Terms();
			terms.App = agreed;
			terms.Privacypolicy = agreed;
			return terms;
		}
	}
}
