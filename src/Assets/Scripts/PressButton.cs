/*
 * Gives a pressed look while the button is held: mirrored on x and nudged down-left, together with
 * any attached object, then restored on release.
 */
using UnityEngine;

public class PressButton : MonoBehaviour {
	public GameObject attachedObjects;

	void OnMouseDown(){
		
		transform.localScale = new Vector3(-1f, 1f, 1f);
		transform.localPosition = new Vector3(-0.05f, -0.1f,0f);
		
		if (attachedObjects != null) {
			attachedObjects.transform.localPosition = new Vector3(-0.05f, -0.1f,0f);
		}
	}

	void OnMouseUp(){
		
		transform.localScale = new Vector3(1f, 1f, 1f);
		transform.localPosition = Vector3.zero;
		
		if (attachedObjects != null) {
			attachedObjects.transform.localPosition = Vector3.zero;
		}
	}
}
