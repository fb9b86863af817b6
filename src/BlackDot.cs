/*
 * Reacts to the player dot's trigger contacts, telling colliders apart by GameObject name and
 * acting on the RoundElement of each collider's parent. Entering a triangle scores during the
 * bonus powerup or else ends the run; points add coins, and a star starts the bonus. Leaving
 * marker colliders scores, fades spent items or closes the bonus window, all through static state
 * on GameData and ElementManager.
 */
using UnityEngine;

public class BlackDot : MonoBehaviour {

	[HideInInspector]
	public UISprite spr;
	public GameObject LegParent;
	private Transform childObject;
	private Transform localTransform;
	private Vector3 initialPos;
	private TweenPosition tp;

	public TweenRotation Leg1Tween;
	public TweenRotation Leg2Tween;
	
	void Awake(){
		spr = gameObject.GetComponent<UISprite>();
		localTransform = transform;
	}
	/// <summary>
	/// Exit events are not gated by GameData.isStarted, unlike OnTriggerEnter.
	/// </summary>
	void OnTriggerExit(Collider col){

		if(col.gameObject.name=="tripoint"){
			col.transform.parent.gameObject.GetComponent<RoundElement>().MakeStop();
			AudioManager._instance.Play_Effect_Score();
			GameData.currentScore++;
			NGUI_Manager._instance.ScoreUpdate(GameData.currentScore);
		}
		else if(col.gameObject.name=="pointend"){
			col.transform.parent.gameObject.GetComponent<RoundElement>().FadePoint();
		}

		else if(col.gameObject.name=="starend"){
			col.transform.parent.gameObject.GetComponent<RoundElement>().FadePoint();
			// Passing the star's end without collecting it resets the bonus timer and closes
			// eligibility.
			GameLogic.bonus_Eligible_Timer = 0;
			ElementManager.isBonusEligible = false;
		}

	}

	/// <summary>
	/// Runs through Invoke from the star branch, 0.04 seconds after isBonusPowerup is set.
	/// </summary>
	void DealyBonusStart(){
		ElementManager._instance.MakeBonusPowerup();
	}

	void OnTriggerEnter(Collider col){

		// Contacts before the run starts, or after a game over cleared the flag, are ignored.
		if(!GameData.isStarted)
			return;


		if(col.gameObject.name=="TriangleIN" || col.gameObject.name=="TriangleOUT"){


			if(ElementManager.isBonusPowerup){
				col.transform.parent.gameObject.GetComponent<RoundElement>().MakeStop();
				GameData.currentScore++;
				NGUI_Manager._instance.ScoreUpdate(GameData.currentScore);
				GameLogic._instance.PlayCollisonEffect();
				AudioManager._instance.Play_Effect_Collision_Match();
				return;
			}
			else{
				// Cleared first so further contacts return early; the hit element is stored before
				// DisableAll runs.
				GameData.isStarted = false;
				AudioManager._instance.Play_Effect_Collision();

				RoundElement.currentStuckElement = col.transform.parent.gameObject.GetComponent<RoundElement>();
				ElementManager._instance.DisableAll();
				PlayerControll._instance.characterPanel.alpha =0;
				GameLogic._instance.GameOver();
			}
		}
		if(col.gameObject.name=="pointIN" || col.gameObject.name=="pointOUT"){
			col.transform.parent.gameObject.GetComponent<RoundElement>().MadePass();
			AudioManager._instance.Play_Effect_CoinEffect();
			GameData.coinCount++;
			NGUI_Manager._instance.CoinUpdate();

			NGUI_Manager._instance._3d.circleParticleSys.transform.position = col.transform.position;
			NGUI_Manager._instance._3d.circleParticleSys.Play(true);
		}
		if(col.gameObject.name=="star"){
			col.transform.parent.gameObject.GetComponent<RoundElement>().MadePass();
			AudioManager._instance.Play_Effect_Bonus();
			NGUI_Manager._instance.DoBackgroundFlash(0.15f, Color.white, 0, 0.6f);
			ElementManager.isBonusPowerup = true;
			PlayerControll.GlobalSpeed = 2.1f;
			Invoke("DealyBonusStart", 0.04f);
			NGUI_Manager._instance._3d.bonusParticleSys.transform.position = col.transform.position;
			NGUI_Manager._instance._3d.bonusParticleSys.Play(true);
		}


	}
}
