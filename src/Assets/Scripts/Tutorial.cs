/*
 * Steps through tutorial boards on taps more than restTime apart. Each tap plays the Move trigger
 * on the current board, and the fifth stores the flag GameLogic checks, re-enables play and hides
 * the tutorial.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	public GameObject[] board;

	GameObject gLogic;
	GameLogic gLogicScript;
	int boardIndex;
	public float restTime = 0.5f;
	float lastTouchTime;

	// Use this for initialization
	void Start () {
		gLogic = GameObject.Find("GameLogic");
		gLogicScript = gLogic.GetComponent<GameLogic>();
		lastTouchTime = Time.time;
	}
	
	void OnMouseUpAsButton(){
		if (Time.time - lastTouchTime > restTime) {
			board [boardIndex].GetComponent<Animator>().SetTrigger("Move");
			boardIndex++;
			if (boardIndex==5){
				PlayerPrefs.SetString("tutorial","tutorial");
				gLogicScript.tutorial = false;
				this.gameObject.SetActive(false);
			}else{
				board [boardIndex].SetActive(true);
			}
			lastTouchTime = Time.time;
		}
	}
}
