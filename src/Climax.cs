/*
 * Runs a paid random unlock: MakeClimax deducts the price and fades the camera, then DealySend
 * grants the unlock 0.07 seconds later.
 */
using UnityEngine;

public class Climax : MonoBehaviour {


	public static bool doClimax = false;
	private Transform localTransform;
	public bool isClimax;

	public TweenScale ts;
	private float timer;

	void Start () {
		localTransform = transform;
	}
	
	public void MakeClimax () {

		// Only allowed outside a run and while the scale tween is idle.
		if(GameData.isStarted)
			return;


		if(ts.enabled)
			return;

			localTransform.localScale = Vector3.one;

		timer = 0;

		NGUI_Manager._instance.DoCameraFade (0.28f,Color.white,0,0.75f);

		Invoke("DealySend",0.07f);

		GameData.coinCount -= Characters_cls.char_price[2];
		GameData.Write_Achievement_Data();
		NGUI_Manager._instance.CoinUpdate();
	}

	void DealySend () {
		localTransform.localScale = Vector3.one;
		GameLogic._instance.GiveUnlockRandom();
		ts.enabled =false;
	}
	void Update () {


		if(doClimax)
		timer +=Time.deltaTime;

		if(doClimax)
		{

			if(timer < 0.5f){

				// Over the first 0.5 seconds the tween shortens from 0.3 to about 0.232 seconds
				// and the target scale shrinks from 0.7 to 0.65.
				ts.duration = 0.3f-timer*0.1363f;

				float toValue = 0.7f-timer*0.1f;

				ts.to.Set(toValue,toValue,toValue);
			}
			else{
				doClimax = false;
				NGUI_Manager._instance.DoCameraFade (0.4f,Color.white,0.0f,0.75f);

				Invoke("DealySend",0.07f);
			}
		}

	}
}
