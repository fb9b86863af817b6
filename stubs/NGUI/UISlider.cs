// Replacement for the NGUI UI kit's UISlider, written from its callers in src/; not NGUI's code.
// A progress bar whose value is kept between 0 and 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 0f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
