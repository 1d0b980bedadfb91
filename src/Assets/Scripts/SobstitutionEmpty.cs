using UnityEngine;

public class SobstitutionEmpty : MonoBehaviour {
	/// <summary>
	/// Holds only the standard reference; Start and Update do nothing.
	/// </summary>
	public GameObject standard;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
