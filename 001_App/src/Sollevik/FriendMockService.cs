/*
 * Keeps friend records in one list for the service's lifetime and answers each call through its
 * callbacks before returning. Add stamps each record with the current session's guid as its owner.
 * Find matches FriendGuid alone, whatever the owner, and so do Add's duplicate check, Get and
 * Remove, which all use it. GetList is the only call that filters by owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sollevik
{
	/// <summary>
	/// The logged-in player's platform friends, in memory; nobody is a friend at first.
	/// </summary>
	public class FriendMockService : IFriendService
	{
		private readonly List<Friend> friends = new List<Friend>();

		public void Add(string friendId, Action<Friend> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			Session session = Service.GetService<IPlatform>().GetSession();
			if (session == null) {
				onError(new Error(Error.NOT_AUTHENTICATED, "Please login first"));
				return;
			}
			if (Find(friendId) != null) {
				onError(new Error(Error.ALREADY_EXISTS, "already a friend: " + friendId));
				return;
			}
			var friend = new Friend();
			friend.Guid = session.Guid;
			friend.FriendGuid = friendId;
			friend.Apps = new Dictionary<string, object>();
			friend.Externals = new Dictionary<string, object>();
			friends.Add(friend);
			onSuccess(friend);
		}

		public void Get(string friendId, Action<Friend> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			Friend friend = Find(friendId);
			if (friend == null) {
				onError(new Error(Error.NOT_FOUND, "not a friend: " + friendId));
			} else {
				onSuccess(friend);
			}
		}

		public void Remove(string friendId, Action<Delete> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			Friend friend = Find(friendId);
			if (friend == null) {
				onError(new Error(Error.NOT_FOUND, "not a friend: " + friendId));
				return;
			}
			friends.Remove(friend);
			var delete = new Delete();
			// DelDate is local time to the second, not UTC.
			delete.DelDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			onSuccess(delete);
		}

		/// <summary>
		/// filter is not understood here; every friend of guid is listed.
		/// </summary>
		public void GetList(string guid, int limit, int offset, string filter, Action<ModelList<Friend>> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			var all = friends.Where(f => f.Guid == guid).ToList();
			var list = new ModelList<Friend>();
			// A negative offset counts as 0, and a limit of 0 or less returns everything after the
			// offset: five friends with offset 3 and limit 10 give the last two, with TotalCount
			// still 5.
			list.List = all.Skip(Math.Max(offset, 0)).Take(limit > 0 ? limit : all.Count).ToArray();
			list.TotalCount = all.Count;
			onSuccess(list);
		}

		private Friend Find(string friendId)
		{
			return friends.FirstOrDefault(f => f.FriendGuid == friendId);
		}
	}
}
