/*
 * Stamp comment row: it loads the image for stamp_id from the Stamp directory through the
 * zipped-texture view and fits the collider to the widget bounds, while UpdateStamp only reloads
 * the image.
 */
using UnityEngine;
using App.View.Common.Bind;

public class BbsStampView : BbsCommentViewBase
{
    [SerializeField]
    public BindZippedTextureView _stamp;

    public void UpdateStamp( App.Controller.ControllerBase controller, BbsComment data )
    {
        _stamp.UpdateView( "Stamp", data.stamp_id.ToString() );
    }

    public override void UpdateWidget( App.Controller.ControllerBase controller, BbsComment data )
    {
        base.UpdateWidget( controller, data );
        _stamp.UpdateView( "Stamp", data.stamp_id.ToString() );

        Bounds b = NGUIMath.CalculateRelativeWidgetBounds( transform );
        _col.size = b.size;
        _col.center = b.center;
    }
}
