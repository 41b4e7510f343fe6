/*
 * Two coroutines fade this object's material alpha in or out, stepping 2 units per second, so each
 * fade takes about half a second. fading stays true while either one runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_IntroGraphic : MonoBehaviour {
	
	private bool fading;
	
	private float alpha;
	
	public virtual IEnumerator FadeIn (){
	
		fading = true;
		alpha = 0;
			
		while(alpha < 1) {
			Color c = renderer.material.color;
			c.a = alpha;
			renderer.material.color = c;
			alpha = Mathf.MoveTowards(alpha, 1, 2 * Time.deltaTime);
			yield return null;
		}

		// The loop writes alpha before stepping it, so the final value is set here.
		Color endColor = renderer.material.color;
		endColor.a = 1;
		renderer.material.color = endColor;
		fading = false;
		
	}
	public virtual IEnumerator FadeOut (){
	
		fading = true;
		alpha = 1;
		
		while(alpha > 0) {
			Color c = renderer.material.color;
			c.a = alpha;
			renderer.material.color = c;
			alpha = Mathf.MoveTowards(alpha, 0, 2 * Time.deltaTime);
			yield return null;
		}
	
		Color endColor = renderer.material.color;
		endColor.a = 0;
		renderer.material.color = endColor;
		fading = false;
	}
	public virtual void Main () {}
}
