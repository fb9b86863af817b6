/*
 * When isDo is ticked, even in edit mode, this object is swapped for a new copy of updatedRing
 * that keeps its parent, local position and name, with scale reset to one.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BlackDotEditor : MonoBehaviour {

	public bool isDo = false;

	public GameObject updatedRing;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	

		if(isDo == true){

			var aux = (GameObject) Instantiate(updatedRing);
			aux.transform.parent = transform.parent;
			aux.transform.localPosition = transform.localPosition;
			aux.transform.localScale = Vector3.one;
			aux.name = gameObject.name;
			DestroyImmediate(gameObject);

			isDo = false;
		}
	}
}
