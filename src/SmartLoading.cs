using UnityEngine;

public class SmartLoading : MonoBehaviour {
	
	private float sliderProgress;
	private bool isdone;
	
	public UILabel percentageLabel;    
	// Use this for initialization
	void Start () {
		sliderProgress = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if( isdone )return;
		// Step is per frame, not per second: about 64 frames to pass 1, so duration follows frame
		// rate.
		sliderProgress += 0.01587f;
		NGUI_Manager._instance.mainMenu.progresslider.value = sliderProgress;
		percentageLabel.text = ((int)(Mathf.Min(sliderProgress, 1) * 100)).ToString()+" %";
		
		// Strictly greater than 1; the label stops at 100 % as the window closes.
		if (sliderProgress>1) {
			NGUITools.SetActiveSelf(NGUI_Manager._instance.windows.progress_Window,false);
			isdone=true;
			AudioManager._instance.DealyStart();
			Destroy(gameObject);
		}
	}
	
}
