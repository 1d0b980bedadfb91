using UnityEngine;

public class HtmlButtonDeactive : MonoBehaviour {
	public GameObject button;
	// Use this for initialization
	void Start () {
		// Always activates the assigned button when this starts.
		button.SetActive (true);
	}
}
