/*
 * Manages a title label anchored to the UI root and removes it with a quick fade-out. Start
 * anchors the label. SoftRemove replaces any scale and alpha tweens on this object with a 0.15 s
 * fade to transparent, and that fade's finish calls HardRemove, which destroys the object. The
 * getters look the labels up lazily when they were not assigned.
 */
using UnityEngine;

public class PPTitle : MonoBehaviour 
{

    public UILabel label;
    public UILabel underLabel;

    void Start()
    {
        SetAnchor();
    }

    public void SoftRemove()
    {
        // Existing tweens are removed first so they cannot fight the fade-out; Destroy takes
        // effect at the end of the frame.
        TweenScale[] tweenScaleArray = this.GetComponents<TweenScale>();
        TweenAlpha[] tweenAlphaArray = this.GetComponents<TweenAlpha>();

        foreach(TweenScale ts in tweenScaleArray)
        {
            Destroy(ts);
        }

        foreach(TweenAlpha ta in tweenAlphaArray)
        {
            Destroy(ta);
        }

        TweenAlpha _tweenAlpha = this.gameObject.AddComponent<TweenAlpha>();

        _tweenAlpha.delay = 0.0f;
        _tweenAlpha.duration = 0.15f;
        _tweenAlpha.ignoreTimeScale = true;
        _tweenAlpha.method = UITweener.Method.BounceOut;
        _tweenAlpha.style = UITweener.Style.Once;
        _tweenAlpha.from = GetComponent<UILabel>().color.a;
        _tweenAlpha.to = 0.0f;

        EventDelegate.Add(_tweenAlpha.onFinished, HardRemove);
    }

    public void HardRemove()
    {
        Destroy(this.gameObject);
    }

    public UILabel GetUILabel()
    {
        if ( label == null )
        {
            label = this.gameObject.GetComponent<UILabel>();
        }

        return label;
    }

    public UILabel GetUIUnderLabel()
    {
        if ( underLabel == null )
        {
            underLabel = GameObject.Find("PowerUp_Title/UnderTitle").GetComponent<UILabel>();
        }

        return underLabel;
    }

    void SetAnchor()
    {
        // Anchored to the root's centre: 1600 wide from −800 to 800, and spanning 200 to 450 above
        // centre.
        label.SetAnchor(GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>().GetUIRoot().transform);
        label.leftAnchor.relative = 0.5f;
        label.leftAnchor.absolute = -800;
        label.rightAnchor.relative = 0.5f;
        label.rightAnchor.absolute = 800;
        label.topAnchor.relative = 0.5f;
        label.topAnchor.absolute = 450;
        label.bottomAnchor.relative = 0.5f;
        label.bottomAnchor.absolute = 200;
        label.ResetAnchors();
    }
}
