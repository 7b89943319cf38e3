/*
 * Submits an NGUI label's text to an Action callback and, by SendMessage, to the method that
 * FunctionName names on a target object.
 */
using App.Controller;
using UnityEngine;

public class InputBoxButtonManager : MonoBehaviour
{
    public System.Action CallOnSubmit;
    public UILabel TextLabel;
    public GameObject SendOnSubmit = null;
    public bool refreshToPostSubmit = false;
    public string FunctionName = "OnSubmit";

    void Start()
    {
    }

    void Update()
    {
    }

    void Submit()
    {
        if (CallOnSubmit != null)
        {
            CallOnSubmit();

            // Clearing happens before SendMessage, so when a callback is also set and
            // refreshToPostSubmit is true, the target receives an empty string.
            if (refreshToPostSubmit)
            {
                ResetText();
            }
        }

        if (SendOnSubmit != null)
        {
            SendOnSubmit.SendMessage(FunctionName, GetText());
        }
    }

    public void ResetText()
    {
        TextLabel.text = string.Empty;
    }

    public string GetText()
    {
        return TextLabel.text;
    }
}
