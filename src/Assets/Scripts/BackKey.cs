/*
 * Escape sends Back to this object's scripts while in a level, as LevelEscape marks, and quits
 * otherwise.
 */
using UnityEngine;

public class BackKey : MonoBehaviour {
	bool inLevel;

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (inLevel) {
				SendMessage("Back");
			} else {
				Application.Quit();
			}
		}
	}

	void LevelEscape () {
		inLevel = true;
	}

	void MenuEscape () {
		inLevel = false;
	}
}
