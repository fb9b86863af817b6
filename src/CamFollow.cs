using UnityEngine;

public class CamFollow : MonoBehaviour {
	public Transform Player;
	private float Zdiff,Ydiff,Xdiff;
	private Transform localTranform;
	public bool XFollow,YFollow,ZFollow;

	[HideInInspector]
	public float PrevZ,PrevY,PrevX;
	private float diff;
	/// <summary>
	/// Shared Z offset applied to every follower through SetInitialDiff.
	/// </summary>
	public static float intialZDiff = 0;

	public float PrevPlayerY;
	void Awake(){
		localTranform = transform;
		if(XFollow)
		{
			Xdiff = transform.position.x - Player.transform.position.x;
			PrevX = localTranform.localPosition.x;
		}
		if(YFollow){
			Ydiff = transform.position.y - Player.transform.position.y;
			PrevY = localTranform.localPosition.y;
		}
	}

	public void SetInitialDiff(){
		if(ZFollow)
		{
			Zdiff = intialZDiff;					
		}
	}
	/// <summary>
	/// Call after moving the player or camera directly so following resumes without a jump.
	/// </summary>
	public void RecalculateDiff(){
		if(XFollow)
		{
			Xdiff = transform.position.x - Player.transform.position.x;
			PrevX = localTranform.localPosition.x;
		}
		if(YFollow){
			Ydiff = transform.position.y - Player.transform.position.y;
			PrevY = localTranform.localPosition.y;
			PrevPlayerY = Player.position.y;
		}
	}

	void Update () {

		if(YFollow)
		{
			// Each frame the camera moved vertically shifts all parallax layers by five times that
			// movement in the opposite direction, e.g. a 2 unit rise offsets them by -10.
			if(PrevY!=localTranform.localPosition.y)
			{
				diff = localTranform.localPosition.y- PrevY;
				
				NGUI_Manager._instance._3d.Par_set1.PefromOffset(-diff*5f);
				NGUI_Manager._instance._3d.Par_set2.PefromOffset(-diff*5f);
				
				NGUI_Manager._instance._3d.set1.PefromOffset(-diff*5f);
				NGUI_Manager._instance._3d.set2.PefromOffset(-diff*5f);

				PrevPlayerY = Player.position.y;
				PrevY = localTranform.localPosition.y;
			}
			// Eases toward the target rather than snapping; a larger time factor makes the
			// catch-up faster.
			localTranform.position  =  Vector3.Lerp(localTranform.position, new Vector3(localTranform.position.x, Player.transform.position.y + Ydiff, localTranform.position.z), Time.smoothDeltaTime *2);
		}
		if(XFollow)
		{
			if(PrevX!=localTranform.position.x)
			{
				diff = localTranform.localPosition.x- PrevX;
				PrevX = localTranform.position.x;
			}
			localTranform.position  =  Vector3.Lerp(localTranform.position, new Vector3(Player.transform.position.x + Xdiff, localTranform.position.y , localTranform.position.z), Time.smoothDeltaTime *3);
		}

	}
	
}
