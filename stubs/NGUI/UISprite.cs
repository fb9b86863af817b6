// Replacement for the NGUI UI kit's UISprite, written from its callers in src/; not NGUI's code.
// A sprite from an atlas, named by spriteName (no atlas here; the name is kept).

public class UISprite : UIBasicSprite
{
	public string spriteName;
}
