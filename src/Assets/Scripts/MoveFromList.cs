/*
 * Moves the player along a list of point objects over timeLapse seconds, then holds it on the last
 * point. LoadList starts a walk and makes the collider larger and solid so contacts fire. Hit
 * stops the walk, restores the clickable trigger, places the player and destroys the path. Go
 * starts play and TimeUp halts walking.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveFromList : MonoBehaviour {

	public float timeLapse = 2f;
	public float hitRadius = 0.4f;

	float clickRadius;
	List<GameObject> pointList = new List<GameObject>();
	GameObject holder;
	GameObject lastHolder;
	Vector3 positionStart;
	float startTime;
	float timeDelta;
	int pointNumber;
	int pointIndex;
	bool start;

	void Start () {
		pointIndex = 0;
		clickRadius = GetComponent<CircleCollider2D>().radius;
	}

	void Update () {
		if (startTime > 0 && start) {
			float time = Time.timeSinceLevelLoad - startTime;
			// Each segment takes timeDelta. With 10 points over 2 s, at 0.5 s pointIndex is 2 and
			// timeUnit is 0.5, halfway between points 2 and 3; the clamped indices hold the last
			// point.
			pointIndex = (int)(time / timeDelta);
			float timeUnit = (time / timeDelta) % 1;

			Vector3 pointStart = pointList[Mathf.Min(pointIndex, pointNumber-1)].transform.position;
			Vector3 pointEnd = pointList[Mathf.Min(pointIndex+1, pointNumber-1)].transform.position;
			transform.position = pointStart * (1-timeUnit) + pointEnd * timeUnit;

			if (pointIndex >= pointNumber) {
				startTime = 0;
			}
		}

	}

	public void LoadList (List<GameObject> list) {
		GetComponent<CircleCollider2D>().radius = hitRadius;
		GetComponent<CircleCollider2D>().isTrigger = false;

		pointList = list;
		pointNumber = pointList.Count;

		for (int i = 0; i < pointList.Count; i++) {
			// pointNumber ends just past the last stop marker, so the walk ends at the collision
			// point.
			if (pointList[i].name == "stop") {
				pointNumber = i + 1;
			}
		}

		timeDelta = timeLapse / pointNumber;
		startTime = Time.timeSinceLevelLoad;
	}

	void Hit (bool reStart) {
		startTime = 0;
		GetComponent<CircleCollider2D>().radius = clickRadius;
		GetComponent<CircleCollider2D>().isTrigger = true;
		if (reStart) {
			lastHolder = holder;
			// Find returns only active objects; hiding the holder right after keeps later searches
			// from returning it again.
			holder = GameObject.Find("PlayerHolder");
			transform.position = holder.transform.position;
			positionStart = transform.position;
			holder.SetActive(false);
			transform.FindChild("Pupet").gameObject.SetActive(true);
		} else {
			transform.position = positionStart;
			GetComponent<AudioSource>().Play();
		}
		foreach(GameObject point in pointList) {
			Destroy(point);
		}
		pointList.Clear();
		pointNumber = 0;
		pointIndex = 0;
		transform.GetChild(0).SendMessage("Reset");
	}

	void ReactiveHolder(GameObject level) {
		level.SetActive(false);
		if (lastHolder != null) 
			lastHolder.SetActive(true);
	}

	void Go() {
		positionStart = transform.position;
		Hit(true);
		start = true;
	}

	void TimeUp() {
		start = false;
	}
}
