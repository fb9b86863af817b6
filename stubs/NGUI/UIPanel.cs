// Replacement for the NGUI UI kit's UIPanel, written from its callers in src/; not NGUI's code.
// A group of widgets with a shared alpha (0..1).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
