/*
 * Fades this renderer and c2 in together, pauses, then scrolls this object up to y = -175. Three
 * seconds later, Actions fades both out, fades the music to zero and loads scene 0. The fading
 * flag stops Actions from running during the fade-in or running twice.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_EndCredits : MonoBehaviour {

public Transform c2;
public GameObject music;
private float alpha;

private bool fading = false;

public IEnumerator Setup ()
{
	alpha = 0;
	Color startColor = renderer.material.color;
	startColor.a = 0;
	renderer.material.color = startColor;
	renderer.enabled = true;
	collider.enabled = true;
	Color c2StartColor = c2.renderer.material.color;
	c2StartColor.a = 0;
	c2.renderer.material.color = c2StartColor;
	c2.renderer.enabled = true;
	fading = true;
	// Alpha rises by 3 per second, so the fade-in takes about a third of a second.
	while (alpha < 1) {
		Color ownColor = renderer.material.color;
		ownColor.a = alpha;
		renderer.material.color = ownColor;
		Color c2Color = c2.renderer.material.color;
		c2Color.a = alpha;
		c2.renderer.material.color = c2Color;
		alpha = Mathf.MoveTowards(alpha, 1, 3 * Time.deltaTime);
		yield return null;
	}
	fading = false;
	float timer = 2;
	while (timer > 0) {
		// Counts down at 3 per second, so this pause lasts about two thirds of a second rather
		// than two.
		timer = Mathf.MoveTowards(timer, 0, 3 * Time.deltaTime);
		yield return null;
	}
	// Scrolls at one unit per second. If y is already at or above -175, the scroll is skipped.
	while (transform.position.y < -175) {
		float newY = Mathf.MoveTowards(transform.position.y, (-175), 1 * Time.deltaTime);
		Vector3 position = transform.position;
		position.y = newY;
		transform.position = position;
		yield return null;
	}
	StartCoroutine(End());
}
		
public IEnumerator End ()
{
	yield return new WaitForSeconds(3);
	if (!fading ) StartCoroutine(Actions());
}

public IEnumerator Actions ()
{
	if (!fading) {
		fading = true;
		// The zero is boxed as an object, and ChangeModifier turns it back into a float with
		// Convert.ToSingle.
		if (music != null) music.SendMessage("ChangeModifier", (object)0);
		alpha = 1;
		while (alpha > 0) {
			Color ownColor = renderer.material.color;
			ownColor.a = alpha;
			renderer.material.color = ownColor;
			Color c2Color = c2.renderer.material.color;
			c2Color.a = alpha;
			c2.renderer.material.color = c2Color;
			alpha = Mathf.MoveTowards(alpha, 0, 1 * Time.deltaTime);
			yield return null;
		}
		Application.LoadLevel(0);
	}
}
}
