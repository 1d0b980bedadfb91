/*
 * Animates the sprite's alpha and keeps its color. FadeIn, sent on each win, ramps alpha from 0 to
 * 1, and one second after it ends, a 0.25 s fade-out runs. With FadeIn(0.25) at time 10, alpha is
 * 0.5 at 10.125, and the fade-out starts after 11.25.
 */
using UnityEngine;

public class SpriteFade : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	
	private float r, g, b;
	
	private float startTime;
	private float endTime;
	
	private bool animating;
	private bool isFadingOut = true;

	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		r = spriteRenderer.color.r;
		g = spriteRenderer.color.g;
		b = spriteRenderer.color.b;
	}
	
	void Update () {
		if (animating) {
			if (Time.time < endTime) {
				float progress = (Time.time - startTime) / (endTime - startTime);
				ChangeAlpha (progress);
			} else {
				animating = false;
				ChangeAlpha (1.0f);
			}
		} else if (Time.time > endTime + 1 && !isFadingOut) {
			FadeOut (0.25f);
		}
	}
	
	private void ChangeAlpha (float progress) {
		float a = progress;
		if (isFadingOut) {
			a = 1.0f - a;
		}
		
		spriteRenderer.color = new Color (r, g, b, a);
	}
	
	//Called from outside to start a fade in
	void FadeIn (float transitionDuration) {
		animating = true;
		isFadingOut = false;
		
		startTime = Time.time;
		endTime = startTime + transitionDuration;
	}
	
	//Called from outside to start a fade out
	void FadeOut (float transitionDuration) {
		animating = true;
		isFadingOut = true;
		
		startTime = Time.time;
		endTime = startTime + transitionDuration;
	}
}
