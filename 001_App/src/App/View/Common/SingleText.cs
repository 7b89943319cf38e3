/*
 * Writes text into a label through a format string, either the stored one (default "{0}") or one
 * passed per call.
 */
using UnityEngine;

namespace App.View.Common
{
  public class SingleText : MonoBehaviour
  {
    public UILabel label;
    public string format = "{0}";

    public void SetText(string text) { SetText(format, text); }

    public void SetText(string format, string text)
    { label.text = string.Format(format, text); }
  }
}
