/*
 * Drives spark particles that react to static game events. Awake uses particleType to cache the
 * NGUI alpha, scale and, for Normal and Match, position tweens, and subscribes the instance either
 * to GameLogic's collision, bonus, reverse and restart events or to Player.doMatch. A burst
 * recentres the particle, gives its Rigidbody a random push, picks a sprite size and colour and
 * plays a fade-out and shrink, while Reverse_Collision plays a gathering animation instead.
 * onReset then disables the tweens and, for moving types, stops the body; it runs on restart or,
 * for Match, on a timer. Ripple particles just replay their tweens whenever enabled.
 */
using System;
using UnityEngine;

public class ParticleForce : MonoBehaviour
{
	/// <summary>
	/// Set to true by any particle's Reverse_Collision; nothing in this class clears it.
	/// </summary>
	public static bool isReverseCollision = false;
	public enum ParticleType { Normal=0,Ripple=1,Checker=2,Match=3};
	public ParticleType particleType;

	TweenAlpha ta;
	UISprite spr;
	TweenScale ts;
	TweenPosition tp;

	/// <summary>
	/// When true, Match bursts take a random colour from GameData.shapeColors instead of white.
	/// </summary>
	public static bool isBonus = false;

	private void Awake()
	{
	    // Ripple subscribes to nothing, so it only animates from OnEnable; Checker follows the
	    // reverse burst and the restart. Neither fetches a TweenPosition.
	    if (particleType == ParticleType.Ripple)
        {
            ta = GetComponent<TweenAlpha>();
            spr = GetComponent<UISprite>();
            ts = GetComponent<TweenScale>();
        }
        else if (particleType == ParticleType.Checker)
        {
            ta = GetComponent<TweenAlpha>();
            spr = GetComponent<UISprite>();
            ts = GetComponent<TweenScale>();
            GameLogic._onRestart += onReset;
            GameLogic.reverseCollison += Reverse_Collision;
        }
        else if (particleType == ParticleType.Match)
        {
            ta = GetComponent<TweenAlpha>();
            spr = GetComponent<UISprite>();
            ts = GetComponent<TweenScale>();
            tp = GetComponent<TweenPosition>();

            Player.doMatch += local_Match;
        }
        else
        {
            ta = GetComponent<TweenAlpha>();
            spr = GetComponent<UISprite>();
            ts = GetComponent<TweenScale>();
            tp = GetComponent<TweenPosition>();

            // Anything that reaches this branch, Normal included, is stored as Normal, which is
            // the value Reverse_Collision and onReset test for.
            particleType = ParticleType.Normal;

            GameLogic.doCollision += local_Collision;
            GameLogic.doCollisionMatch += local_Collision_Bonus;

            GameLogic._onRestart += onReset;
            GameLogic.reverseCollison += Reverse_Collision;

        }
	}
	void Start ()
	{
	
	}
	/// <summary>
	/// Ripple particles replay a 0.45 s fade and scale from their start values each time the object
	/// is enabled; other types do nothing here.
	/// </summary>
	void OnEnable()
	{
	    if (particleType == ParticleType.Ripple)
	    {
	        spr.color = Color.white;
            ta.duration = 0.45f;
            ts.duration = 0.45f;
            ta.ResetToBeginning();
            ta.Play();
		
            ts.ResetToBeginning();
            ts.Play();
        }
    }
    void local_Match()
    {
        // Cancels a reset still pending from the previous burst, so the 1 s timer below always
        // counts from this burst.
        CancelInvoke("onReset");
        transform.localPosition = Vector3.zero;

        int randSize = 1;

        if (!isBonus)
        {
            spr.color = Color.white;
        }
        else
        {
            spr.color = GameData.shapeColors[UnityEngine.Random.Range(0, GameData.shapeColors.Length)];
        }
        // Integer Random.Range excludes its maximum, so each axis gets -4 to 3, which times 22
        // gives -88 to 66.
        GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-4, 4), UnityEngine.Random.Range(-4, 4), 0) * 22);
        randSize = UnityEngine.Random.Range(3, 7);
        
        ta.duration = 0.9f;
        ts.duration = 0.9f;
        // onReset is invoked by name 0.1 s after the 0.9 s tweens finish, disabling them and
        // stopping the body.
        Invoke("onReset", 1f);

        spr.width = randSize;
        spr.height = randSize;
        ta.from = 0.7f;
        ta.to = 0f;
        ta.ResetToBeginning();

        ts.from.Set(1.3f, 1.3f, 1.3f);
        ts.to.Set(0.1f, 0.1f, 0.1f);
        ts.ResetToBeginning();
        
        ta.Play();
        ts.Play();
    }
    void local_Collision_Bonus()
    {
        transform.localPosition = Vector3.zero;
        // Velocity is cleared before the push, so the burst does not add to motion left over from
        // an earlier one.
        GetComponent<Rigidbody>().velocity = Vector3.zero;

        transform.localPosition = Vector3.zero;
        GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-4, 4), UnityEngine.Random.Range(-4, 4), 0) * 20);
        
        ta.from = 1f;
        ta.to = 0f;
        ta.ResetToBeginning();
        ta.duration = 1f;

        ts.from.Set(1.3f, 1.3f, 1.3f);
        ts.to.Set(0.1f, 0.1f, 0.1f);
        ts.ResetToBeginning();
        ts.duration = 1f;
        int randSize = UnityEngine.Random.Range(1, 5);

        spr.color = Color.white;

        spr.width = randSize;
        spr.height =randSize;

        ta.Play();
        ts.Play();
    }
    void local_Collision()
    {
        transform.localPosition = Vector3.zero;
        GetComponent<Rigidbody>().velocity = Vector3.zero;

        transform.localPosition = Vector3.zero;
        GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-4, 4), UnityEngine.Random.Range(-4, 4), 0) * 20);
        
        ta.from = 1f;
        ta.to = 0f;
        ta.ResetToBeginning();
        ta.duration = 1f;

        ts.from.Set(1.3f, 1.3f, 1.3f);
        ts.to.Set(0.1f, 0.1f, 0.1f);
        ts.ResetToBeginning();
        ts.duration = 1f;
        // Random size of 2 to 9 pixels; the bonus burst uses 1 to 4.
        int randSize = UnityEngine.Random.Range(2, 10);

        // Normal bursts take the currently selected character's colour.
        spr.color = Characters_cls.char_color[Characters_cls.currentSelected];

        spr.width = randSize;
        spr.height =randSize;

        ta.Play();
        ts.Play();
    }
    /// <summary>
    /// Plays the burst in reverse: Normal particles travel from where they are back to the origin
    /// while growing from 0.1 to 0.8 and fading in to 0.6, each tween with its own random 1 to 1.1
    /// s duration; Checker particles shrink from 18 to 1.5 and fade in to 0.3.
    /// </summary>
    void Reverse_Collision()
    {
        isReverseCollision = true;
        if (particleType == ParticleType.Normal)
        {
	        GetComponent<Rigidbody>().velocity = Vector3.zero;

	        Vector3 pos = transform.localPosition;
	        tp.from.Set(pos.x, pos.y, pos.z);
	        tp.duration = UnityEngine.Random.Range(1f, 1.1f);
	        tp.to.Set(0f,0f,0f);
	        tp.ResetToBeginning();
	        tp.Play();
	        
	        ts.to.Set(0.8f,0.8f,0.8f);
	        ts.from.Set(0.1f, 0.1f, 0.1f);
	        ts.ResetToBeginning();
	        ts.duration = UnityEngine.Random.Range(1f, 1.1f);
	        ts.Play();

	        ta.from = 0;
	        ta.to = 0.6f;
	        ta.ResetToBeginning();
	        ta.duration = UnityEngine.Random.Range(1f, 1.1f);
	        ta.Play();
        }
        else if (particleType == ParticleType.Checker)
        {
	        // Scale runs from 0.1 s to 1.1 s and alpha from 0.2 s to 1.0 s, so the fade-in ends
	        // just before the shrink.
	        ts.from.Set(18f,18f,18f);
	        ts.to.Set(1.5f,1.5f,1.5f);
	        ts.duration = 1.0f;
	        ts.delay= 0.1f;
	        ts.ResetToBeginning();


	        ta.from = 0f;
	        ta.to = 0.3f;
	        ta.delay = 0.2f;
	        ta.duration =0.8f;
	        ta.ResetToBeginning();

            ts.Play();
	        ta.Play();
        }

    }
    /// <summary>
    /// Disabling the tweens halts them where they are without restoring start values; Ripple tweens
    /// are left running.
    /// </summary>
    void onReset()
    {
        if (particleType == ParticleType.Checker)
        {
            ts.enabled = false;
            ta.enabled = false;
        }
        else
        if (particleType == ParticleType.Ripple)
        {
        }
        else if (particleType == ParticleType.Normal)
        {
            ts.enabled = false;
            ta.enabled = false;
            tp.enabled = false;

            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        else if (particleType == ParticleType.Match)
        {
            ts.enabled = false;
            ta.enabled = false;
            tp.enabled = false;

            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }
}
