/*
 * Fades a sprite's alpha up to a target and back down, then destroys its own GameObject. Nothing
 * animates until Initialize runs; afterwards Update fades in, resets the timer, then fades out.
 */
using UnityEngine;

public class FlashFx : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    private float timer;
    private bool fadeOut;
    private bool initialized;

    private float fadeInDuration = .5f;
    private float fadeOutDuration = .5f;
    private float transparency = .3f;

    private void Start()
    {
        // Starts fully transparent so the fade-in begins from zero.
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0f);
    }

    public void Initialize(float _fadeInDuration, float _fadeOutDuration, float _transparency)
    {
        fadeInDuration = _fadeInDuration;
        fadeOutDuration = _fadeOutDuration;
        transparency = _transparency;

        initialized = true;
    }

    public void SetTransparency(Color _color, float _transparency)
    {
        // Keeps the current alpha so a running fade continues; only the tint and the target
        // change.
        spriteRenderer.color = new Color(_color.r, _color.g, _color.b, spriteRenderer.color.a);
        transparency = _transparency;
    }

    private void Update()
    {
        if (!initialized)
            return;

        if (!fadeOut)
        {
            FadeIn();
        }
        else
        {
            FadeOut();
        }
    }

    private void FadeIn()
    {
        timer += Time.deltaTime;
        float lerp = timer / fadeInDuration;

        // Mathf.Lerp clamps its factor to 0..1, so an overshooting last frame caps at the target;
        // with 0.5 s and 0.3, alpha is 0.15 at 0.25 s.
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Mathf.Lerp(0, transparency, lerp));

        if (timer >= fadeInDuration)
        {
            timer = 0;
            fadeOut = true;
        }
    }

    private void FadeOut()
    {
        timer += Time.deltaTime;
        float lerp = timer / fadeOutDuration;

        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Mathf.Lerp(transparency, 0, lerp));

        if(timer >= fadeOutDuration)
        {
            // Removes the whole GameObject, not just this component.
            Destroy(gameObject);
        }
    }
}
