/*
 * Bonus item row with a label and a web view button, shown and hidden with an optional fade. state
 * tracks show or hide so fades run only when the state changes. Awake starts the row hidden in the
 * none state.
 */
using UnityEngine;
using App.Model.Common;
using App.View;
using App.View.Common;
using App.View.Common.Button;

public class FeatureBonusItemView : ViewBase
{

    public enum State
    {
        none,					// 初期表示	
        show,					// 表示中
        hide,					// 非表示中
    }
    [SerializeField]
    protected TextView textLabel;
    [SerializeField]
    protected LoadWebViewDialogButton webBtn;
    [SerializeField]
    protected FadeAnimation fade;


    /// <summary>
    /// none until the first Show or Hide.
    /// </summary>
    protected State state;

    public void Awake()
    {
        state = State.none;
        FadeReset();
    }

    // ラベル設定
    public void SetLabel(string label)
    {
        textLabel.text = label;
    }
    // ボタンアクション
    public void SetUrl(string url)
    {
        webBtn.Url = url;
    }

    // 表示
    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // Fades in only on a change to shown, so repeated Show calls don't restart the fade.
        if (fade != null && state != State.show)
        {
            fade.Play(FadeAnimation.FadeType.IN);
        }
        state = State.show;
    }
    // 非表示
    public void Hide()
    {
        // The object is deactivated before the fade-out starts and is reset.
        gameObject.SetActive(false);
        if (fade != null && state != State.hide)
        {
            fade.Play(FadeAnimation.FadeType.OUT);
            fade.Reset();
        }
        state = State.hide;

    }

    public void FadeReset()
    {
        if (fade != null)
        {
            fade.Reset();
        }

        // Hides the object without changing state.
        gameObject.SetActive(false);
    }

    public State GetStatus()
    {
        return state;
    }

    // ボタンを押せないようにする
    public void DisableButton()
    {
        // Toggles the button component's enabled flag.
        webBtn.enabled = false;
    }
    // ボタンを押せるようにする
    public void EnableButton()
    {
        webBtn.enabled = true;
    }

}
