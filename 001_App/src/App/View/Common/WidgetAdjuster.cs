/*
 * Sizes and places an NGUI widget for the ObjectAdjuster base, also in edit mode. Initialize
 * caches the UIWidget, Adjust copies one axis of a size onto its height or width, and Calc turns a
 * rect into an anchor point that follows the widget's pivot along the aligned axis.
 */
using UnityEngine;

namespace App.View.Common
{
    [ExecuteInEditMode]
    public class WidgetAdjuster : ObjectAdjuster
    {
        UIWidget mWidget;

        protected override void Initialize()
        {
            if( this.mWidget == null )
            {
                // Calc reads mWidget with no null check, so Initialize has to run before Calc;
                // only Adjust tolerates a missing widget.
                this.mWidget = GetComponent< UIWidget >();
            }
        }

        protected override void Adjust( Vector3 size )
        {
            if( this.mWidget != null )
            {
                if( this.alignment == Alignment.Vertical )
                {
                    // Example: a size.y of -37.6 gives height 37, because the sign is dropped and
                    // the fraction floored.
                    this.mWidget.height = Mathf.FloorToInt( Mathf.Abs( size.y ) );
                }
                else if( this.alignment == Alignment.Horizontal )
                {
                    this.mWidget.width = Mathf.FloorToInt( Mathf.Abs( size.x ) );
                }
            }
        }

        protected override Vector3 Calc( Rect mRect )
        {
            // The rect's midpoint, kept on the other axis and for pivots in the middle row or
            // column.
            float xx = ( mRect.xMin + mRect.xMax ) / 2;
            float yy = ( mRect.yMin + mRect.yMax ) / 2;

            Vector3 result = new Vector3( xx, yy, 0 );

            if( this.alignment == Alignment.Vertical )
            {
                result.x = xx;//pivotでの調整をやめた。

                if( this.mWidget.pivot == UIWidget.Pivot.Top || this.mWidget.pivot == UIWidget.Pivot.TopRight ||
                    this.mWidget.pivot == UIWidget.Pivot.TopLeft )
                {
                    // Example: a rect from y 0 to 100 gives y 0 with a Top pivot, 100 with Bottom
                    // and 50 with Left or Center.
                    result.y = mRect.yMin;
                }
                else if( this.mWidget.pivot == UIWidget.Pivot.Bottom ||
                         this.mWidget.pivot == UIWidget.Pivot.BottomLeft ||
                         this.mWidget.pivot == UIWidget.Pivot.BottomRight )
                {
                    result.y = mRect.yMax;
                }
            }
            else if( this.alignment == Alignment.Horizontal )
            {
                result.y = yy;//pivotでの調整をやめた。

                if( this.mWidget.pivot == UIWidget.Pivot.Right || this.mWidget.pivot == UIWidget.Pivot.TopRight ||
                    this.mWidget.pivot == UIWidget.Pivot.BottomRight )
                {
                    // Right pivots take xMin and left pivots xMax, mirroring the vertical case.
                    result.x = mRect.xMin;
                }
                else if( this.mWidget.pivot == UIWidget.Pivot.Left ||
                         this.mWidget.pivot == UIWidget.Pivot.TopLeft ||
                         this.mWidget.pivot == UIWidget.Pivot.BottomLeft )
                {
                    result.x = mRect.xMax;
                }
            }

            return result;
        }
    }
}
