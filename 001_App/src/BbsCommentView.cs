/*
 * Text comment bubble: the background is as tall as the message label, at least _minSize.y, plus
 * _margin above and below. The delete button goes near the bubble's top corner on the side chosen
 * by comparing post_by with uid, and the collider is fitted to the resulting widget bounds. The
 * row deactivates itself when its renderer becomes invisible.
 */
using UnityEngine;
using System.Collections;

public class BbsCommentView : BbsCommentViewBase
{
	public UILabel MsgLabel;
	public Vector2 _minSize;
	public int _margin;

	public UISprite _spBackground;

	private IEnumerator OnBecameInvisible()
	{
		gameObject.SetActive(false);
		yield return null;
	}
	
	//Renderer became visible
	private IEnumerator OnBecameVisible()
	{
		yield return null;
	}

	public override void UpdateWidget( App.Controller.ControllerBase controller, BbsComment data )
	{
		base.UpdateWidget( controller, data );

		MsgLabel.text = data.message;
		_spBackground.height = Mathf.Max( ( int )MsgLabel.CalculateBounds().size.y, ( int )_minSize.y ) + _margin * 2;

		int isRight = ( data.post_by != data.uid ) ? 1 : -1;
		_goBtnDelete.transform.localPosition = _spBackground.transform.localPosition + Vector3.up * 30f + Vector3.right * _spBackground.width * 0.5f * isRight + Vector3.left * 30f * isRight;

		Bounds b = NGUIMath.CalculateRelativeWidgetBounds( transform );
		_col.size = b.size;
		_col.center = b.center;
	}
}
