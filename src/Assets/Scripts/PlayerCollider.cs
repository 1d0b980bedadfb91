/*
 * Sweeps a trigger collider in eleven even steps from the previous path point to each new one,
 * reporting contacts as CollisionDetected.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour {

	public GameObject player;
	public GameObject gameLogic;

	Vector3 startPoint;
	int div = 10;

	void Start () {
		startPoint = transform.position;
	}

	void CheckCollision(Vector3 newPoint) {
		for (int i = 0; i <= div; ++i) {
			transform.position = startPoint * ((float)(div - i) / div) + newPoint * ((float)i / div);
		}
		startPoint = newPoint;
	}

	void OnTriggerEnter2D (Collider2D c){
		gameLogic.SendMessage ("CollisionDetected", transform.position);
	}

	void Reset() {
		transform.localPosition = Vector3.zero;
	}
}
