/*
 * On start, plays one clip chosen at random from clips.
 */
using UnityEngine;

public class RandomClip : MonoBehaviour {

	public AudioClip[] clips;

	// Use this for initialization
	void Start () {
		GetComponent<AudioSource> ().clip = clips [Random.Range (0, clips.Length)];
		GetComponent<AudioSource> ().Play ();
	}
}
