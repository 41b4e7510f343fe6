/*
 * Fades its material from transparent to opaque over half a second once FadeIn is sent; alpha then
 * stays at 1.
 */
using UnityEngine;

[System.Serializable]
public class COD_Figure : MonoBehaviour 
{
	private float alpha;
	private bool fadeIn;

	void Update () 
	{
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
		if (fadeIn)
		{
			alpha += 2.0f * Time.deltaTime;
			alpha = Mathf.Clamp (alpha, 0, 1);
			
			if (alpha == 1)
				fadeIn = false;
		}
	}
	
	void FadeIn ()
	{
		if (!fadeIn)
			fadeIn = true;
	}
}
