/*
 * Holds a button's label and optional click callback; a null label becomes empty and literal
 * backslash-n sequences become real line breaks.
 */
using System;
using UnityEngine;

namespace App.Util
{
    public class ButtonSetting
    {
        public ButtonSetting( string text, Action<object> buttonAction = null)
        {
            ButtonText = text == null ? string.Empty : text.Replace("\\n", "\n");
            ButtonAction = buttonAction;
        }
        public string ButtonText { get; protected set; }
        public Action<object> ButtonAction { get; protected set; }
    }
}
