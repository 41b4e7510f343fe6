/*
 * Coordinates the two drawers under root. SpecialActions does nothing while either drawer is
 * fading. If the bottom drawer is fully opaque, it fades in the top drawer at once; otherwise it
 * fades the bottom drawer back in first and then the top. HideTemporary puts the bottom drawer
 * back to visible and the top drawer to hidden.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class COD_DrawerMgr : MonoBehaviour
{

	Transform bottom;
	COD_BotDrawer bottomScr;
	
	Transform top;
	COD_TopDrawer topScr;
	
	public GameObject root;

	public void Start ()
	{
		bottom = root.transform.FindChild ("Drawers_Bottom");
		bottomScr = (COD_BotDrawer)bottom.GetComponent (typeof (COD_BotDrawer));

		top = root.transform.FindChild ("Drawers_Top");
		topScr = (COD_TopDrawer)top.GetComponent (typeof (COD_TopDrawer));
	}

	public IEnumerator SpecialActions ()
	{
		
		if (!topScr.fading && !bottomScr.fading) {
			if (bottomScr.alpha == 1) {
				topScr.FadeIn ();
				
				audio.volume = 0.01f * COD_GameManager.soundVolume;
				audio.Play ();
				
				root.SendMessage ("EnableSound");

			} else {
				root.audio.volume = 0.01f * COD_GameManager.soundVolume;
				root.audio.Play ();
				bottomScr.FadeIn ();
				// One second matches the bottom drawer's full fade at one alpha unit per second,
				// so the top drawer starts after the bottom one is opaque.
				yield return new WaitForSeconds (1);
				topScr.FadeIn ();
				audio.volume = 0.01f * COD_GameManager.soundVolume;
				audio.Play ();
				
				root.SendMessage ("EnableSound");
			}
		}
	}

	public void HideTemporary ()
	{
		// Checks the current alpha so a drawer that is already in its target state is not faded
		// again.
		if (bottomScr.alpha != 1)
			bottomScr.FadeIn ();
		if (topScr.alpha != 0)
			topScr.FadeOut ();
		
	}
}
