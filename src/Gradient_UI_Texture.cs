/*
 * Draws a UITexture quad with a two-color gradient instead of a flat tint, choosing the color pair
 * from the widget color's red channel. OnFill converts the rectangle to UV space, pushes the
 * colors, lets the base Fill emit geometry, then trims the color list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gradient_UI_Texture: UITexture {

	[HideInInspector]
	public int index = 1;

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		// The red channel works as a selector rather than a tint, so a red of 11/255 gives index
		// 11.
		index = (int)(mColor.r * 255);

		Color32[] BONUS_COLORS = new Color32[] {
			new Color32( 12,  30,  58, 255),
			new Color32( 27,  19,  50, 255),
			new Color32( 36,  21,  41, 255),
			new Color32( 11,  28,  32, 255),
			new Color32( 26,  37,  48, 255)
		};

		Color32 color1 = Color.black;
		Color32 color2 = Color.white;

		// Indices 11 to 15 are checked separately from the chain for 0 to 7 and 101, and any other
		// index keeps black and white.
		if(index == 11) {
			color1 = new Color32(252,  53,  76, 255);
			color2 = new Color32( 10, 191, 188, 255);
		}

		if(index == 12) {
			color1 = new Color32( 95,  44, 130, 255);
			color2 = new Color32( 73, 160, 157, 255);
		}

		if(index == 13) {
			color1 = new Color32( 81,  74, 157, 255);
			color2 = new Color32( 36, 198, 220, 255);
		}

		if(index == 14) {
			color2 = new Color32(251,  90, 150, 255); 
			color1 = new Color32(205,  33, 107, 255);
		}

		if(index == 15) {
			color2 = new Color32( 36,  34,  39, 255); 
			color1 = new Color32(205,  33, 107, 255);
		}

		if (index == 0) {
			color1 = new Color32( 125,  35,  155, 255);
			color2 = new Color32( 37,  111,  211, 255); }
		else if(index == 1) {
			color2 = new Color32( 44,  175,  215, 255);
			color1 = new Color32( 14,  112,  194, 255); }
		else if(index == 2) {
			color2 = new Color32( 25,  196, 200, 255);
			color1 = new Color32( 14,  112,  194, 255); }
		else if(index == 3) {
			color2 = new Color32(204,  72, 214, 255);
			color1 = new Color32(144,  74, 200, 255); }
		else if(index == 4) {
			color2 = new Color32(180,  52, 152, 255);
			color1 = new Color32(147,  66, 214, 255); }
		else if(index == 5) {
			color2 = new Color32(255, 106, 167, 255);
			color1 = new Color32(236,  61, 145, 255); }
		else if(index == 6) {
			color2 = new Color32(255, 138, 119, 255);
			color1 = new Color32(255,  74,  74, 255); }
		else if(index == 7) {
			color2 = new Color32( 83,  93, 135, 255);
			color1 = new Color32( 61,  67,  98, 255); }
		else if(index == 101) {
			color2 = new Color32(255, 106, 167, 255);
			color1 = new Color32( 0, 0, 0, 0);}

		// The colors are chosen before this check, but nothing is emitted when there is no
		// texture.
		Texture tex = mainTexture;
		if (tex == null) return;
		// mRect is in UV units, so it is scaled to pixels before the pixel border is subtracted
		// and then scaled back. For example, a 256-wide texture with border.x 8 gives region.xMin
		// 8/256 = 0.03125.
		Rect rect = new Rect(mRect.x * tex.width, mRect.y * tex.height, tex.width * mRect.width, tex.height * mRect.height);
		Rect region = rect;
		Vector4 b = border;
		region.xMin += b.x;
		region.yMin += b.y;
		region.xMax -= b.z;
		region.yMax -= b.w;
		float xscale = 1f / tex.width;
		float yscale = 1f / tex.height;
		rect.xMin *= xscale;
		rect.xMax *= xscale;
		rect.yMin *= yscale;
		rect.yMax *= yscale;
		region.xMin *= xscale;
		region.xMax *= xscale;
		region.yMin *= yscale;
		region.yMax *= yscale;

		cols.Add(color2);
		cols.Add(color2);
		cols.Add(color1);
		cols.Add(color1);
		// This is recorded before Fill so that onPostFill gets the index of the first new vertex.
		int start = verts.size;
		this.Fill(verts, uvs, cols, rect, region);
		// Remove the last four colors
		cols.RemoveAt(cols.size-1);
		cols.RemoveAt(cols.size-1);
		cols.RemoveAt(cols.size-1);
		cols.RemoveAt(cols.size-1);
		
		if (this.onPostFill != null)
			this.onPostFill(this, start, verts, uvs, cols);
	}
		

}
