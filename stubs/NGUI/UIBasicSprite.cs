// Replacement for the NGUI UI kit's UIBasicSprite, written from its callers in src/; not NGUI's code.
// The common base of sprites and textures: a flip setting and a helper that adds one quad.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Flip flip = Flip.Nothing;

	/// <summary>
	/// Adds one quad covering the widget (centred, width x height): 4 vertices in the order
	/// bottom-left, top-left, top-right, bottom-right, their uvs taken from outer (mirrored by
	/// flip), and 4 copies of the widget's colour. inner (the sliced border region) is not used.
	/// </summary>
	protected void Fill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Rect outer, Rect inner)
	{
		float x0 = -width * 0.5f, x1 = width * 0.5f;
		float y0 = -height * 0.5f, y1 = height * 0.5f;
		verts.Add(new Vector3(x0, y0, 0f));
		verts.Add(new Vector3(x0, y1, 0f));
		verts.Add(new Vector3(x1, y1, 0f));
		verts.Add(new Vector3(x1, y0, 0f));

		float u0 = outer.xMin, u1 = outer.xMax;
		float v0 = outer.yMin, v1 = outer.yMax;
		if (flip == Flip.Horizontally || flip == Flip.Both) { float t = u0; u0 = u1; u1 = t; }
		if (flip == Flip.Vertically || flip == Flip.Both) { float t = v0; v0 = v1; v1 = t; }
		uvs.Add(new Vector2(u0, v0));
		uvs.Add(new Vector2(u0, v1));
		uvs.Add(new Vector2(u1, v1));
		uvs.Add(new Vector2(u1, v0));

		Color32 c = mColor;
		cols.Add(c);
		cols.Add(c);
		cols.Add(c);
		cols.Add(c);
	}
}
