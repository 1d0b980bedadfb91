/*
 * Finishes a level when the player touches it, unless time already ran out: plays a sound, sends
 * Win, starts the camera transition and snaps the player to the next holder.
 */
using UnityEngine;

public class WinDoor : MonoBehaviour {
	private GameObject gameLogic;
	private GameObject player;

	void Start () {
		player = GameObject.Find("Player");
		gameLogic = GameObject.Find ("GameLogic");
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if(GameLogic.win) {return;}
		if(coll.gameObject.tag == "Player") {
			GetComponent<AudioSource>().Play();
			gameLogic.SendMessage("Win");
			Camera.main.SendMessage ("Transition", false);
			player.SendMessage("Hit", true);
			player.GetComponent<Animator>().SetBool("Win", true);
		}
	}
}
