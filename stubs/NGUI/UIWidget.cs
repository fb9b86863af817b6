// Replacement for the NGUI UI kit's UIWidget, written from its callers in src/; not NGUI's code.
// A coloured, sized UI element. Once a frame (from Update) its geometry is refilled through
// OnFill into the public verts / uvs / cols lists, which stay readable until the next frame.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

	public OnPostFillCallback onPostFill;

	// The geometry of the last fill.
	public BetterList<Vector3> verts = new BetterList<Vector3>();
	public BetterList<Vector2> uvs = new BetterList<Vector2>();
	public BetterList<Color32> cols = new BetterList<Color32>();

	public int width = 100;
	public int height = 100;

	protected Color mColor = Color.white;
	protected Vector4 mBorder = Vector4.zero;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public virtual Texture mainTexture
	{
		get { return null; }
		set { }
	}

	public virtual Vector4 border
	{
		get { return mBorder; }
		set { mBorder = value; }
	}

	/// <summary>Adds this widget's geometry to the lists; a plain widget adds nothing.</summary>
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}

	// Refills the geometry once a frame while the widget is active and enabled.
	void Update()
	{
		verts.Clear();
		uvs.Clear();
		cols.Clear();
		OnFill(verts, uvs, cols);
	}
}
