/*
 * Fades the bottom drawer's material alpha between 0 and 1 at one unit per second, driven by flags
 * that Update polls. FadeOut turns both colliders off at once. FadeIn enables this collider
 * immediately but the child Drawers_BottomHit collider only once the drawer is fully opaque.
 */
using UnityEngine;


[System.Serializable]
public class COD_BotDrawer : MonoBehaviour
{
	
	public float alpha;
	Transform openHit;
	public bool fading;
	bool fadeIn;

	public void Start ()
	{
		alpha = 1;
		openHit = transform.FindChild ("Drawers_BottomHit");
		openHit.collider.enabled = true;
		this.collider.enabled = true;
	}

	public void Update ()
	{
		Color c = renderer.material.color;
		c.a = alpha;
		renderer.material.color = c;
		
		if (fading) {
			if (fadeIn) {
				// The clamp makes alpha land exactly on 1 or 0, so the equality checks end the
				// fade after about one second.
				alpha += 1 * Time.deltaTime;
				alpha = Mathf.Clamp (alpha, 0, 1);
				if (alpha == 1) {
					fading = false;
					fadeIn = false;
					openHit.collider.enabled = true;
				}
			} else if (!fadeIn) {
				alpha -= 1 * Time.deltaTime;
				alpha = Mathf.Clamp (alpha, 0, 1);
				
				if (alpha == 0)
					fading = false;
			}
		}
	}

	public void FadeIn ()
	{
		fading = true;
		fadeIn = true;
		this.collider.enabled = true;
	}

	public void FadeOut ()
	{
		fading = true;
		fadeIn = false;
		this.collider.enabled = false;
		openHit.collider.enabled = false; 
	}
}
