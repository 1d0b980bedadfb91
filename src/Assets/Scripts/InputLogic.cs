/*
 * Turns a touch drag that starts on the player into a path of evenly spaced point markers. The
 * path goes to the player once the drag reaches the Win object. Each new point is also sent to
 * PlayerCollider, which reports the first enemy contact back. That contact becomes a stop marker
 * that cuts the walk short.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputLogic : MonoBehaviour {

	public float inputDistance = 0.5f;
	public GameObject playerCollider;
	public GameObject point;
	public float inputPause = 0.25f;

	float pauseTime;
	GameObject gLogic;
	GameLogic gLogicScript;
	GameObject player;
	bool drawing;
	bool playerIsMoving;
	bool collided;
	List<GameObject> points;
	
	void Start () {
		gLogic = GameObject.Find("GameLogic");
		gLogicScript = gLogic.GetComponent<GameLogic>();
		player = GameObject.Find("Player");
		points = new List<GameObject>();
	}
	
	void Update () {
		if (gLogicScript.tutorial) {
			return;
		}
		// Input is ignored while the player walks a path and for inputPause seconds after Reset.
		if(playerIsMoving) {return;}
		if(Time.time - pauseTime < inputPause) {return;}
		
		// Only the first touch counts; Stationary keeps the path, while Ended or Canceled discard
		// it.
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			switch (touch.phase) {
				case TouchPhase.Began:
					StartInput(touch.position);
					break;
				case TouchPhase.Moved:
					UpdateInput(touch.position);
					break;
				case TouchPhase.Stationary:
					break;
				default:
					StopInput();
					break;
			}
		}
	}
	
	void StartInput (Vector3 touchPosition) {
		// A raycast with a zero direction just picks the collider under the touch, so drawing
		// starts only on Player.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPosition), Vector2.zero);
		if (hit.collider != null && hit.collider.name == "Player") {
			points.Clear();
			AddPoint(hit.transform.position); 
			drawing = true;
		}
	}
	
	void UpdateInput (Vector3 touchPoint) {
		if (!drawing) {
			// A drag that starts elsewhere begins drawing as soon as it passes over Player.
			StartInput(touchPoint);
			return;
		}
		
		Vector3 point = Camera.main.ScreenToWorldPoint(touchPoint);
		// Points outside the play area (2.5 units either side, and 4.72 below to 4.46 above the
		// camera) are dropped.
		if (Mathf.Abs(point.x) > 2.5f || point.y - Camera.main.transform.position.y < -4.72f || point.y - Camera.main.transform.position.y > 4.46f) {
			return;
		}

		RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero);
		point = new Vector3(point.x, point.y, 0);
		Vector3 lastPoint = points[points.Count - 1].transform.position;
				
		float distance = Distance2D(lastPoint, point);
		// Fills the gap with points exactly inputDistance apart: from (0,0) to a touch at (1.2,0)
		// with 0.5 spacing, it adds (0.5,0) and (1,0) and leaves the 0.2 remainder.
		while (distance >= inputDistance) {
			lastPoint = lastPoint + (point - lastPoint).normalized * inputDistance;
			AddPoint(lastPoint);
			distance = Distance2D(lastPoint, point);
		}
		
		// Reaching Win closes the list with the Win position and hands it to the player to walk.
		if (hit.collider != null && hit.collider.gameObject.name == "Win") {
			AddPoint(hit.collider.gameObject.transform.position); 
			player.SendMessage("LoadList", points);
			player.GetComponent<Animator>().SetTrigger("Move");
			player.transform.FindChild("Pupet").gameObject.SetActive(false);
			playerIsMoving = true;
		}
	}
	
	float Distance2D(Vector3 p1, Vector3 p2) {
		return new Vector2(p1.x - p2.x, p1.y - p2.y).magnitude;
	}
	
	void AddPoint(Vector3 pointPosition) {
		GameObject go = Instantiate(point, pointPosition, Quaternion.identity) as GameObject;
		points.Add(go);
		if (!collided) {
			playerCollider.SendMessage ("CheckCollision", pointPosition);
		}
	}
	
	void CollisionDetected (Vector3 collisionPoint) {
		if (!collided) {
			GameObject stopGameObject = new GameObject("stop");
			stopGameObject.transform.position = collisionPoint;
			// Only the first hit adds a stop marker; MoveFromList cuts the walk after it.
			points.Add(stopGameObject);
			collided = true;
		}
	}
	
	void Reset () {
		pauseTime = Time.time;
		playerIsMoving = false;
		collided = false;
		StopInput();
	}
	
	void StopInput() {
		foreach(GameObject point in points) {
			Destroy(point);
		}
		drawing = false;
	}

	void OnApplicationFocus(bool focus) {
		if (!focus) {
			StopInput();
		}
	}
}
