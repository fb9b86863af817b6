/*
 * Eases the camera toward the player on the enabled axes, keeping the offset captured in Awake or
 * RecalculateDiff. When the camera's local y changes, that vertical movement is passed, scaled by
 * -5, to four parallax sets.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour {
	public Transform Player;
	private float Zdiff,Ydiff,Xdiff;
	private Transform localTransform;
	public bool XFollow,YFollow,ZFollow;

	[HideInInspector]
	public float PrevZ,PrevY,PrevX;
	private float diff;
	public static float intialZDiff = 0;

	public float PrevPlayerY;
	void Awake(){
		localTransform = transform;
		if(XFollow)
		{
			Xdiff = transform.position.x - Player.transform.position.x;
			PrevX = localTransform.localPosition.x;
		}
		if(YFollow){
			Ydiff = transform.position.y - Player.transform.position.y;
			PrevY = localTransform.localPosition.y;
		}
	}

	/// <summary>
	/// Copies the shared static intialZDiff into Zdiff when Z follow is on.
	/// </summary>
	public void SetInitialDiff(){
		if(ZFollow)
		{
			Zdiff = intialZDiff;					
		}
	}
	/// <summary>
	/// Call after moving the camera or player so later Lerps keep the new offset instead of pulling
	/// back to the old one.
	/// </summary>
	public void RecalculateDiff(){
		if(XFollow)
		{
			Xdiff = transform.position.x - Player.transform.position.x;
			PrevX = localTransform.localPosition.x;
		}
		if(YFollow){
			Ydiff = transform.position.y - Player.transform.position.y;
			PrevY = localTransform.localPosition.y;
			PrevPlayerY = Player.position.y;
		}
	}

	void Update () {

		if(YFollow)
		{
			if(PrevY!=localTransform.localPosition.y)
			{
				// A camera rise of 2 units since the last frame gives an offset of -10 to every
				// set.
				diff = localTransform.localPosition.y- PrevY;
				
				NGUI_Manager._instance._3d.Par_set1.PefromOffset(-diff*5f);
				NGUI_Manager._instance._3d.Par_set2.PefromOffset(-diff*5f);
				
				NGUI_Manager._instance._3d.set1.PefromOffset(-diff*5f);
				NGUI_Manager._instance._3d.set2.PefromOffset(-diff*5f);

				PrevPlayerY = Player.position.y;
				PrevY = localTransform.localPosition.y;
			}
			// Moves a fraction, smoothDeltaTime times 2, of the remaining gap each frame, so the
			// camera trails the player.
			localTransform.position  =  Vector3.Lerp(localTransform.position, new Vector3(localTransform.position.x, Player.transform.position.y + Ydiff, localTransform.position.z), Time.smoothDeltaTime *2);
		}
		if(XFollow)
		{
			if(PrevX!=localTransform.position.x)
			{
				diff = localTransform.localPosition.x- PrevX;
				PrevX = localTransform.position.x;
			}
			localTransform.position  =  Vector3.Lerp(localTransform.position, new Vector3(Player.transform.position.x + Xdiff, localTransform.position.y , localTransform.position.z), Time.smoothDeltaTime *3);
		}

	}
	
}
