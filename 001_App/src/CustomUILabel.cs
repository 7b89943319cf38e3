/*
 * Draws a string as a row of sprites instead of label glyphs: each character becomes a copy of
 * baseSprite whose sprite name is the FontType name, an underscore and the character. Setting text
 * rebuilds the row by destroying the old child sprites and generating new ones to the right, to
 * the left or centered, as pivot chooses. baseSprite itself is the template and is never removed.
 */
using UnityEngine;

/// <summary>
/// 数字追加したいのでクラスがあったのだ。
/// </summary>
public class CustomUILabel : UILabel
{
    public enum FontType
    {
        /// <summary>
        /// These names are part of every sprite name, so renaming one changes which sprites are
        /// looked up.
        /// </summary>
        head_default_num = 0,
        head_life_num    = 1,
        head_exp_num     = 2,
        head_lv_num      = 3,
        head_life        = 4,
        head_lv          = 5,
        fri_lv_num       = 6,
    }

    public enum Pivot
    {
        Center,
        Left,
        Right,
    }

    public FontType type;
    public Pivot    pivot;

    private string _text;

    /// <summary>
    /// The string is kept in _text; this setter does not pass it to the base label.
    /// </summary>
    public override string text
    {
        get { return _text; }
        set
        {
            // An unchanged value skips the rebuild, so changes to space, scaleRatio or tintColor
            // show only after InitSprite runs or the text changes.
            if( _text != value )
            {
                _text = value;
                InitSprite();
            }
        }
    }

    public float space;
    public int   depth;

    public UISprite baseSprite;

    /// <summary>
    /// Applied after MakePixelPerfect and floored; a 23 pixel glyph at 0.8 becomes 18.
    /// </summary>
    public float scaleRatio = 1f;

    public Color32 tintColor = Color.white;

    public void InitSprite()
    {
        DestroyCurrentSprite();

        switch( pivot )
        {
            case Pivot.Center:
                GenerateFromCenter();
                break;
            case Pivot.Left:
                GenerateToRight();
                break;
            case Pivot.Right:
                GenerateToLeft();
                break;
            default:
                break;
        }
    }


    private void DestroyCurrentSprite()
    {
        // Inactive children are included, and the template is skipped so it survives each rebuild.
        // In play mode Destroy waits for the end of the frame, while in the editor
        // DestroyImmediate removes them at once.
        UISprite[] componentsInChildren = base.GetComponentsInChildren<UISprite>( true );
        foreach( var sprite in componentsInChildren )
        {
            if( sprite == baseSprite )
            {
                continue;
            }

            if( Application.isPlaying )
            {
                GameObject.Destroy( sprite.gameObject );
            }
            else
            {
                GameObject.DestroyImmediate( sprite.gameObject );
            }
        }
    }

    private void InitChar( UISprite sprite, char c, Vector3 pivotPosition )
    {
        // Example: type head_lv_num with '7' looks up "head_lv_num_7".
        sprite.spriteName = type.ToString() + "_" + c;
        sprite.depth = depth;
        sprite.color = tintColor;
        sprite.transform.parent = base.transform;
        sprite.transform.localScale = Vector3.one;
        sprite.transform.localPosition = pivotPosition;
        sprite.MakePixelPerfect();
        sprite.width = Mathf.FloorToInt( sprite.width * scaleRatio );
        sprite.height = Mathf.FloorToInt( sprite.height * scaleRatio );
        sprite.gameObject.SetActive( true );
    }

    private void GenerateToRight()
    {
        char c;
        Vector3 pivotPosition = Vector3.zero;

        if( string.IsNullOrEmpty( _text ) )
        {
            return;
        }

        for( int i = 0; i < _text.Length; i++ )
        {
            c = _text[i];
            var sprite = Instantiate( baseSprite ) as UISprite;
            // Center and Left anchor each glyph at its bottom-left corner, Right at its
            // bottom-right.
            sprite.pivot = pivot == Pivot.Center
                ? UIWidget.Pivot.BottomLeft
                : pivot == Pivot.Left ? UIWidget.Pivot.BottomLeft : UIWidget.Pivot.BottomRight;
            InitChar( sprite, c, pivotPosition );
            // Each step moves by the glyph's scaled width plus space.
            pivotPosition += Vector3.right * sprite.width + Vector3.right * space;
        }
    }

    private void GenerateToLeft()
    {
        char c;
        Vector3 pivotPosition = Vector3.zero;

        if( string.IsNullOrEmpty( _text ) )
        {
            return;
        }

        // Walks back from the last character so that it sits at the origin and the earlier ones
        // extend to the left.
        for( int i = _text.Length - 1; i >= 0; i-- )
        {
            c = _text[i];
            var sprite = Instantiate( baseSprite ) as UISprite;
            sprite.pivot = pivot == Pivot.Center
                ? UIWidget.Pivot.BottomLeft
                : pivot == Pivot.Left ? UIWidget.Pivot.BottomLeft : UIWidget.Pivot.BottomRight;
            InitChar( sprite, c, pivotPosition );
            pivotPosition += Vector3.left * sprite.width + Vector3.left * space;
        }
    }

    private void GenerateFromCenter()
    {
        char c;
        Vector3 pivotPosition = Vector3.zero;

        if( string.IsNullOrEmpty( _text ) )
        {
            return;
        }

        //まずは中心から右へ向かって文字を生成していきます。
        for( int i = 0; i < _text.Length; i++ )
        {
            c = _text[i];
            var sprite = Instantiate( baseSprite ) as UISprite;
            sprite.pivot = pivot == Pivot.Center
                ? UIWidget.Pivot.BottomLeft
                : pivot == Pivot.Left ? UIWidget.Pivot.BottomLeft : UIWidget.Pivot.BottomRight;
            InitChar( sprite, c, pivotPosition );
            pivotPosition += Vector3.right * sprite.width + Vector3.right * space;
        }

        //生成した文字をセンタリングします。
        var sprites = base.GetComponentsInChildren<UISprite>( true );
        foreach( var sprite in sprites )
        {
            if( sprite == baseSprite )
            {
                continue;
            }

            // Shifts by half the distance advanced, which includes one trailing space. Example:
            // two 20 pixel glyphs with space 2 end at x 44, so glyphs at 0 and 22 move to -22 and
            // 0.
            sprite.transform.localPosition += Vector3.left * ( pivotPosition.x * .5f );
        }
    }
}
