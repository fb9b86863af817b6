/*
 * Keeps one persistent controller that, once GameData.isStarted is set, rotates this object about
 * z at a rate set by speedFactor and GlobalSpeed and scrolls two background sets through
 * NGUI_Manager. Each tap moves the selected character to its other position (isOut), shortens
 * ElementManager's spawn interval and, on the first tap, ends the tutorial. StartGame picks the
 * speed for the current position, starts the leg tweens and GameLogic, and half a second later
 * dealyStart asks ElementManager to generate. GlobalSpeed is also read by RoundElement.
 */
using UnityEngine;

public class PlayerControll : MonoBehaviour
{
	public static bool isStartAvaiable = true;
	public static bool isInputEnable = true;
	public static float GlobalSpeed = 1f;
	public static float levelTimer =0;
	
	public GameObject CharacterParent;
	private float speedFactor = 1f;
	public static Transform localTransform ;
	public static bool isOut = false;
	
	public BlackDot[] characters;
	public UIPanel characterPanel;
	
	public TweenAlpha charcterTweenAlpha;
	
	public UISprite shield;
	public MotionBlur playerMotion;
	
	public GameObject bonusTrailParticle;
	
	private static PlayerControll m_instance;
	public static PlayerControll _instance
	{
		get
		{
			// Creates a new GameObject, also named Player, when no instance has registered yet.
			if (m_instance == null)
			{
				m_instance = new GameObject("Player").AddComponent<PlayerControll>();
			}
			return m_instance;
		}
	}
	void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this;
		}
		else if (m_instance != this)
		{
			Destroy(gameObject);
			// Returning keeps a duplicate from overwriting localTransform and isOut for the
			// surviving instance.
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		localTransform = transform;
		isOut = false;
	}
	void Start ()
	{
		
	}
	public void ResetPlayer()
	{

	}
	void DestoryColorItween()
	{
		iTween[] tweens = GetComponents<iTween>();
		foreach(iTween tween in tweens) 
		{
			Destroy(tween);
		}
	}
	public void MakeScaleGameOver()
	{

	}
	public void BonusStreakOver()
	{
	}

	public void RandomColor()
	{
	}
		

	void OnColorCompleted()
	{
	}
	
	void OnColorUpdated(Color color)
	{
	}

	void ShowScoreEffect()
	{
	}
	
	void dealyStart()
	{
		// Generation waits until the tutorial is done; the first tap sets TutorialShown and
		// schedules this call again.
		if(GameData.TutorialShown != 0)
		{
		   ElementManager._instance.GenerateTri();
		}
	}
	public void StartGame()
	{
		isStartAvaiable = false;
        if (isOut)
        {
            speedFactor = 1f;
        }
        else
        {
            speedFactor = 1.38f;
        }
		
		characters[Characters_cls.currentSelected].Leg1Tween.enabled = true;
		characters[Characters_cls.currentSelected].Leg2Tween.enabled = true;
		
		GameLogic._instance.StartGame();
		Invoke("dealyStart",0.5f);
	}	
	
	public void ApplyDelta(float delta)
	{
		delta *= 360F;
		
		// Turn about z in degrees: -0.25 × 360 × speedFactor × GlobalSpeed per second. At 60 fps,
		// delta 1/60 becomes 6, giving -2.07 degrees per frame with speedFactor 1.38 and -1.5 with
		// 1.
		Quaternion deltaRot = Quaternion.Euler(new Vector3(0, 0, -0.25f * speedFactor*GlobalSpeed) * delta);
		transform.rotation = transform.rotation * deltaRot;

	}
	/// <summary>
	/// Applies the position stored in isOut without changing it: when not out, the character parent
	/// sits at y 120, the sprite is flipped and turned 180 degrees and speedFactor is 1.38; when
	/// out, y 166, no flip, mirrored legs and 1. Since 120 × 1.38 ≈ 166 × 1, offset times turn rate
	/// is about equal in both positions.
	/// </summary>
	public void SetCharacterBody()
	{
		if(!isOut)
		{
			CharacterParent.transform.localPosition = new Vector3(0,120,0);
			characters[Characters_cls.currentSelected].spr.flip = UIBasicSprite.Flip.Horizontally;
			characters[Characters_cls.currentSelected].transform.localPosition = new Vector3(0,-2,0);
			characters[Characters_cls.currentSelected].transform.localRotation = Quaternion.Euler(0,0,-180);
			characters[Characters_cls.currentSelected].LegParent.transform.localScale = Vector3.one;
			
			speedFactor = 1.38f;
		}
		else
		{
			CharacterParent.transform.localPosition = new Vector3(0,166,0);

			speedFactor = 1f;
			characters[Characters_cls.currentSelected].spr.flip = UIBasicSprite.Flip.Nothing;
			characters[Characters_cls.currentSelected].transform.localPosition = new Vector3(0,-2,0);
			characters[Characters_cls.currentSelected].transform.localRotation = Quaternion.identity;
			characters[Characters_cls.currentSelected].LegParent.transform.localScale = new Vector3(-1,1,1);
		}
	}
	void Update ()
	{
		// Before the game starts only the two backgrounds scroll, at 3 × GlobalSpeed; during play
		// they scroll at 7 × GlobalSpeed.
		if (!GameData.isStarted)
		{
			NGUI_Manager._instance._3d.set1.PefromOffset(3 * GlobalSpeed);
			NGUI_Manager._instance._3d.Par_set1.PefromOffset(3 * GlobalSpeed);
			return;
		}
		if (!isInputEnable) return;
		
		levelTimer += UnityEngine.Time.deltaTime;
		// For the first 0.15 s of play nothing rotates, scrolls or reads taps.
		if (levelTimer < 0.15f) return;
		ApplyDelta(Time.smoothDeltaTime);
		
		NGUI_Manager._instance._3d.set1.PefromOffset(7 * GlobalSpeed);
		NGUI_Manager._instance._3d.Par_set1.PefromOffset(7 * GlobalSpeed);


		if(Input.GetMouseButtonDown (0))
		{
			if (!ElementManager.isBonusPowerup)
			{
				// Spawn interval shrinks with score and is floored at 0.95 s: score 30 gives 1.4 -
				// 0.2 = 1.2 s, and from score 68 the floor applies. It is left untouched while the
				// bonus powerup is active.
				ElementManager.invokeTime = 1.4f - GameData.currentScore/150f;
				
				if (ElementManager.invokeTime < 0.95f)
				{
					ElementManager.invokeTime = 0.95f;
				}
				ElementManager._instance.UpdateWaitTimes();
			}

			AudioManager._instance.Play_Effect_Accend();

			if(GameData.TutorialShown == 0)
			{
				GameData.TutorialShown = 1;
				GameData.Write_Achievement_Data();
				
				NGUI_Manager._instance.gameplay.score.enabled = true;
				NGUI_Manager._instance.gameplay.instructionTweenAlpha.from = 1;
				NGUI_Manager._instance.gameplay.instructionTweenAlpha.to = 0;
				NGUI_Manager._instance.gameplay.instructionTweenAlpha.ResetToBeginning();
				 NGUI_Manager._instance.gameplay.instructionTweenAlpha.PlayForward();	
				Invoke("dealyStart",1f);
			}

			// Each tap swaps position with the same settings as SetCharacterBody, but also toggles
			// isOut.
			if (isOut)
			{
				isOut = false;
				CharacterParent.transform.localPosition = new Vector3(0,120,0);
				characters[Characters_cls.currentSelected].spr.flip = UIBasicSprite.Flip.Horizontally;
				characters[Characters_cls.currentSelected].transform.localPosition = new Vector3(0,-2,0);
				characters[Characters_cls.currentSelected].transform.localRotation = Quaternion.Euler(0,0,-180);
				characters[Characters_cls.currentSelected].LegParent.transform.localScale = Vector3.one;
				
				speedFactor = 1.38f;
			}
			else
			{
			
				CharacterParent.transform.localPosition = new Vector3(0,166,0);

				speedFactor = 1f;
				characters[Characters_cls.currentSelected].spr.flip = UIBasicSprite.Flip.Nothing;
				characters[Characters_cls.currentSelected].transform.localPosition = new Vector3(0,-2,0);
				characters[Characters_cls.currentSelected].transform.localRotation = Quaternion.identity;
				characters[Characters_cls.currentSelected].LegParent.transform.localScale = new Vector3(-1,1,1);
				isOut = true;
			}
		}
	}
	
}
