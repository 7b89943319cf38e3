/*
 * Slide-up comment input bar. After the first frame it places itself just below the UIRoot's
 * active height and computes a shown position, and Show and Hide tween between the current
 * position and those two points. A submit sends the text plus any pending IME string to the scene
 * controller through _functionName, then reselects the field at the end of the frame. _isIMEClosed
 * stops a Return that only commits IME text from also posting the comment.
 */
using UnityEngine;
using System.Collections;

public class InputFieldView : MonoBehaviour	
{
    [SerializeField]
    protected App.Controller.SceneController _sceneController;
    [SerializeField]
    protected string _functionName;
    [SerializeField]
    protected UIInput _inText;

    [SerializeField]
    protected UISprite _spInputBackground;
    [SerializeField]
    protected UISprite _spViewBackground;

    [SerializeField]
    protected TweenPosition _twPos;

    private string _imeString;
    private string _lastString;

    private bool _isIMEClosed;

    private Vector3 _vecInitBeginPos;
    private Vector3 _vecInitEndPos;

    public string text
    {
        get{ return _inText.value; }
    }
    
    // Use this for initialization
    IEnumerator Start()
    {
        // Waits for the end of the first frame before reading sizes and positions.
        yield return new WaitForEndOfFrame();

        var uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        var collider = gameObject.GetComponent<BoxCollider>();
        var colInput = _inText.GetComponent<BoxCollider>();

        var margin = _inText.label.transform.localPosition.x;
        // Label width is the input background's x scale minus the label's left offset on both
        // sides.
        _inText.label.width = (int)(_spInputBackground.transform.localScale.x - margin * 2);

        // Hidden position is half the active height below center, minus the input collider height;
        // the shown one is higher by the bar collider's height. E.g. height 1136, input 60, bar
        // 100 gives -628 and -528.
        _vecInitBeginPos = Vector3.up * (-uiRoot.activeHeight * 0.5f - colInput.size.y);
        _vecInitEndPos = Vector3.up * (-uiRoot.activeHeight * 0.5f + collider.size.y - colInput.size.y);

        transform.localPosition = _vecInitBeginPos;

        yield return null;
    }

    private void OnSubmit( string inputString )
    {
        if( !_inText.selected ) 
            return;

        // Return with IME text pending appends it instead of posting, and sets _isIMEClosed so
        // another submit before CoReselect runs does not post either.
        if( !string.IsNullOrEmpty( _imeString ) && Input.GetKeyDown( KeyCode.Return ) )
        {
            _inText.value += _imeString;
            _imeString = string.Empty;
            _isIMEClosed = true;
        }
        else if( !_isIMEClosed )
            PostComment();

        StartCoroutine( CoReselect() );
    }

    private IEnumerator CoReselect()
    {
        yield return new WaitForEndOfFrame();
        _inText.selected = true;

        _isIMEClosed = false;
    }

    protected virtual void PostComment()
    {
        // Nothing is sent when both the field and the IME string are empty.
        if( string.IsNullOrEmpty( _inText.value ) && string.IsNullOrEmpty( _imeString ) )
            return;

        _sceneController.SendMessage( _functionName, _inText.value + _imeString, SendMessageOptions.DontRequireReceiver );

        _inText.value = string.Empty;
        _imeString = null;

        _lastString = string.Empty;

        // Blocks another post until CoReselect clears the flag at the end of the frame.
        _isIMEClosed = true;
    }

    public void Show()
    {
        Vector3 pos = transform.localPosition;

        gameObject.SetActive( true );

        _twPos.Reset();
        // Tweens start from the current position, so a Show or Hide that interrupts the other one
        // continues from where the bar is.
        _twPos.from = pos;
        _twPos.to = _vecInitEndPos;
        _twPos.Play( true );
    }

    public void Hide()
    {
        Vector3 pos = transform.localPosition;

        _twPos.Reset();
        _twPos.from = pos;
        _twPos.to = _vecInitBeginPos;
        _twPos.Play( true );
    }

    private void OnShowDone( UITweener tw )
    {
        _inText.selected = true;
    }

    private void OnHideDone( UITweener tw )
    {
        gameObject.SetActive( false );
    }
}
