/*
 * On a release over it, Play hides the menu and sends Tutorial and then StartGame to GameLogic;
 * otherwise it sends ReStart.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
	// Play when set, else Replay
	public bool play;
	private GameObject gameLogic;

	void Start () {
		gameLogic = GameObject.Find ("GameLogic");
	}

	void OnMouseUpAsButton(){
		if (play){
			gameLogic.GetComponent<GameLogic>().menu.SetActive(false);
			gameLogic.SendMessage("Tutorial");
			gameLogic.SendMessage("StartGame");
		} else {
			gameLogic.SendMessage("ReStart");
		}
	}
}
