/*
 * Sets a render queue of 3000 plus depth on the base sprite and on each active icon's material.
 */
using UnityEngine;

namespace App.View.Common.Bind {
public class FriendAvatarView : AvatarViewBase
{
	[SerializeField]
	protected UITexture[] icons;
	public override void UpdateRenderQueue(int depth)
	{
		// For example, depth 5 gives queue 3005; icons that are inactive in the hierarchy keep
		// their previous queue.
		var rq = 3000 + depth;
		ssSprite.UpdateRenderQueue(rq);

		if (icons.Length > 0) {
			foreach(var i in icons) {
				if (!i.gameObject.activeInHierarchy) continue;
				i.material.renderQueue = rq;
			}
		}

	}
}
}//end namespace
