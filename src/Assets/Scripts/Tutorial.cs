using UnityEngine;

public class Tutorial : MonoBehaviour {
	public GameObject[] board;

	GameObject gLogic;
	GameLogic gLogicScript;
	int i;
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
			board [i].GetComponent<Animator>().SetTrigger("Move");
			i++;
			if (i==5){
				PlayerPrefs.SetString("tutorial","tutorial");
				gLogicScript.tutorial = false;
				this.gameObject.SetActive(false);
			}else{
				board [i].SetActive(true);
			}
			lastTouchTime = Time.time;
		}
	}
}
