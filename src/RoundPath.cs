/*
 * Moves the object each frame along an ellipse around center, with horizontal radius radiusA and
 * vertical radius radiusB, advancing the angle by speed radians per second.
 */
using UnityEngine;

public class RoundPath : MonoBehaviour {
	
	public Vector3 center = new Vector3(0,1,0);
	public float radiusA = 5.0f;
	public float radiusB = 10.0f;	
	public float speed = 1.0f;
	
	float angle = 0f;
	
	Transform localTransform;
	
	void Start()
	{
		localTransform = transform;
	}
	void Update () 
	{
		angle += speed * Time.deltaTime; 
		
		float x = (radiusA * Mathf.Cos (angle));
		float y = (radiusB * Mathf.Sin (angle));
		
		localTransform.localPosition = center + new Vector3(x, y, 0);
	}
}
