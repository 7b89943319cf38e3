/*
 * Invite-campaign reward image: it always shows the count and draws the reward. When the reward is
 * not active it shows the mask and replaces the count with a red localized success label.
 */
using UnityEngine;
using App.View.Common;

namespace App.View.Campaign
{
	public class InviteRewardImageView : RewardImageView
	{
		[SerializeField]
		protected GameObject mask = null;
		
		public void InitView( App.Model.Common.Reward reward, bool isActive, bool isAdjustTexture = false)
		{
            isShowNum = true;

            UpdateView( reward, isAdjustTexture );
            mask.SetActive( !isActive );

            if( numText != null && !isActive ) 
            {
                numText.setFontColor( TextView.FontColor.Red );
                numText.text = Localization.instance.Get( "CampaignInviteDialog_Label_Success" );
            }
		}
	}
}
