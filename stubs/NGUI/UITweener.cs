// Replacement for the NGUI UI kit's UITweener, written from its callers in src/; not NGUI's code.
// Base of the tweens. While enabled, a tween waits `delay` seconds and then moves its factor
// from 0 to 1 (forward) or 1 to 0 (reverse) over `duration` seconds of unscaled time, applying
// the value between `from` and `to` each frame. A Once tween switches itself off at its end,
// Loop starts over, PingPong turns around.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;

	float mFactor = 0f;
	bool mForward = true;
	bool mStarted = false;   // false until the delay has been armed
	float mDelayLeft = 0f;

	/// <summary>Progress of the tween, 0 at `from` and 1 at `to`.</summary>
	public float tweenFactor { get { return mFactor; } }

	public void Play() { Play(true); }

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Sets the direction and switches the tween on; the factor carries on from where it is.</summary>
	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	/// <summary>Puts the factor back at the start of the current direction, applies that value and re-arms the delay.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		OnUpdate(mFactor);
	}

	void Update()
	{
		float dt = Time.unscaledDeltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;   // what is left of this frame after the delay
			mDelayLeft = 0f;
		}

		float step = duration > 0f ? dt / duration : 1f;
		mFactor += mForward ? step : -step;

		bool finished = false;
		if (style == Style.Once)
		{
			if (mFactor >= 1f) { mFactor = 1f; finished = mForward; }
			else if (mFactor <= 0f) { mFactor = 0f; finished = !mForward; }
		}
		else if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.FloorToInt(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.FloorToInt(mFactor);
		}
		else
		{
			// PingPong: bounce off either end and go the other way.
			while (mFactor > 1f || mFactor < 0f)
			{
				if (mFactor > 1f) { mFactor = 2f - mFactor; mForward = false; }
				else { mFactor = -mFactor; mForward = true; }
			}
		}

		OnUpdate(mFactor);
		if (finished) enabled = false;
	}

	/// <summary>Applies the value at the given factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor);
}
