/*
 * List row for one invite-campaign reward tier. From the InviteReward model and a bound InvitedNum
 * value it decides whether the tier is still ahead, then fills the step label, the reward image
 * and the plate color to match.
 */
using UnityEngine;
using App.Controller;
using App.View.Common;
using App.Model.Campaign;
using App.Model.Common;
using App.Util;

namespace App.View.Campaign
{
	public class InviteRewardItemView :
    ListViewBase,
    IListView
	{
		[SerializeField]
		protected TextView name = null;
		
		[SerializeField]
		protected InviteRewardImageView image = null;

		[SerializeField]
		protected TextView num = null;
		
		[SerializeField]
		protected UISprite plate = null;
		
		protected InviteReward reward = null;
		
		public override void UpdateWidget( Model.ModelBase model )
		{
			bool activeFlag = true;
			this.model = model;
            reward = model as InviteReward;

			int? invitedNum = Get( "InvitedNum" ) as int?;
			if( invitedNum != null ) 
			{
				// A tier stays active while its step is above the invited count; e.g. step 3 with
				// 3 invited gives false, so the tier shows as reached. Without InvitedNum every
				// tier stays active.
				activeFlag = reward.step > invitedNum.Value;
			}

			if( name != null )
			{
                name.text = string.Format( Localization.instance.Get( "CampaignInviteDialog_Label_Where" ), reward.step );
			}

            if (image != null)
            {
                
                // Copies the tier's id, type name and count into a common Reward so the shared
                // image view can draw it.
                Reward preReward = new Reward
                {
                    id = reward.reward_id.ToString(),
                    type = reward.GetRewardTypeName(),
                    num = reward.reward_num,
                };

                image.InitView(preReward, activeFlag);
            }

            if (plate != null)
            {
                // Green plate for tiers not yet reached, red for reached ones.
                if (activeFlag)
                {
                    plate.color = new Color(90 / 255.0f, 181 / 255.0f, 134 / 255.0f);
                }
                else
                {
                    plate.color = new Color(225 / 255.0f, 50 / 255.0f, 50 / 255.0f);
                }
            }
		}
	}
}
