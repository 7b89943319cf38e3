/*
 * Reuses the whole feed flow for friends' activity, swapping in a SocialFriendFeedService and
 * never requesting an unread count.
 */
namespace App.Controller {
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    using App.Controller;
    using App.Controller.Common;
    using App.Service;
    using App.Model;

    public class SocialFriendFeedController : SocialFeedController {
        /// <summary>
        /// Hides the base static field, so the friend service is kept apart from the own-feed
        /// service. Base code reaches it only through the overridden GetService.
        /// </summary>
        protected static SocialFeedService _feedService;

        public SocialFriendFeedController()
            : base() {
        }
        public override SocialFeedService GetService() {
            if (_feedService == null) {
                _feedService = new SocialFriendFeedService();
            }
            return _feedService;
        }
        // 未読件数の取得
        protected override IEnumerator GetUnreadNum() {
            yield break;
        }
    }
}
