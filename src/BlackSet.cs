/*
 * Collects the BlackDot components under the child named Center and reactivates the trigger wall
 * on reset.
 */
using UnityEngine;

public class BlackSet : MonoBehaviour {

	public BlackDot[] blackdots;
	public GameObject TriggerWall;

	void Awake(){
		blackdots = transform.FindChild("Center").GetComponentsInChildren<BlackDot>();
	}
	public void ResetBlackSet(){

		TriggerWall.SetActive(true);
		foreach(BlackDot dot in blackdots){
		}
    }


}
