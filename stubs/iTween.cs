// Replacement for the iTween animation library, written from its callers in src/; not iTween's code.
// Each running tween is an iTween component on the object it moves, so GetComponents<iTween>()
// finds them and Stop / Destroy ends them. Tweens run on scaled time (Time.deltaTime) and ease
// linearly.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	enum Kind { Value, ShakeRotation, ShakePosition, Audio }

	Kind kind;
	float time;
	float elapsed;
	bool done;

	// ValueTo
	float fromValue, toValue;
	GameObject updateTarget;
	string updateMethod;

	// ShakeRotation / ShakePosition: the transform is put back to these at the end.
	Vector3 amount;
	Quaternion startRotation;
	Vector3 startPosition;

	// AudioTo
	AudioSource audioSource;
	float fromVolume, toVolume, fromPitch, toPitch;

	/// <summary>Makes a Hashtable from name, value, name, value, ...</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>
	/// Moves a float from "from" to "to" over "time" seconds, sending the "onupdate" message with
	/// the current value to "onupdatetarget" (default: target) each frame; the last one sends "to".
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = Kind.Value;
		tween.fromValue = args.ContainsKey("from") ? Convert.ToSingle(args["from"]) : 0f;
		tween.toValue = args.ContainsKey("to") ? Convert.ToSingle(args["to"]) : 0f;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.updateTarget = args["onupdatetarget"] as GameObject;
		if (tween.updateTarget == null) tween.updateTarget = target;
		tween.updateMethod = args["onupdate"] as string;
	}

	/// <summary>Shakes the local rotation by up to amount (degrees), fading out over time, then restores it.</summary>
	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = Kind.ShakeRotation;
		tween.amount = amount;
		tween.time = time;
		tween.startRotation = target.transform.localRotation;
	}

	/// <summary>Shakes the local position by up to amount, fading out over time, then restores it.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = Kind.ShakePosition;
		tween.amount = amount;
		tween.time = time;
		tween.startPosition = target.transform.localPosition;
	}

	/// <summary>Moves the volume and pitch of the object's AudioSource to the given values over time.</summary>
	public static void AudioTo(GameObject target, float volume, float pitch, float time)
	{
		AudioSource source = target.GetComponent<AudioSource>();
		if (source == null) return;
		iTween tween = target.AddComponent<iTween>();
		tween.kind = Kind.Audio;
		tween.time = time;
		tween.audioSource = source;
		tween.fromVolume = source.volume;
		tween.fromPitch = source.pitch;
		tween.toVolume = volume;
		tween.toPitch = pitch;
	}

	/// <summary>Ends every tween running on the object, leaving values where they are (shakes are put back).</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.PutBack();
			tween.enabled = false;
			Destroy(tween);
		}
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		bool last = t >= 1f;

		if (kind == Kind.Value)
		{
			float value = last ? toValue : fromValue + (toValue - fromValue) * t;
			if (updateTarget != null && !string.IsNullOrEmpty(updateMethod))
				updateTarget.SendMessage(updateMethod, value);
		}
		else if (kind == Kind.ShakeRotation)
		{
			if (last) transform.localRotation = startRotation;
			else transform.localRotation = startRotation * Quaternion.Euler(Shake(1f - t));
		}
		else if (kind == Kind.ShakePosition)
		{
			if (last) transform.localPosition = startPosition;
			else transform.localPosition = startPosition + Shake(1f - t);
		}
		else if (kind == Kind.Audio)
		{
			if (audioSource != null)
			{
				audioSource.volume = last ? toVolume : fromVolume + (toVolume - fromVolume) * t;
				audioSource.pitch = last ? toPitch : fromPitch + (toPitch - fromPitch) * t;
			}
		}

		if (last)
		{
			done = true;
			Destroy(this);
		}
	}

	// A random offset within +-amount on each axis, scaled by fade.
	Vector3 Shake(float fade)
	{
		return new Vector3(
			UnityEngine.Random.Range(-amount.x, amount.x) * fade,
			UnityEngine.Random.Range(-amount.y, amount.y) * fade,
			UnityEngine.Random.Range(-amount.z, amount.z) * fade);
	}

	// A shake ended early (Stop, or Destroy where the engine sends OnDestroy) still puts the
	// transform back.
	void OnDestroy()
	{
		PutBack();
	}

	void PutBack()
	{
		if (done) return;
		done = true;
		if (kind == Kind.ShakeRotation) transform.localRotation = startRotation;
		else if (kind == Kind.ShakePosition) transform.localPosition = startPosition;
	}
}
