/*
 * Answers the app-profile calls from a dictionary that all calls share, and invokes a callback
 * before each method returns. Update replaces the caller's whole entry, and Get and GetList then
 * read it back. Get reports NOT_FOUND for an absent guid, while GetList just leaves such guids
 * out. The appId arguments play no part in any lookup.
 */
using System;
using System.Collections.Generic;

namespace Sollevik
{
	/// <summary>
	/// Profiles in memory by guid; only the logged-in player's own can be written.
	/// </summary>
	public class AppProfilesMockService : IAppProfilesService
	{
		private readonly Dictionary<string, AppProfile> profiles = new Dictionary<string, AppProfile>();

		public void Get(string guid, string appId, Action<AppProfile> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			AppProfile profile;
			if (guid != null && profiles.TryGetValue(guid, out profile)) {
				onSuccess(profile);
			} else {
				onError(new Error(Error.NOT_FOUND, "no profile for " + guid));
			}
		}

		public void GetList(string[] guids, string appId, Action<ModelList<AppProfile>> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			var found = new List<AppProfile>();
			// A null array counts as empty, so TotalCount is only the number found: three guids
			// with one stored give a one-item list and TotalCount 1.
			foreach (string guid in guids ?? new string[0]) {
				AppProfile profile;
				if (guid != null && profiles.TryGetValue(guid, out profile)) {
					found.Add(profile);
				}
			}
			var list = new ModelList<AppProfile>();
			list.List = found.ToArray();
			list.TotalCount = found.Count;
			onSuccess(list);
		}

		public void Update(string level, string nickname, string url, string avatarUrl, string birthday, List<AppProfileModel.Param> paramList, Action<AppProfile> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			Session session = Service.GetService<IPlatform>().GetSession();
			if (session == null) {
				onError(new Error(Error.NOT_AUTHENTICATED, "Please login first"));
				return;
			}
			var profile = new AppProfile();
			profile.Guid = session.Guid;
			profile.AppId = session.AppId;
			profile.Level = level;
			profile.Nickname = nickname;
			profile.Url = url;
			profile.AvatarUrl = avatarUrl;
			profile.Birthday = birthday;
			profile.Params = paramList;
			// A null session guid is stored under string.Empty because Dictionary throws on a null
			// key, while the returned profile keeps Guid null.
			profiles[session.Guid ?? string.Empty] = profile;
			onSuccess(profile);
		}
	}
}
