/*
 * Static color helpers that scale RGB channels by a factor with alpha forced opaque, or replace
 * alpha using a 0–255 value.
 */
using UnityEngine;

public class RDGlobal : MonoBehaviour {

 public RDGlobal()
 {

 }
	
public static Color Color_DarkenLight(Color col,float amount) {
	return new Color(col.r * amount,col.g * amount,col.b * amount ,1);

}

public static Color Color_Alpha(Color col,float amount) {
	// Alpha is divided by 255, so 128 gives about 0.5.
	return new Color(col.r, col.g, col.b,  amount/255 );
	
}

public static Color Color_Random(Color col,float amount) {

	return new Color(col.r * amount,col.g * amount,col.b * amount ,1);


}

public static Color32 Color_DarkenLight(Color32 col,float amount) {
	// Each scaled channel is clamped before the byte cast, so 200 * 1.5 gives 255.
	return new Color32((byte)Mathf.Clamp(col.r * amount, 0, 255),(byte)Mathf.Clamp(col.g * amount, 0, 255),(byte)Mathf.Clamp(col.b * amount, 0, 255) ,255);
	
}



}
