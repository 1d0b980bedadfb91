/*
 * An enemy that sends the player back on contact. Start gives each axis of its scale its parent's
 * sign (a parent x of -1 turns own x 0.8 into -0.8), and GameLogic re-sends Start after flips. The
 * static lastBlue lets only the most recently hit enemy stay highlighted.
 */
using UnityEngine;

public class Obstacole : MonoBehaviour {

	private GameObject gameLogic;
    private GameObject player;
	public static GameObject lastBlue = null;
	public GameObject shadow;

    // initialization
    void Start () {
		player = GameObject.Find ("Player");
		gameLogic = GameObject.Find ("GameLogic");
		Vector3 parentScale = transform.parent.localScale;
		transform.localScale = new Vector3 (Mathf.Sign(parentScale.x) * Mathf.Abs(transform.localScale.x),
		                                   Mathf.Sign(parentScale.y) * Mathf.Abs(transform.localScale.y),
		                                   Mathf.Sign(parentScale.z) * Mathf.Abs(transform.localScale.z));
	}

	void  OnCollisionEnter2D ( Collision2D coll  ){
		if(coll.gameObject.tag == "Player") {
			if (lastBlue != null) {
				lastBlue.GetComponent<Animator>().SetBool("Hit", false);
			}
			lastBlue = gameObject;
			GetComponent<Animator>().SetBool("Hit", true);
			player.SendMessage("Hit", false);
			gameLogic.SendMessage("Reset");
			player.GetComponent<Animator>().SetTrigger("Shock");
			player.transform.GetChild(2).gameObject.SetActive(true);
		}  	
	}
		
}
