/*
 * Randomizes an obstacle sprite's visibility, squash tween, height, width and tilt around the
 * position captured in Awake.
 */
using UnityEngine;

public class BlackEnemy : MonoBehaviour {

	public enum EnemyDirection { Left, Right }

	private EnemyDirection enemyDirection;

	private UISprite spr;
	private Transform localTransform;
	private Vector3 initialPos;
	private TweenScale tp;

	
	void Awake(){
		spr = gameObject.GetComponent<UISprite>();
		tp = gameObject.GetComponent<TweenScale>();
		localTransform = transform;
		initialPos = localTransform.localPosition;
	}
	void Randomize () {


		// Integer Random.Range excludes the max, so values run 0 to 4, giving a one-in-five chance
		// to hide the sprite with zero width.
		if(Random.Range(0,5)==1){
			spr.width = 0;

			return;
		}

		tp.enabled = false;
		localTransform.localScale = Vector3.one;

		// Another one-in-five chance replays a vertical squash to 70 to 85 percent height over
		// 0.75 to 1.2 seconds.
		if(Random.Range(0,5)==1){
		
			tp.from.Set(1,1,1);
			tp.to.Set(1, Random.Range(0.7f,0.85f),1);
			tp.ResetToBeginning();
			tp.PlayForward();
			tp.duration = Random.Range(0.75f,1.2f);
		}


		float vFull = 60;

		if(enemyDirection == EnemyDirection.Left){
		
			Vector3 tPos = localTransform.localPosition;
			// Y stays within 60 units of the initial position, e.g. an initial 100 gives 40 to
			// 160.
			tPos.y = Random.Range( initialPos.y - vFull, initialPos.y + vFull);

			localTransform.localPosition = tPos;
			spr.width =  Random.Range(259,300);
			localTransform.localRotation = Quaternion.Euler(0,0,Random.Range(45,60));
		}
		else if(enemyDirection == EnemyDirection.Right){
			Vector3 tPos = localTransform.localPosition;
			tPos.y = Random.Range( initialPos.y - vFull, initialPos.y + vFull);

			localTransform.localPosition = tPos;
			spr.width =  Random.Range(259,300);
			localTransform.localRotation = Quaternion.Euler(0,0,Random.Range(45,60));
		}
	}


}
