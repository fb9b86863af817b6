/*
 * Animates one track shape: MakeStart grows the child sprite's width from 0 to 23 in Update,
 * MakeStop shrinks it back, and once it drops below 1 MadePass deactivates the object. Every
 * deactivation path sets isAvailable back to true, the flag FadePoint checks and Awake
 * initialises. Rotating elements spin while the game is running, and TriAngleOUT elements can
 * slide in from just outside with MakeOuter and fade their audio on stop.
 */
using UnityEngine;

public class RoundElement : MonoBehaviour 
{
    [HideInInspector]
    public UISprite childSprite;
	public bool isStart = false, isStop = false,isRotate = false,isOuter = false;
	float tempSize=0;
	public enum ShapeType  {TriAngleIN=0,TriAngleOUT=1,PointIN=2,PointOUT=3,STAR=4};
	[HideInInspector]
	public AudioSource outerAudioSource;
	
	public ShapeType shapeType;
	
	TweenPosition tp;
	public TweenScale ts;
	public TweenColor tc;
	
	public static RoundElement currentStuckElement;
	[HideInInspector]
	public bool isAvailable = true;
	void Awake () 
	{
		isStart = false;
		isAvailable = true;
		childSprite = transform.GetChild(0).GetComponent<UISprite>();
		
		if (shapeType == ShapeType.STAR)
		childSprite = transform.FindChild("star").GetComponent<UISprite>();
		
		// Only TriAngleOUT caches tp and its AudioSource, so MakeOuter needs that type.
		if (shapeType == ShapeType.TriAngleOUT)
		{
			outerAudioSource = GetComponent<AudioSource>();
			tp = GetComponent<TweenPosition>();
		}
	}
	void DealyPass()
	{
		NGUITools.SetActiveSelf(gameObject,false);
		isRotate = false;
		isAvailable = true;
	}
	public void MadePass()
	{
		if (isRotate)
		{
			// A rotating element is moved to y 5000 at once and only deactivated 0.65 s later.
			transform.localPosition = new Vector3(0,5000,0);
			Invoke("DealyPass",0.65f);	
		}
		else
		{
			NGUITools.SetActiveSelf(gameObject,false);
			isRotate = false;
			isAvailable = true;	
		}
	}
	void DelayHide()
	{
		NGUITools.SetActiveSelf(gameObject,false);
		isAvailable = true;
	}
	public void FadePoint()
	{
		// Does nothing for an element already marked free.
		if (isAvailable) return;
		
		isRotate = false;
		if (shapeType == ShapeType.PointIN || shapeType == ShapeType.PointOUT)
		{
			ts.from.Set(1,1,1);
			ts.to.Set(0,0,0);	
			ts.ResetToBeginning();
			ts.PlayForward();

			ts.duration = 0.5f;
		}
		
		else if (shapeType == ShapeType.STAR)
		{
			ts.from.Set(1,1,1);
			ts.to.Set(0,0,0);	
			ts.ResetToBeginning();
			ts.PlayForward();
			ts.duration = 0.5f;
		}

		Invoke("DelayHide",0.5f);
	}
	public void MakeRotate()
	{
		isRotate = true;
	}
	public void MakeStart()
	{
		
		transform.localPosition = Vector3.zero;
		isStart = true;
		tempSize = 0;
		childSprite.width = 0;
		
	}
	public void MakeOuter()
	{
		transform.Translate(Vector3.up * 1f,Space.Self);
		
		isOuter = true;
		tempSize = 0;
		childSprite.width = 0;
		Vector3 pos = transform.localPosition;
		tp.from.Set(pos.x,pos.y,pos.z);
		tp.to.Set(0,0,0);
		tp.ResetToBeginning();
		// Scaled by game speed: 0.4 s at GlobalSpeed 1, 0.2 s at 2.
		tp.duration = 0.4f/PlayerControll.GlobalSpeed;
		tp.PlayForward();
	}
	public void OuterTweenOver()
	{
		AudioManager._instance.Play_Effect_TriOUT1();
	}
	public void ReBirth()
	{
		NGUITools.SetActiveSelf(gameObject,false);
		isAvailable = true;
		isRotate = false;
	}
	public void MakeStop()
	{
		if(shapeType == ShapeType.TriAngleOUT)
		{
			if(GameData.isSound)
			{
				// Fades this object's audio volume to 0 over 0.45 s when sound is on.
				iTween.AudioTo(gameObject,0f,1f,0.45f);
			}
		}
		isStop = true;
		// The shrink starts at full width 23, even if growth was still running.
		tempSize = 23;
		childSprite.width = 23;
	}
	public void Update()
	{
		if (Time.timeScale == 0)
			return;
		
		if (isStart)
		{
			// Grows 60 units per second times GlobalSpeed, so the full 23 takes about 0.38 s at
			// speed 1.
			tempSize += Time.smoothDeltaTime * 60 * PlayerControll.GlobalSpeed;
			
			if (tempSize > 23)
			{
				isStart = false;
				tempSize = 23;
			}
			childSprite.width = (int)tempSize;
			childSprite.height = 23;
		}
		if (isStop)
		{
			
			tempSize -= Time.smoothDeltaTime * 60 * PlayerControll.GlobalSpeed;
			if (tempSize < 1)
			{
				isStop = false;
				tempSize = 0;
				MadePass();
				
			}
			childSprite.width = (int)tempSize;
			childSprite.height = 23;
		}
		if (isRotate && GameData.isStarted)
		{
			// 0.5 × 58 = 29 degrees per second.
			transform.Rotate(new Vector3(0,0,0.5f * Time.smoothDeltaTime * 58));
			
		}
	}
	
	
}
