/*
 * Fades this renderer's material alpha in or out at one unit per second. Alpha is applied at the
 * top of each Update, so each change shows a frame later.
 */
using UnityEngine;

[System.Serializable]
public class COD_Flames : MonoBehaviour
{
	public float alpha;
	private bool fadeIn = false;
	private bool fadeOut = false;
	
	public void Update () {
		Color colour = renderer.material.color;
		colour.a = alpha;
		renderer.material.color = colour;
		
		if (fadeIn == true) {
			alpha += 1 * Time.deltaTime;
			alpha = Mathf.Clamp(alpha, 0, 1);
			
			if (alpha == 1)
				fadeIn = false;
		}
		
		if (fadeOut == true) {
			alpha -= 1 * Time.deltaTime;
			alpha = Mathf.Clamp(alpha, 0, 1);
			
			if (alpha == 0)
				fadeOut = false;
		}
	}
	
	public void FadeOut() {
		if (fadeOut == false) {
			// A fade out starts only from exactly full opacity and FadeIn only from exactly zero,
			// so calls made mid-fade are ignored.
			if (alpha == 1) {
				alpha = 1;
				fadeOut = true;
			}
		}
	}
	
	public void FadeIn () {
		if (fadeIn == false) {
			if (alpha == 0) {
				alpha = 0;
				fadeIn = true;
			}
		}
	}
}
