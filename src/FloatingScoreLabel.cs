/*
 * Shows a score popup that counts up to a given amount while it rises, fades in, then fades out
 * and destroys itself. Initialize finds the cameras through GameLogic, sets the colours and starts
 * the in-tweens. Counting in FixedUpdate begins 0.25 s later through StartCounting. LateUpdate
 * keeps the popup over a fixed world point by projecting it from the world camera into the UI
 * camera. When the alpha tween finishes it starts the fade-out, and the end of the fade-out
 * destroys the object.
 */
using UnityEngine;

public class FloatingScoreLabel : MonoBehaviour 
{

	private Vector3 position = Vector3.zero;
	private Camera worldCamera;
	private Camera uiCamera;
	private int score;
	private int scoreToAdd;
	private string afterText = string.Empty;
	private bool isInitialized = false;
	private int tick = 0;
	private float duration = 1.0f;
	/// <summary>
	/// Number of fixed steps between count increments, chosen by SetTickRate so that small scores
	/// count more slowly.
	/// </summary>
	private int tickFrame = 2;

	public UILabel label;
	public ParticleSystem particleSystem;

	private GameLogic gameLogic;

    public TweenScale tweenScale;
    public TweenPosition tweenPosition;
    public TweenAlpha tweenAlpha;


    void FixedUpdate()
    {
    	if ( !isInitialized )
    	{
    		return;
    	}

    	tick++;

    	if ( tick >= tickFrame )
        {
   			tick = 0;

       		if ( scoreToAdd > 0 )
       		{
	       		int incrementAmount = 1;

	       		if ( scoreToAdd > 24 )
	       		{
	       			// Large remainders shrink by a quarter per step, truncated. For example, 100
	       			// to add gives +25 (75 left), then +18 (57 left), and so on until 24 or less
	       			// remains, after which it counts 1 per step.
	       			incrementAmount = (int)(scoreToAdd * 0.25f);

	       			if ( incrementAmount == 0 )
	       			{
	       				incrementAmount = 1;
	       			}
	       		}

	   			if ( scoreToAdd - incrementAmount < 0 )
	       		{
	       			score += scoreToAdd;
	       			scoreToAdd = 0;
	       		}
	       		else
	       		{
	       			scoreToAdd -= incrementAmount;
	       			score += incrementAmount;
	       		}
	        	
	       		label.text = (string.Empty)
	            	+ score + afterText;
       		}
        }
    }

    public void Initialize(int _scoreToAdd, string _afterText, Vector3 _position, Color _color)
    {
    	SetTickRate(_scoreToAdd);

    	gameLogic = GameObject.Find("GameScripts").GetComponent<GameLogic>();

 	    Player player = gameLogic.GetPlayer();
 	    worldCamera = player.GetMainCamera();

        GlobalScripts globalScripts = gameLogic.GetGlobalScripts();
        uiCamera = globalScripts.uiCamera;
        
        // The world point keeps the given x and y, but its z is forced to −2700, and LateUpdate
        // projects this point each frame.
        position = TFTools.NewVector3(_position.x, _position.y, -2700.0f);
        scoreToAdd = _scoreToAdd;
        afterText = _afterText;

        HSBColor _hsbColor = HSBColor.FromColor(_color);
        // The particles start with a saturation-shifted copy of the colour, while the label keeps
        // the colour as given.
        _hsbColor.s += TFTools.ConvertFrom255(-20.0f);

        label.color = _color;

        particleSystem.startColor = _hsbColor.ToColor();

        tweenPosition.delay = 0.0f;
        // The position tween runs twice as long as scale and alpha, so the popup is still rising
        // when the fade-out begins.
        tweenPosition.duration = duration * 2.0f;
        tweenPosition.ignoreTimeScale = true;
        tweenPosition.method = UITweener.Method.EaseInOut;
        tweenPosition.style = UITweener.Style.Once;
        tweenPosition.from = new Vector3(0.0f, 0.0f, -2700.0f);
        tweenPosition.to = new Vector3(0.0f, 100.0f, -2700.0f);

        tweenScale.delay = 0.0f;
        tweenScale.duration = duration;
        tweenScale.ignoreTimeScale = true;
        tweenScale.method = UITweener.Method.EaseInOut;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.from = new Vector3(0.0f, 0.0f, 0.0f);
        tweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);

        tweenAlpha.delay = 0.0f;
        tweenAlpha.duration = duration;
        tweenAlpha.ignoreTimeScale = true;
        tweenAlpha.method = UITweener.Method.EaseInOut;
        tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.from = 0.0f;
        tweenAlpha.to = 1.0f;

        tweenPosition.PlayForward();
        tweenAlpha.PlayForward();
        tweenScale.PlayForward();

        Invoke("StartCounting", 0.25f);

        EventDelegate.Add(tweenAlpha.onFinished, TweenInFinished);
    }

    void TweenInFinished()
    {
        tweenAlpha.ResetToBeginning();
        tweenScale.ResetToBeginning();

        tweenScale.delay = 0.0f;
        tweenScale.duration = duration;
        tweenScale.ignoreTimeScale = true;
        tweenScale.method = UITweener.Method.EaseInOut;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.from = new Vector3(1.0f, 1.0f, 1.0f);
        tweenScale.to = new Vector3(0.8f, 0.8f, 1.0f);

        tweenScale.PlayForward();

        tweenAlpha.delay = 0.0f;
        tweenAlpha.duration = duration;
        tweenAlpha.ignoreTimeScale = true;
        tweenAlpha.method = UITweener.Method.EaseInOut;
        tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.from = 1.0f;
        tweenAlpha.to = 0.0f;

        tweenAlpha.PlayForward();

        EventDelegate.Add(tweenAlpha.onFinished, TweenOutFinished);
    }

    void TweenOutFinished()
    {
       Destroy(this.gameObject);
    }

    void StartCounting()
    {
		isInitialized = true;
    }

	void LateUpdate()
	{
		// Maps the world point to the viewport, then the viewport to UI-camera world space, and
		// flattens z to 0 so the label sits on the UI plane.
		Vector3 _viewportPoint = worldCamera.WorldToViewportPoint(position);
		_viewportPoint = uiCamera.ViewportToWorldPoint(_viewportPoint);
		_viewportPoint.z = 0.0f;
		this.gameObject.transform.position = _viewportPoint;

		this.gameObject.transform.position = TFTools.Vector3SetZ(this.gameObject.transform.position, 0.0f);

	}

	void SetTickRate(int _score)
	{
		// Under 8 counts every 6 fixed frames, 8 to 15 every 3, 16 to 99 every 2, and 100 or more
		// every fixed frame.
		if ( _score < 8 )
		{
			tickFrame = 6;
		}
		else if ( _score < 16 )
		{
			tickFrame = 3;
		}
		else if ( _score >= 16 && _score < 100 )
		{
			tickFrame = 2;
		}
		else
		{
			tickFrame = 1;
		}
	}

}
