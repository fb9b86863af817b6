using UnityEngine;

public class autoNgui : MonoBehaviour
{
	private float fireRate = 0.2f;   // 开火间隔
	private float nextFire = 0.0f;
	
	private int i = 0;
	
	public string[]  ActivatorTexture;
	void Awake()
	{
		// Hidden until the first Update so no stale sprite shows before the animation starts.
		GetComponent<UISprite>().enabled = false;
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		GetComponent<UISprite>().enabled = true;
		
		if (i < ActivatorTexture.Length)
		{
			if (Time.time > nextFire)// 控制开火间隔
			{
				nextFire = Time.time + fireRate;
				GetComponent<UISprite>().spriteName = ActivatorTexture[i];
				i += 1;
			}
		}
		else
		{
			// Reset costs one frame with no sprite change, then the loop restarts at the first
			// name.
			i = 0;
		}
	}
	
}
