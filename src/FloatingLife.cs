/*
 * Animates an object away once Initialize is called. It adds three tweens at runtime, and each
 * runs 0.85 seconds, ignores time scale and plays once. Together they move the object 100 units
 * down in local space, shrink it to zero scale and fade the sprite's colour toward the colour
 * TFTools.ConvertToColor builds.
 */
using UnityEngine;

public class FloatingLife : MonoBehaviour 
{

	public UISprite sprite;

	public void Initialize()
	{
		sprite.depth = 1;

        TweenPosition tweenPosition = this.gameObject.AddComponent<TweenPosition>();
        tweenPosition.duration = 0.85f;
        tweenPosition.ignoreTimeScale = true;
        tweenPosition.style = UITweener.Style.Once;
        tweenPosition.method = UITweener.Method.EaseIn;
        tweenPosition.from = this.transform.localPosition;
        tweenPosition.to = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - 100f, this.transform.localPosition.z);

        TweenScale tweenScale = this.gameObject.AddComponent<TweenScale>();
        tweenScale.duration = 0.85f;
        tweenScale.ignoreTimeScale = true;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.method = UITweener.Method.EaseIn;
        tweenScale.from = this.transform.localScale;
        tweenScale.to = Vector3.zero;

        // The colour tween goes on the sprite's own object, which need not be this one, and uses
        // BounceOut where the other two use EaseIn.
        TweenColor tweenColor = sprite.gameObject.AddComponent<TweenColor>();
        tweenColor.duration = 0.85f;
        tweenColor.ignoreTimeScale = true;
        tweenColor.style = UITweener.Style.Once;
        tweenColor.method = UITweener.Method.BounceOut;
        tweenColor.from = sprite.color;
        tweenColor.to = TFTools.ConvertToColor(255.0f, 0.0f, 0.0f, 0.0f);
    }

}
