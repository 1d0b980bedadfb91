using UnityEngine;

public class WinDoor : MonoBehaviour {
	private GameObject gamelLogic;
	private GameObject player;

	void Start () {
		player = GameObject.Find("Player");
		gamelLogic = GameObject.Find ("GameLogic");
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if(GameLogic.win) {return;}
		if(coll.gameObject.tag == "Player") {
			GetComponent<AudioSource>().Play();
			gamelLogic.SendMessage("Win");
			Camera.main.SendMessage ("Transition", false);
			player.SendMessage("Hit", true);
			player.GetComponent<Animator>().SetBool("Win", true);
		}
	}
}
