/*
 * Tracks the player's progress in a limited-time feature through a status string (none, view,
 * joined, finish), set against the period in its FeatureMaster. Join and Finish only change the
 * local status. The predicates combine that status with the master's term: joining requires none
 * or view during teaser or session, finishing requires joined once the term is finish, and play
 * requires joined during teaser or session. CreateCinemaRequest packs master and movie data into a
 * controller request. Every check other than the plain status tests reads master, so it must be
 * set before use.
 */
using App.Controller;

namespace App.Model.Feature
{
    public class FeatureBase : ModelBase
    {
        private const string STATUS_NONE = "none";
        private const string STATUS_VIEW = "view";
        private const string STATUS_JOINED = "joined";
        private const string STATUS_FINISH = "finish";

        public string status;
        public string movie_type;
        public int notice_num;
        public FeatureMaster master;

        public ControllerRequest CreateCinemaRequest()
        {
            // The array alternates key and value, forming four named parameters.
            return ControllerRequest.Create(new object[]
            {
                "cinema_type", master.type,
                "chapter_id", master.chapter_id,
                "story_id", master.story_id,
                "movie_type", movie_type
            });
        }

        public void Join()
        {
            this.status = FeatureBase.STATUS_JOINED;
        }

        public void Finish()
        {
            this.status = FeatureBase.STATUS_FINISH;
        }

        public bool CanJoin()
        {
            // A feature already joined or finished cannot be joined again, and a feature in the
            // finish or close term cannot be joined at all.
            return (IsNone() || IsView()) && master.IsTeaserOrSession();
        }

        public bool CanFinish()
        {
            return IsJoined() && master.IsFinish();
        }

        public bool IsDisplayIcon()
        {
            // The icon stays visible after the session ends for players who joined or finished.
            return (master.IsTeaserOrSession() || IsJoined() || IsFinish());
        }

        public bool IsPlayable()
        {
            return (master.IsTeaserOrSession() && IsJoined());
        }

        public bool IsNone()
        {
            return (status == FeatureBase.STATUS_NONE);
        }
        
        public bool IsView()
        {
            return (status == FeatureBase.STATUS_VIEW);
        }

        public bool IsJoined()
        {
            return (status == FeatureBase.STATUS_JOINED);
        }

        public bool IsFinish()
        {
            return (status == FeatureBase.STATUS_FINISH);
        }

        public bool HasNotice()
        {
            return (notice_num > 0);
        }
    }
}
