/*
 * Start records the camera's starting position. Transition slides the camera 10 world units down
 * over transitionTime, and Update then sends EndCameraTransition to GameLogic. Reset moves the
 * camera and the given menu back to that start and reactivates the camera's third child.
 */
using UnityEngine;

public class CameraTransition : MonoBehaviour {
	public float transitionTime = 0.5f;

	Vector3 startPosition;
	Vector3 from;
	float startTime;
	bool moving;

	void Start () {
		startPosition = transform.position;
	}

	void Update () {
		if (moving) {
			// With 0.5 s, a frame 0.25 s in puts the camera 5 units down; the clamp stops it at
			// exactly 10.
			float progress = Mathf.Min((Time.time - startTime) / transitionTime, 1f);
			transform.position = new Vector3(from.x, from.y - 10 * progress, from.z);
			if (progress >= 1f) {
				moving = false;
				GameObject.Find("GameLogic").SendMessage("EndCameraTransition");
			}
		}
	}

	// down to the next level, or to the menu below it
	void Transition (bool toMenu) {
		from = transform.position;
		startTime = Time.time;
		moving = true;
	}

	void Reset (GameObject menu) {
		moving = false;
		transform.position = startPosition;
		menu.transform.position = startPosition;
		transform.GetChild(2).gameObject.SetActive(true);
	}
}
