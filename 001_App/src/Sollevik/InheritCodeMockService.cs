using System;
using System.Collections.Generic;

namespace Sollevik
{
	/// <summary>
	/// Transfer codes and their passwords, in memory; none exists at first.
	/// </summary>
	public class InheritCodeMockService : IInheritCodeService
	{
		private readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
		private readonly Dictionary<string, InheritCode> codes = new Dictionary<string, InheritCode>();

		public void CreateWithPassword(string password, Action<InheritCode> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = Service.GetService<IPlatform>().GetSession();
			if (session == null) {
				onError(new Error(Error.NOT_AUTHENTICATED, "Please login first"));
				return;
			}
			var code = new InheritCode();
			code.Guid = session.Guid;
			code.AppId = session.AppId;
			code.Code = Generator.RandomString(10);
			code.Available = true;
			codes[code.Code] = code;
			passwords[code.Code] = password;
			onSuccess(code);
		}

		public void UpdatePassword(string inhertCode, string password, Action<InheritCode> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			InheritCode code;
			if (inhertCode == null || !codes.TryGetValue(inhertCode, out code)) {
				onError(new Error(Error.NOT_FOUND, "no such code: " + inhertCode));
				return;
			}
			passwords[inhertCode] = password;
			onSuccess(code);
		}
	}
}
