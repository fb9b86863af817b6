/*
 * Captures the screen after a camera finishes rendering, driven by static flags that other code
 * sets. A set isRead writes a full-screen PNG named with the screen height and the counter i. A
 * set isCustomCharacterRead reads a horizontal band into customCharacterTexture2d, saves it and
 * starts the character share. A set isCustomRead only invokes customreadComplete. Each branch
 * clears its own flag, so one request yields one capture.
 */
using UnityEngine;
using System.IO;


public class ScreenShot : MonoBehaviour {

	public static bool isRead = false;
	public static bool isCustomRead = false;
	public static bool isCustomCharacterRead = false;
	
	public static byte[] imageBytes;
	public static Texture2D customTexture2d;
	public static Texture2D customCharacterTexture2d;

	public static _CustomReadcomplete customreadComplete;
	public static _CustomReadcomplete customcharacterreadComplete;
	public static  int i=1;
	public delegate void _CustomReadcomplete();
	public delegate void _CustomCharacterReadcomplete();
	void OnPostRender() {
			if (isRead) {
				// Incremented before the file is named, so the first full-screen file uses 2.
				i++;
				Texture2D SunTexture2d = new Texture2D(Screen.width, Screen.height,TextureFormat.RGB24, false); // （图片宽度，图片高度，TectureFormat格式，是否关闭MipMaps）
				SunTexture2d.ReadPixels (new Rect (0, 0, Screen.width,Screen.height), 0, 0);   // （需要截取的长方形区域X坐标，截取的长方形区域Y坐标，截取的长方形区域宽度，截取的长方形区域高度）
				SunTexture2d.Apply ();
				imageBytes = SunTexture2d.EncodeToPNG ();
				Destroy (SunTexture2d);
				string SunImagePath = (Path.Combine(Application.persistentDataPath, Screen.height+"Screenshot"+i+".png"));
				Debug.Log (SunImagePath);
				File.WriteAllBytes (SunImagePath, imageBytes);
				
				isRead=false;
			}
		
		if( isCustomCharacterRead )
		{
			Debug.Log("CustomCharacterRead begin");
			int recWidth = (int)(Screen.width * 1.0);//宽度
			int recHeight = (int)(Screen.height * 0.6);//高度
			int recX = Screen.width / 2 - (recWidth / 2);//x轴
			// For a 1000-pixel-high screen, recHeight is 600 and recY is 1000 - 600 - 180 = 220;
			// ReadPixels measures y from the bottom, so the band spans rows 220 to 820.
			int recY = (int)(Screen.height-(recHeight)-(recHeight * 0.3f));//y轴 - 屏幕高度
			
			//方法读取图片
			Destroy (customCharacterTexture2d);
			//readPixels(Rect , X , Y , bool)  Rect：采集屏幕的起点

			customCharacterTexture2d=new Texture2D(recWidth,recHeight,TextureFormat.RGB24,false);
			customCharacterTexture2d.ReadPixels (new Rect(recX,recY,recWidth,recHeight),0,0);
			customCharacterTexture2d.Apply ();
			
			imageBytes = customCharacterTexture2d.EncodeToPNG ();
			string SunImagePath = (Path.Combine(Application.persistentDataPath, "Screenshot"+i+".png"));
			Debug.Log (SunImagePath);
			File.WriteAllBytes (SunImagePath, imageBytes);
			
			isCustomCharacterRead=false;
			
			Custom_Sharing.instance.DelayCharacterShare();
		}
		
		if( isCustomRead )
		{
			isCustomRead=false;
			
			if (customreadComplete!=null) {
				customreadComplete();
			}
			
			return;
		}
	}
}
