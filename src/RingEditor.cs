/*
 * When isDo is ticked, even in edit mode, this object is replaced by a copy of updatedRing under
 * the same parent, with the same local position and name.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RingEditor : MonoBehaviour {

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
			aux.name = gameObject.name;
			DestroyImmediate(gameObject);

			isDo = false;
		}
	}
}
