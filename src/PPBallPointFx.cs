/*
 * Points the position tween from the object's current local position to a target and tints the
 * sprite; it does not start the tween.
 */
using UnityEngine;

public class PPBallPointFx : MonoBehaviour
{

    public TweenPosition tweenPosition;
    public SpriteRenderer sprite;

    public void Initialize(Vector3 _targetPosition, Color _color)
    {
        tweenPosition.from = this.gameObject.transform.localPosition;
        tweenPosition.to = _targetPosition;

        sprite.color = _color;
    }
}
