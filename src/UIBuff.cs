/*
 * Drives one timed power-up icon in the buff bar. UIBuffManager creates it, calls InitializeBuff
 * and then AddMoveTween to slide it into a grid slot. While the game is not paused, Update drains
 * foregroundSprite's fill from 1 to 0 over the duration. On expiry the icon and background fade
 * for half a second, then the buff tells the manager to free slotIndex and destroys itself. The
 * manager renumbers slotIndex whenever buffs come or go, so it must match the manager's array when
 * the fade ends.
 */
using UnityEngine;

public class UIBuff : MonoBehaviour
{
		public UISprite foregroundSprite;
		public UISprite buffSprite;
		public UISprite backgroundSprite;
		private UIBuffManager buffManager;
		private GameLogic gameLogic;
		private bool isInitialized;
		private PowerUpLogic.PowerUpType powerUpType;
		private float duration;
		private float timer;
		private int slotIndex;
		private bool isDestroying;

		private Vector3 initialPosition;
		private TweenPosition tweenPosition;
		private TweenScale tweenScale;
		private bool isInitialTween = true;

		private float fadeDuration = 0.5f;
		private float moveDuration = 0.3f;

		private void Start ()
		{
				gameLogic = GameObject.Find ("GameScripts").GetComponent<GameLogic> ();
		}

		// Update is called once per frame
		private void Update ()
		{
				// Returning before the timer update freezes both the countdown and the fill bar
				// while the game is paused.
				if (gameLogic.IsPaused ()) {
						return;
				}

				// Nothing ticks until InitializeBuff has supplied a duration, and ticking stops
				// once the fade-out has begun.
				if (isInitialized && !isDestroying) {
						timer += Time.deltaTime;
						// With a 10 s duration and timer at 2.5 s the fill is 0.75.
						foregroundSprite.fillAmount = 1.0f - (timer / duration);

						if (timer > duration && !isDestroying) {
								isDestroying = true;
								AddTweenFadeOut ();
						}
				}
		}

		/// <summary>
		/// Removes any running position tween first, so two tweens never fight over the position.
		/// The first call starts from the power-up's own position and adds a grow from 0.2 to 1.5
		/// scale over 0.5 s. Later calls start from where the buff currently sits, so retargeting
		/// mid-slide continues smoothly.
		/// </summary>
		public void AddMoveTween (Vector3 _toPosition)
		{
				// Destroy previous Tweens on this buff
				tweenPosition = gameObject.GetComponent<TweenPosition> ();
				
				if (tweenPosition != null) {
						Destroy (tweenPosition);
				}

				// Start Position
				tweenPosition = gameObject.AddComponent<TweenPosition> ();
				tweenPosition.duration = moveDuration;
				tweenPosition.method = UITweener.Method.EaseOut;

				// Add scale tween to the inital position
				if (isInitialTween) {
						isInitialTween = false;
						tweenPosition.from = initialPosition;
						tweenScale = gameObject.AddComponent<TweenScale> ();
						tweenScale.duration = 0.5f;
						tweenScale.from = new Vector3 (0.2f, 0.2f, 0.2f); 
						tweenScale.to = new Vector3 (1.5f, 1.5f, 1.5f);
						tweenScale.method = UITweener.Method.EaseOut;
						EventDelegate.Add (tweenScale.onFinished, InitialMoveTweenRemoveScale);
				} else {
						tweenPosition.from = gameObject.transform.localPosition;
				}

				// To Position
				tweenPosition.to = _toPosition;
				EventDelegate.Add (tweenPosition.onFinished, MoveTweenFinished);
		}

		private void AddTweenFadeOut ()
		{
				// Only the icon's tween reports completion; both tweens use fadeDuration, so they
				// end together.
				TweenAlpha tweenA = buffSprite.gameObject.AddComponent<TweenAlpha> ();
				tweenA.duration = fadeDuration;
				tweenA.from = 1.0f;
				tweenA.to = 0.0f;

				TweenAlpha tweenB = backgroundSprite.gameObject.AddComponent<TweenAlpha> ();
				tweenB.duration = fadeDuration;
				tweenB.from = 0.7843f;
				tweenB.to = 0.0f;

				EventDelegate.Add (tweenA.onFinished, FadeTweenFinished);
		}

		private void MoveTweenFinished ()
		{
				Destroy (tweenPosition);
		}

		private void InitialMoveTweenRemoveScale ()
		{
				Destroy (tweenScale);
		}

		private void FadeTweenFinished ()
		{
				// Uses the index the manager last assigned through SetSlotIndex, which may differ
				// from the one passed at creation.
				buffManager.RemoveBuff (slotIndex);
				Destroy (gameObject);
		}

		public void InitializeBuff (PowerUpLogic.PowerUpType _powerUpType, float _duration, Vector3 _powerUpPosition, int _slotIndex, UIBuffManager _buffManager)
		{
				powerUpType = _powerUpType;
				duration = _duration;
				slotIndex = _slotIndex;
				buffManager = _buffManager;
				initialPosition = _powerUpPosition;

				SetBuffSprite ();
				isInitialized = true;
		}

		private void SetBuffSprite ()
		{
				// Unknown types keep the prefab's sprite and only log; the first two cases also
				// keep the prefab's scale.
				switch (powerUpType) {
				default:
						print ("[UIBuff] SetBuffSprite default value.");
						break;
				case PowerUpLogic.PowerUpType.SLOWERENEMIES:
						buffSprite.spriteName = "fSquidward";
						break;
				case PowerUpLogic.PowerUpType.EXTRASCORE:
						buffSprite.spriteName = "fTentacleFruit";
						break;
				case PowerUpLogic.PowerUpType.SIZEDECREASE:
						buffSprite.spriteName = "fBlue";
						buffSprite.transform.localScale = new Vector3 (0.6f, 0.85f, 1f);
						break;
				case PowerUpLogic.PowerUpType.SPEEDBOOST:
						buffSprite.spriteName = "fCherry";
						buffSprite.transform.localScale = new Vector3 (0.85f, 0.75f, 1f);
						break;
				case PowerUpLogic.PowerUpType.SPAWNRATE:
						buffSprite.spriteName = "fPimpleFruit";
						buffSprite.transform.localScale = new Vector3 (0.65f, 0.85f, 1f);
						break;
				case PowerUpLogic.PowerUpType.PICKENEMIES:
						buffSprite.spriteName = "fAgressive";
						buffSprite.transform.localScale = new Vector3 (0.7f, 0.85f, 1f);
						break;
				case PowerUpLogic.PowerUpType.ENEMIESPICK:
						buffSprite.spriteName = "fFlareFruit";
						buffSprite.transform.localScale = new Vector3 (0.65f, 0.85f, 1f);
						break;
				}
		}

		/// <summary>
		/// The manager compares this against a new buff's full duration to pick its slot; once
		/// timer passes duration the result turns slightly negative.
		/// </summary>
		public float GetRemainingDuration ()
		{
				return duration - timer;
		}

		public float GetDuration ()
		{
				return duration;
		}

		public void SetSlotIndex (int _slotIndex)
		{
				slotIndex = _slotIndex;
		}
}
