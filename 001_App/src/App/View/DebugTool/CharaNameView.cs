/*
 * Debug list row that shows a character as id:name and passes that character to its controller
 * when clicked.
 */
using App.Model;
using App.Util;
using UnityEngine;
using App.View.Common;

namespace App.View.DebugTool
{
	public class CharaNameView : ListViewBase
	{
		[SerializeField] protected UILabel label;
		
		protected DebugCharacterAvatar chara;

		public override void UpdateView()
		{
		}

		public override void UpdateWidget( ModelBase model )
		{
			base.UpdateWidget( model );
			
			this.chara	= model as DebugCharacterAvatar;
			// A model of any other type leaves chara null, and this line throws.
			this.label.text = this.chara.id + ":" + this.chara.name;

		}
		public void	OnClick()
		{
			// Sent with Unity's SendMessage under the name OnCharaSelect, carrying the avatar from
			// the last UpdateWidget.
			GetController().SendMessage("OnCharaSelect", this.chara);
		}
	}
}
