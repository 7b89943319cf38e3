/*
 * Holds the master data for a limited-time feature: its kind (recipe, raid, castle), its current
 * term, cinema ids and display content. The term moves through teaser, session, finish and close.
 * ForwardTerm advances it one step, and Close jumps straight to close. FeatureBase reads
 * IsTeaserOrSession and IsFinish to decide what a player may do. GetWebViewPath builds a relative
 * web view path keyed by the feature id.
 */
using System.Collections.Generic;
using App.Model.Master;
using App.Model.Myrstn;
using App.Util;
using UnityEngine;

namespace App.Model.Feature
{
    public class FeatureMaster : ModelBase
    {
        public const string TYPE_RECIPE = "recipe";
        public const string TYPE_RAID = "raid";
        public const string TYPE_CASTLE = "castle";

        private const string TERM_TEASER = "teaser";
        private const string TERM_SESSION = "session";
        private const string TERM_FINISH = "finish";
        private const string TERM_CLOSE = "close";

        public int id;
        public string type;
        public string term;
        public string description;
        public bool has_cinema;
        public int chapter_id;
        public int story_id;
        public string image_url;
        public CharacterAvatar chara;
        public string chara_message;
        public List<Banner> banner_list;
        public int remain_session;
        public int remain_finish;
        public int remain_close;

        #region Property

        public bool hasCinema
        {
            get { return has_cinema; }
        }

        #endregion

        public void Close()
        {
            term = TERM_CLOSE;
        }

        public bool IsRecipe()
        {
            // Type checks lower-case the stored value, so "Recipe" matches; term checks compare
            // exactly. A null type throws NullReferenceException here.
            return (type.ToLower() == TYPE_RECIPE);
        }

        public bool IsRaid()
        {
            return (type.ToLower() == TYPE_RAID);
        }

        public bool IsCastle()
        {
            return (type.ToLower() == TYPE_CASTLE);
        }

        public bool IsTeaserOrSession()
        {
            return (IsTeaser() || IsSession());
        }

        public bool IsTeaser()
        {
            return (term == TERM_TEASER);
        }

        public bool IsSession()
        {
            return (term == TERM_SESSION);
        }

        public bool IsFinish()
        {
            return (term == TERM_FINISH);
        }

        public bool IsClose()
        {
            return (term == TERM_CLOSE);
        }

        public bool HasBanner()
        {
            // Both a null list and an empty list count as having no banner.
            return (this.banner_list != null && this.banner_list.Count > 0);
        }

        public void ForwardTerm()
        {
            // Teaser becomes session, session becomes finish, finish becomes close. A term that is
            // already close, or any unknown term, is left unchanged.
            if (IsTeaser())
            {
                term = TERM_SESSION;
            }
            else if (IsSession())
            {
                term = TERM_FINISH;
            }
            else if (IsFinish())
            {
                term = TERM_CLOSE;
            }
        }

        /// <summary>
        /// Action用パスの取得
        /// </summary>
        public string GetWebViewPath(string action = "index")
        {
            // For example, with id 12 and the default action, this returns
            // "/webview/feature/index?feature_id=12".
            return string.Format("/webview/feature/{0}?feature_id={1}", action, id);
        }
    }
}
