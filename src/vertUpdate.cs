/*
 * Every frame, in edit mode too, paints every vertex of this object's mesh with newColor, while
 * Start fills a four-color table shared by all instances.
 */
using UnityEngine;


[ExecuteInEditMode]
public class vertUpdate : MonoBehaviour {

	public static Color[] shapeColors;

	public Color newColor = Color.white;

	// Use this for initialization
	void Start () {
		// The table is static, so each instance's Start rewrites it and only reallocates it when
		// it is missing or shorter than four.
		if (shapeColors == null || shapeColors.Length < 4)
			shapeColors = new Color[4];
		shapeColors[0] = new Color32(65,148,255,255);
		shapeColors[1] = new Color32(246,72,147,255);
		shapeColors[2] = new Color32(160,95,255,255);
		shapeColors[3] = new Color32(83,226,104,255);
	}
	
	// Update is called once per frame
	void Update () {
		
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Color[] colors = new Color[mesh.vertices.Length];

			for (int a = 0; a < mesh.vertices.Length; a++)
			{
				colors[a] = newColor;
			
		}

		mesh.colors = colors;
	}
}
