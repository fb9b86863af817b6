// Replacement for the NGUI UI kit's UITexture, written from its callers in src/; not NGUI's code.
// A widget that shows one whole texture; mRect is the part of it used, in 0..1 units.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	protected Rect mRect = new Rect(0f, 0f, 1f, 1f);
	Texture mTexture;

	public override Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
