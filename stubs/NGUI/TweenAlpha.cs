// Replacement for the NGUI UI kit's TweenAlpha, written from its callers in src/; not NGUI's code.
// Tweens the alpha of the UIWidget on the same object, or of its UIPanel if it has no widget.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		// Written so that factor 0 gives exactly from and 1 exactly to.
		float a = from * (1f - factor) + to * factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = a;
			return;
		}
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.alpha = a;
	}
}
