/*
 * Shares a screenshot when clicked. A coroutine grabs the screen into snap once the frame has been
 * drawn. The next Update passes snap to each share call enabled by the twitter and facebook flags.
 * It then clears snap, so each click shares once.
 */
using UnityEngine;
using System.Collections;

public class SocialButton : MonoBehaviour {
	public bool twitter;
	public bool facebook;
	private Texture2D snap;

	void OnMouseUpAsButton(){
		StartCoroutine (TakeScreenshot ());
	}
	
	void Update(){
		if (snap != null) {
			Debug.Log("Social Pressed");
			if (twitter){
				SPShareUtility.TwitterShare(RandomTweet(), snap);
			}
			if (facebook){
				SPShareUtility.FacebookShare(string.Empty, snap);
			}
			snap = null;
		}
	}

	IEnumerator TakeScreenshot() {
		// ReadPixels reads the current render target, so capture waits until the frame has
		// finished rendering.
		yield return new WaitForEndOfFrame();
		snap = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		snap.ReadPixels(new Rect(0,0,Screen.width,Screen.height), 0, 0);
		snap.Apply();
		yield break;
	}

	string RandomTweet(){

		string[] texts = {
			"Ehy, look how good I am in Fast Slide! #BeFast\n" +
			"#Best"	,

			"What? This score is very high. Made it in Fast Slide #BeFast",

			"#BeFast is my second name. What a score in Fast Slide!\n" +
			"#TheBest",
				
			"Fast Slide made my day with this score! #BeFast\n" +
			"#love",

			"Try Fast Slide if you think you can beat my super duper score! #BeFast\n" +
			"#Super",

			"Look at my tongue and cry when you see my score! #BeFast\n" +
			"#Cry #Lol",

			"Guys, look at this score! #Amazing #BeFast\n" +
			"Made it in Fast Slide.",

			"#Cool I made this score in Fast Slide. I am the #Best"
		};
		return texts [Random.Range (0, texts.Length)];
		}
}
