/*
 * Keeps process-wide friend-list counters, a cached list of recommended friends, and one changed
 * flag per counter. Initialize drops the recommendation cache and sets every counter flag. Each
 * Init method stores a fetched count and clears its flag. Accept, Remove, Request, Cancel and the
 * other action methods adjust counts locally and set the flags again, so callers can tell which
 * counts have moved since they were last stored.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Model.FriendList;

namespace App.Controller.FriendList
{
    using Friend = App.Model.FriendList.Friend;

    public static class FriendListManager
    {
        /// <summary>
        /// Value reported by missingRecommendCount while no recommendations are loaded.
        /// </summary>
        private const int RECOMMEND_COUNT = 50;

        public static int friendCount { get; private set; }
        public static int recommendCount { get; private set; }
        public static int requestCount { get; private set; }
        /// <summary>
        /// A change of value is also written to num_waiting of the own user, so InitWaitCount,
        /// Accept and RejectAll keep that field in step; assigning the same value writes nothing
        /// there.
        /// </summary>
        public static int waitCount { get { return _waitCount; } private set { if (_waitCount != value) { Global.UserService.OwnUser.num_waiting = value; } _waitCount = value; } } private static int _waitCount;
        public static int facebookCount { get; private set; }
        public static List<App.Model.FriendList.Friend> recommendList;
        /// <summary>
        /// recommendCount changes only in AddRecommendList, so this equals the entries removed
        /// since the last add; e.g. 20 added then 3 removed gives 3.
        /// </summary>
        public static int missingRecommendCount { get { return recommendList == null ? RECOMMEND_COUNT : recommendCount - recommendList.Count; } }
        public static bool isFriendCountChanged		{ get; private set; }
        public static bool isRequestCountChanged	{ get; private set; }
        public static bool isWaitCountChanged		{ get; private set; }
        public static bool isFacebookCountChanged	{ get; private set; }
        public static bool isBulkAccept             { get; set; }
        /// <summary>
        /// True while nothing is loaded or after any removal, because RemoveRecommendList shrinks
        /// the list but leaves recommendCount alone.
        /// </summary>
        public static bool isRecommendCountChenged { get { return recommendList == null ? true : recommendList.Count != recommendCount; } }

        public static void Initialize()
        {
            recommendList = null;
            isFriendCountChanged		= true;
            isRequestCountChanged		= true;
            isWaitCountChanged			= true;
            isFacebookCountChanged		= true;
        }

        public static void InitFriendCount(int count)
        {
            friendCount = count;
            isFriendCountChanged = false;
        }
        public static void InitRequestCount(int count)
        {
            requestCount = count;
            isRequestCountChanged = false;
        }
        public static void InitWaitCount(int count)
        {
            waitCount = count;
            isWaitCountChanged = false;
        }
        public static void InitFacebookCount(int count)
        {
            facebookCount = count;
            isFacebookCountChanged = false;
        }

        /// <summary>
        /// The first call copies the incoming list into a new one and later calls append to it, so
        /// pages accumulate until Initialize clears the cache.
        /// </summary>
        public static void AddRecommendList(List<App.Model.FriendList.Friend> list)
        {
            if (recommendList == null)
            {
                recommendList = new List<Friend>(list);
            }
            else
            {
                recommendList.AddRange(list);
            }
            recommendCount = recommendList.Count;
        }

        public static void RemoveRecommendList(int uid)
        {
            if (recommendList == null)
            {
                return;
            }

            // Only the first entry with a matching uid is removed; an unknown uid leaves the list
            // unchanged.
            Friend friend = recommendList.Find(o => o.uid == uid);
            if (friend != null)
            {
                recommendList.Remove(friend);
            }
        }

        /// <summary>
        /// Changes no counter; it only records the bulk accept and flags the friend count.
        /// </summary>
        public static void BulkAccept()
        {
            isBulkAccept = true;

            isFriendCountChanged = true;
        }

        public static void Accept()
        {
            friendCount++;
            // A count already at zero stays at zero; AcceptFacebook, Remove and Cancel use the
            // same guard.
            if (waitCount > 0) waitCount--;

            isFriendCountChanged = true;
            isWaitCountChanged = true;
        }

        public static void AcceptFacebook()
        {
            friendCount++;
            if (facebookCount > 0) facebookCount--;
            isFriendCountChanged = true;
            isFacebookCountChanged = true;
        }

        public static void RejectAll()
        {
            // Goes through the waitCount setter, so num_waiting of the own user becomes 0 as well.
            waitCount = 0;
            isWaitCountChanged = true;
        }

        public static void Remove()
        {
            if (friendCount > 0) friendCount--;
            
            isFriendCountChanged = true;
        }

        public static void Request()
        {
            requestCount++;
            
            isRequestCountChanged = true;
        }

        public static void Cancel()
        {
            if (requestCount > 0) requestCount--;

            isRequestCountChanged = true;
        }
    }
}
