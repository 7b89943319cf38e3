/*
 * Fades a UITexture's alpha with iTween. currentAlpha is set to the target right away, so the next
 * fade starts from that target even if the earlier tween has not finished. Hide fades to zero and
 * then runs an optional action.
 */
using UnityEngine;

public class DialogMaskController : MonoBehaviour {

	public float FinalAlpha { get; set; }
    UITexture tex;
    /// <summary>
    /// Starts at 0, so the first fade begins from transparent.
    /// </summary>
    float currentAlpha;

    void Awake()
    {
        tex = GetComponent<UITexture>();
    }

    public void UpdateAlpha(float alpha, float time)
    {
        // iTween calls UpdateAlphaValue by name on every update.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", currentAlpha, "to", alpha, "time", time, "onupdate", "UpdateAlphaValue"));
        currentAlpha = alpha;
    }

    void UpdateAlphaValue(float val)
    {
        tex.alpha = val;
    }

    public void Hide(float time, System.Action action = null)
    {
        // Hide does not reset currentAlpha to 0, so a later UpdateAlpha starts from the last
        // target set.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", currentAlpha, "to", 0, "time", time, "onupdate", "UpdateAlphaValue", "oncomplete", "DidHide", "oncompleteparams", action));
    }

    void DidHide(System.Action action)
    {
        if (action != null)
        {
            action();
        }
    }
}
