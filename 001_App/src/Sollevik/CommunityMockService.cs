using System;

namespace Sollevik
{
	/// <summary>
	/// The community screen's open state, in memory.
	/// </summary>
	public class CommunityMockService : ICommunityService
	{
		private bool opened;

		public void Open(Action<Model> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			opened = true;
			onSuccess(new Model());
		}

		public void Close()
		{
			Logger.Trace();
			opened = false;
		}
	}
}
