/*
 * Animates background particles. Big and Small particles are set up once in Start with a random
 * scale (0.5 to 0.6 or 0.4 to 0.5), a random spot and a delayed alpha tween between two fixed
 * levels. FireStar particles call fireStar on a repeating timer; each call chooses a start and a
 * target point, turns the sprite along the line between them and plays a 0.35 s move with a fade
 * to zero. Randomize re-rolls scale, position and alpha range for Big and Small.
 */
using System;
using UnityEngine;

public class ParticleForce_OLD : MonoBehaviour
{
	public enum ParticleType { Big=0,Small=1,FireStar=2};
	public ParticleType particleType;
	float timer;
	Vector3 currentDir;
	Transform parTransform;
	private float NextDesireTimer =2;
	TweenAlpha ta;
	TweenPosition tp;
	UISprite spr;
	void Start ()
	{
		parTransform = transform;
		ta = GetComponent<TweenAlpha>();
		
		if (particleType == ParticleType.Big || particleType == ParticleType.Small)
		{
			float factor = 1f;
			if (particleType == ParticleType.Big)
			{
				ta.from = 0.55f;
				ta.to = 1f;
				factor = UnityEngine.Random.Range(0.5f,0.6f);
			}
			else if (particleType == ParticleType.Small)
			{
				ta.from = 0.25f;
				ta.to = 0.75f;
				factor = UnityEngine.Random.Range(0.4f,0.5f);
			}
			// Integer Random.Range excludes the maximum, so each particle waits 1, 2 or 3 s before
			// its alpha tween starts; the duration is a float from 0.6 to 1.5 s.
			ta.delay = UnityEngine.Random.Range(1,4);
			ta.duration =  UnityEngine.Random.Range(0.6f,1.5f);
			ta.Play();
			parTransform.localScale = new Vector3(factor,factor,factor) * 1f;
	
			// Random placement in a 600 by 666 box centred on the parent.
			parTransform.localPosition = new Vector3(UnityEngine.Random.Range(-300f, 300f), UnityEngine.Random.Range(-333f, 333f), 0f);
		}
		if (particleType == ParticleType.FireStar)
		{
			tp = GetComponent<TweenPosition>();
			// First streak after 0 or 1 s, then repeated at an interval fixed once per particle
			// between 8 and 10 s.
			InvokeRepeating("fireStar",UnityEngine.Random.Range(0,2),UnityEngine.Random.Range(8f,10f));
		}
	}
	void fireStar()
	{
		int randPos = UnityEngine.Random.Range(2,5);
		 Vector3 initPos = Vector3.zero;
		 Vector3 targetPos = Vector3.zero;

		if (randPos == 0)
		{
			initPos = new Vector3(UnityEngine.Random.Range(-600, -400), UnityEngine.Random.Range(200, 300), 0);
			targetPos = new Vector3(UnityEngine.Random.Range(-200, 150), 0, 0);
		}
		
		else if (randPos == 1)
		{
			initPos = new Vector3(UnityEngine.Random.Range(600, 400), UnityEngine.Random.Range(450, 500), 0);
			targetPos = new Vector3(UnityEngine.Random.Range(-200, 100), 0, 0);
		}
		
		else if (randPos == 2)
		{
			initPos = new Vector3(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(400, 500), 0);
			targetPos = new Vector3(UnityEngine.Random.Range(40, 80), UnityEngine.Random.Range(-104, -60), 0);
			
		}
		else if (randPos == 3)
		{
			initPos = new Vector3(UnityEngine.Random.Range(-400, -351), UnityEngine.Random.Range(166, 350), 0);
			targetPos = new Vector3(UnityEngine.Random.Range(40, 80), UnityEngine.Random.Range(-104, -60), 0);
			
		}
		else if (randPos ==4)
		{
			initPos = new Vector3(UnityEngine.Random.Range(-192, -200), UnityEngine.Random.Range(351, 400), 0);
			
			targetPos = new Vector3(UnityEngine.Random.Range(40, 80), UnityEngine.Random.Range(-104, -60), 0);
		}
		
		// Angle of the line from target back to start, measured from the x axis; Vector3.Angle is
		// unsigned (0 to 180). Example: start (0, 450) and target (60, -80) give (-60, 530), about
		// 96.5 degrees.
		float ang = Vector3.Angle(new Vector3(1, 0, 0), initPos-targetPos );
		
		parTransform.localRotation =Quaternion.Euler(0,0,ang);
		tp.from.Set(initPos.x,initPos.y,initPos.z);
		tp.to.Set(targetPos.x,targetPos.y,targetPos.z);

		tp.ResetToBeginning();
		tp.PlayForward();

		// Once keeps the fade from looping, so the streak stays invisible until the next fireStar
		// call.
		ta.style = UITweener.Style.Once;
		ta.from = 1; ta.to = 0; 
		ta.ResetToBeginning();
		ta.PlayForward();
		
		tp.delay = 0; ta.delay = 0;
		tp.duration = 0.35f; ta.duration = 0.35f;
	}
	void Randomize()
	{
		
		float factor = 1f;
		if (particleType == ParticleType.Big)
		{
			ta.from = 0.45f;
			ta.to = 0.75f;
			factor = UnityEngine.Random.Range(0.5f,0.6f);
		}
		else if (particleType == ParticleType.Small)
		{
			ta.from = 0.2f;
			ta.to = 0.55f;
			factor = UnityEngine.Random.Range(0.4f,0.5f);
		}
		
		parTransform.localScale = new Vector3(factor,factor,factor) * 1f;
		
		parTransform.localPosition = new Vector3(UnityEngine.Random.Range(-199f, 199f), UnityEngine.Random.Range(-356f, 356f), 0);
		
		
		
	}
}
