// Replacement for the NGUI UI kit's TweenRotation, written from its callers in src/; not NGUI's code.
// Tweens the transform's local rotation between two sets of euler angles (degrees).
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}
