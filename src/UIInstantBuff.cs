/*
 * Plays a short floating icon where a power-up was collected: the icon for its type rises and
 * fades out, then the object destroys itself. InitializeInstantBuff picks the sprite through
 * SetBuffSprite, places the icon and its background at the pickup point and starts three tweens.
 * The end of the icon's fade is what destroys the object.
 */
using UnityEngine;

public class UIInstantBuff : MonoBehaviour {
    
    public SpriteRenderer buffSprite;
    public SpriteRenderer backgroundSprite;

    public Sprite sprite;

    private PowerUpLogic.PowerUpType powerUpType;
    /// <summary>
    /// Length in seconds of both fades. The upward move lasts this plus 0.5.
    /// </summary>
    private float duration = 0.8f;

    public void InitializeInstantBuff(PowerUpLogic.PowerUpType _powerUpType, Vector3 _powerUpPosition)
    {
        powerUpType = _powerUpType;
        SetBuffSprite();

        // The icon and background share the pickup x,y but get different z values (-0.2 and -0.1),
        // so they do not sit in the same plane.
        buffSprite.gameObject.transform.position = new Vector3(_powerUpPosition.x, _powerUpPosition.y, -0.2f);
        backgroundSprite.gameObject.transform.position = new Vector3(_powerUpPosition.x, _powerUpPosition.y, -0.1f);

        // Moves the whole object up 3 units over 1.3 s, eased out.
        TweenPosition tweenPosition = gameObject.AddComponent<TweenPosition>();
        tweenPosition.duration = duration + 0.5f;
        tweenPosition.method = UITweener.Method.EaseOut;
        tweenPosition.from = _powerUpPosition;
        tweenPosition.to = new Vector3(_powerUpPosition.x, _powerUpPosition.y + 3, _powerUpPosition.z);

        TweenColor tweenColor = buffSprite.gameObject.AddComponent<TweenColor>();
        // The fades start after 0.3 s and end at 1.1 s, so the object is destroyed while the 1.3 s
        // rise is still running.
        tweenColor.delay = 0.3f;
        tweenColor.duration = duration;
        tweenColor.from = new Color(1, 1, 1, 1);
        tweenColor.to = new Color(1, 1, 1, 0);
        tweenColor.method = UITweener.Method.EaseOut;

        TweenColor tweenColor2 = backgroundSprite.gameObject.AddComponent<TweenColor>();
        tweenColor2.delay = 0.3f;
        tweenColor2.duration = duration;
        tweenColor2.from = new Color(1, 1, 1, 1);
        tweenColor2.to = new Color(1, 1, 1, 0);
        tweenColor2.method = UITweener.Method.EaseOut;
        
        // Only the icon's fade is watched. Both fades share the same delay and duration, so they
        // end together.
        EventDelegate.Add(tweenColor.onFinished, TweenFinished);
    }

    private void Update()
    {
    }

    private void TweenFinished()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Loads the icon for powerUpType from Resources and sizes it per type. An unlisted type logs a
    /// message and keeps the prefab's sprite.
    /// </summary>
    private void SetBuffSprite()
    {
        switch (powerUpType) {
            default:
			print("[UIInstantBuff] SetBuffSprite default value.");
			break;
            case PowerUpLogic.PowerUpType.ADDLIFE:
                buffSprite.sprite = Resources.Load<Sprite>("Sprites/gHeartFull");
                buffSprite.transform.localScale = new Vector3(1.1f, 1.1f, 1);
			    break;
            case PowerUpLogic.PowerUpType.REMOVEENEMIES:
                buffSprite.sprite = Resources.Load<Sprite>("PowerUpSprites/fDrill");
                buffSprite.transform.localScale = new Vector3(0.85f, 0.85f, 1);
                buffSprite.transform.localPosition = new Vector3(0.05f, 0, 0);
			    break;
            case PowerUpLogic.PowerUpType.NEWDIRECTION:
                buffSprite.sprite = Resources.Load<Sprite>("PowerUpSprites/fStrawberry");
                buffSprite.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                buffSprite.transform.localPosition = new Vector3(0.05f, 0, 0);
			    break;
            case PowerUpLogic.PowerUpType.SPAWNPOINTS:
                buffSprite.sprite = Resources.Load<Sprite>("PowerUpSprites/fNippleFruit");
                buffSprite.transform.localScale = new Vector3(1.2f, 1.2f, 1);
			    break;
		}
    }
}
