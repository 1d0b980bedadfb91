/*
 * Keeps the score Animator's Compared flag true only while this is pressed.
 */
using UnityEngine;

public class QuestionMarkButton : MonoBehaviour {
	public GameObject score;
	void OnMouseDown(){
		score.GetComponent<Animator>().SetBool("Compared", true);
	}
	void OnMouseUp(){
		score.GetComponent<Animator>().SetBool("Compared", false);
	}
}
