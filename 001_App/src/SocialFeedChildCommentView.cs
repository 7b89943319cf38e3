/*
 * Child-comment row that keeps its controller as a SocialFeedChildDialogController in its own
 * field; the base cxv field is not set by this override.
 */
using UnityEngine;
using App.Controller;

/// <summary>
/// コメント詳細用
/// </summary>
public class SocialFeedChildCommentView : SocialFeedCommentView {
	protected SocialFeedChildDialogController controller;

	public override void SetController(ControllerBase controller)
	{
		this.controller = controller as SocialFeedChildDialogController;
	}
}
