// Stand-in for the social share plug-in (SPShareUtility): no network here; it prints what it was asked to share.
using UnityEngine;

public static class SPShareUtility {
	public static void TwitterShare(string text, Texture2D image) {
		Share("Twitter", text, image);
	}

	public static void FacebookShare(string text, Texture2D image) {
		Share("Facebook", text, image);
	}

	static void Share(string network, string text, Texture2D image) {
		Debug.Log("Share on " + network + ": \"" + text + "\" with a " + image.width + "x" + image.height + " image");
	}
}
