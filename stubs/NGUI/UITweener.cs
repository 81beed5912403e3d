// Stand-in for the UI kit's UITweener: a tween run in Update over game time, with delay, easing, style and onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	// The tween whose onFinished is running.
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	// Kept only: nothing changes the time scale here.
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mFactor;
	// Signed: negative while playing in reverse.
	float mAmountPerDelta = 1000f;
	float mDuration;

	// Where the tween is, 0 (from) to 1 (to), before easing.
	public float tweenFactor {
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	float AmountPerDelta() {
		if (duration == 0f) {
			return 1000f;
		}
		if (mDuration != duration) {
			mDuration = duration;
			mAmountPerDelta = Mathf.Abs(1f / duration) * (mAmountPerDelta < 0f ? -1f : 1f);
		}
		return mAmountPerDelta;
	}

	void Start() {
		DoUpdate();
	}

	void Update() {
		DoUpdate();
	}

	void OnDisable() {
		mStarted = false;
	}

	void DoUpdate() {
		float delta = Time.deltaTime;
		if (!mStarted) {
			delta = 0f;
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime) {
			return;
		}
		mFactor += (duration == 0f) ? 1f : AmountPerDelta() * delta;

		if (style == Style.Loop) {
			if (mFactor > 1f) {
				mFactor -= (float)System.Math.Floor(mFactor);
			}
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			} else if (mFactor < 0f) {
				mFactor = -mFactor;
				mFactor -= (float)System.Math.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current != this) {
				// Callbacks may add to onFinished meanwhile; the ones that ran are kept after them.
				UITweener before = current;
				current = this;
				List<EventDelegate> finished = onFinished;
				onFinished = new List<EventDelegate>();
				EventDelegate.Execute(finished);
				foreach (EventDelegate d in finished) {
					if (!onFinished.Contains(d)) {
						onFinished.Add(d);
					}
				}
				current = before;
			}
		} else {
			Sample(mFactor, false);
		}
	}

	// Applies the value at _factor (0..1), eased by the method.
	public void Sample(float _factor, bool _isFinished) {
		float v = Mathf.Clamp01(_factor);
		if (method == Method.EaseIn) {
			v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v));
		} else if (method == Method.EaseOut) {
			v = Mathf.Sin(0.5f * Mathf.PI * v);
		} else if (method == Method.EaseInOut) {
			v = v - Mathf.Sin(2f * Mathf.PI * v) / (2f * Mathf.PI);
		} else if (method == Method.BounceIn) {
			v = Bounce(v);
		} else if (method == Method.BounceOut) {
			v = 1f - Bounce(1f - v);
		}
		OnUpdate(v, _isFinished);
	}

	// Rises to 1 and bounces back three times, smaller each time.
	static float Bounce(float _v) {
		if (_v < 1f / 2.75f) {
			return 7.5625f * _v * _v;
		}
		if (_v < 2f / 2.75f) {
			_v -= 1.5f / 2.75f;
			return 7.5625f * _v * _v + 0.75f;
		}
		if (_v < 2.5f / 2.75f) {
			_v -= 2.25f / 2.75f;
			return 7.5625f * _v * _v + 0.9375f;
		}
		_v -= 2.625f / 2.75f;
		return 7.5625f * _v * _v + 0.984375f;
	}

	public void PlayForward() {
		Play(true);
	}

	public void PlayReverse() {
		Play(false);
	}

	// Runs on from the current factor towards to (or back towards from).
	public void Play(bool _forward) {
		mAmountPerDelta = Mathf.Abs(AmountPerDelta());
		if (!_forward) {
			mAmountPerDelta = -mAmountPerDelta;
		}
		if (!enabled) {
			enabled = true;
			mStarted = false;
		}
		DoUpdate();
	}

	public void ResetToBeginning() {
		mStarted = false;
		mFactor = (AmountPerDelta() < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float _factor, bool _isFinished);
}
