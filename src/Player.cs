/*
 * Keeps one persistent Player object and runs its game-over and reset steps. LocalGameover hides
 * the trail and sprite, shows the collision effect at the player's position, calls
 * GameLogic.GameOver and plays a sound, then after 1 s fades the camera to blue and 0.5 s later
 * invokes DealyMenuShow. ResetPlayer restores rotation, sprite and the position captured in Awake.
 * Match particles in ParticleForce subscribe to the static doMatch delegate.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	private int currentDir =1, currentLane = 1;
	private float tweenDuration =1,rotSpeed =7, speedFactor=1;
	
	NGUI_Manager ngui_Manager;
	GameLogic gameLogic;
	
	public delegate void _DoMatch();
	public static _DoMatch doMatch;

	public static int TargetDirectionCount = 3;
	public static TweenAlpha currentTa;
	public static bool isPlayerTweenAvaialbe = true;

	float startY;
	
	public static Vector3 stuckPostion;
	public static Vector3 stuckShapePostion;
	public static float currentTrailFactor = 1f;
	UISprite shapeSprite;
	TweenRotation playerTweenRotation;
	
	public GameObject RenderSprite;
	Vector3 initialPos;
	public static bool isEngineStrted = false;

	public TrailRenderer playerTrail;

	private static Player m_instance;
	/// <summary>
	/// Returns the instance registered in Awake, or creates a new GameObject named Player to hold
	/// one.
	/// </summary>
	public static Player _instance
	{
		get
		{
			if (m_instance == null) 
			{	
				m_instance = new GameObject("Player").AddComponent<Player>();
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
			Destroy (gameObject);
	
		DontDestroyOnLoad (gameObject);
		// Captured once so ResetPlayer can return the object here.
		initialPos = transform.localPosition;
		

	}
	
	void Start ()
	{
	}
	void OnCollisionEnter(Collision col)
	{
		Debug.Log(col.collider.name);
	}
	private void DelayFadeOut()
	{                   
		NGUI_Manager._instance.DoCameraFade(1f, Color.blue, 0f, 1f);
		
		Invoke("DealyMenuShow",0.5f);
	}
	private void LocalGameover()
	{
		playerTrail.time = 0f;
		NGUI_Manager._instance.effects.ngui_Collison_Effect.SetActive(true);
		NGUI_Manager._instance.effects.ngui_Collison_Effect.transform.position = transform.position;
		
		GameLogic._instance.GameOver();
		
		NGUITools.SetActiveSelf(RenderSprite,false);
		AudioManager._instance.Play_Effect_Collision();
		
		Invoke("DelayFadeOut",1f);
	}
	void OnTriggerExit(Collider col)
	{
		if (col.name == "BlackDot")
		{
			BlackDot Bd = col.GetComponent<BlackDot>();
			
			return;
		}
	}
	void OnTriggerEnter(Collider col)
	{
	}
	void dealyEnableTrail()
	{
		playerTrail.time = 1.5f;
	}
	public void ResetPlayer()
	{
		currentDir = 1;
		transform.localRotation = Quaternion.Euler(0,0,45f);

		// The trail length goes back to 1.5 s only 0.2 s later, after the position reset below.
		Invoke("dealyEnableTrail",0.2f);
	
	
		NGUITools.SetActiveSelf(RenderSprite,true);
		
		transform.localPosition = initialPos;

		levelTimer = 0;
		isPressed = false;
	}
	public static float levelTimer =0;
	bool isPressed = false;
	void Update()
	{
	}
	
	
}
