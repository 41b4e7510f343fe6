/*
 * Keeps a four-digit combination whose first digit is fixed at 1 and whose other three are saved
 * in PlayerPrefs as PN2, PN3 and PN4. Child buttons call IncreaseN or DecreaseN, which wrap a
 * digit and then call UpdateNumbers. UpdateNumbers redraws each digit on this puzzle and on
 * mainPhase, saves the digits, and starts Phase when they read 1, 8, 7, 8 while PComp is 0. Phase
 * sets PComp so it fires only once across sessions, crossfades the main camera to destination,
 * then triggers phaseTrigger.
 */
using UnityEngine;
using System.Collections;

public class COD_PhasePuzzle : MonoBehaviour
{
	//Number Textures
	public Texture2D tex0;
	public Texture2D tex1;
	public Texture2D tex2;
	public Texture2D tex3;
	public Texture2D tex4;
	public Texture2D tex5;
	public Texture2D tex6;
	public Texture2D tex7;
	public Texture2D tex8;
	public Texture2D tex9;
	
	//Numbers
	private Transform n1Obj;
	private int n1;
	
	private Transform n2Obj;
	private int n2;
	
	private Transform n3Obj;
	private int n3;
	
	private Transform n4Obj;
	private int n4;
	
	//Phase Cover Numbers
	public GameObject mainPhase;
	private Transform nP1;
	private Transform nP2;
	private Transform nP3;
	private Transform pHit;
	
	//Camera Fade
	public GameObject destination;
	
	private GameObject mainCam;
	
	private GameObject transitionMgr;
	private COD_FadeCamera transitionScr;
	
	public GameObject phaseTrigger;
	
	/// <summary>
	/// The keys are created with zeros only when PN2 is missing, so saved progress is kept.
	/// </summary>
	public void OnLevelWasLoaded ()
	{
		if (!PlayerPrefs.HasKey("PN2"))
		{
			PlayerPrefs.SetInt("PN2", 0);
			PlayerPrefs.SetInt("PN3", 0);
			PlayerPrefs.SetInt("PN4", 0);
			PlayerPrefs.SetInt("PComp", 0);
			PlayerPrefs.Save();
		}
	}
        
	/// <summary>
	/// Start reads the saved digits and finds the digit children by name. Every lookup must succeed
	/// before UpdateNumbers runs at the end.
	/// </summary>
	public new void Start ()
	{
		// IncreaseN and DecreaseN never touch n1, so it stays 1.
		n1 = 1;
		n2 = PlayerPrefs.GetInt("PN2");
		n3 = PlayerPrefs.GetInt("PN3");
		n4 = PlayerPrefs.GetInt("PN4");
		
		n1Obj = transform.FindChild("N1");
		n2Obj = transform.FindChild("N2");
		n3Obj = transform.FindChild("N3");
		n4Obj = transform.FindChild("N4");
		
		// The cover digits mirror N2 to N4 in order: nP1 shows n2, nP2 shows n3 and nP3 shows n4.
		nP1 = mainPhase.transform.FindChild("PhaseN2");
		nP2 = mainPhase.transform.FindChild("PhaseN3");
		nP3 = mainPhase.transform.FindChild("PhaseN4");
		pHit = mainPhase.transform.FindChild("Phase_Dates");
		
		mainCam = GameObject.FindWithTag("MainCamera");
		transitionMgr = GameObject.Find("TransitionManager");
		transitionScr = transitionMgr.GetComponent(typeof(COD_FadeCamera)) as COD_FadeCamera;
		
		UpdateNumbers();
	}

	/// <summary>
	/// Each digit from 0 to 9 selects the matching texture for both its puzzle face and its cover
	/// copy. A value outside that range leaves both textures unchanged.
	/// </summary>
	public new void UpdateNumbers ()
	{
		if (n2 == 0)
		{
			n2Obj.transform.renderer.material.mainTexture = tex0;
			nP1.transform.renderer.material.mainTexture = tex0;
		}
		
		if (n2 == 1)
		{
			n2Obj.transform.renderer.material.mainTexture = tex1;
			nP1.transform.renderer.material.mainTexture = tex1;
		}
		
		if (n2 == 2)
		{
			n2Obj.transform.renderer.material.mainTexture = tex2;
			nP1.transform.renderer.material.mainTexture = tex2;
		}
		
		if (n2 == 3)
		{
			n2Obj.transform.renderer.material.mainTexture = tex3;
			nP1.transform.renderer.material.mainTexture = tex3;
		}
		
		if (n2 == 4)
		{
			n2Obj.transform.renderer.material.mainTexture = tex4;
			nP1.transform.renderer.material.mainTexture = tex4;
		}
		
		if (n2 == 5)
		{
			n2Obj.transform.renderer.material.mainTexture = tex5;
			nP1.transform.renderer.material.mainTexture = tex5;
		}
		
		if (n2 == 6)
		{
			n2Obj.transform.renderer.material.mainTexture = tex6;
			nP1.transform.renderer.material.mainTexture = tex6;
		}
		
		if (n2 == 7)
		{
			n2Obj.transform.renderer.material.mainTexture = tex7;
			nP1.transform.renderer.material.mainTexture = tex7;
		}
		
		if (n2 == 8)
		{
			n2Obj.transform.renderer.material.mainTexture = tex8;
			nP1.transform.renderer.material.mainTexture = tex8;
		}
		
		if (n2 == 9)
		{
			n2Obj.transform.renderer.material.mainTexture = tex9;
			nP1.transform.renderer.material.mainTexture = tex9;
		}
		
		
		if (n3 == 0)
		{
			n3Obj.transform.renderer.material.mainTexture = tex0;
			nP2.transform.renderer.material.mainTexture = tex0;
		}
		
		if (n3 == 1)
		{
			n3Obj.transform.renderer.material.mainTexture = tex1;
			nP2.transform.renderer.material.mainTexture = tex1;
		}
		
		if (n3 == 2)
		{
			n3Obj.transform.renderer.material.mainTexture = tex2;
			nP2.transform.renderer.material.mainTexture = tex2;
		}
		
		if (n3 == 3)
		{
			n3Obj.transform.renderer.material.mainTexture = tex3;
			nP2.transform.renderer.material.mainTexture = tex3;
		}
		
		if (n3 == 4)
		{
			n3Obj.transform.renderer.material.mainTexture = tex4;
			nP2.transform.renderer.material.mainTexture = tex4;
		}
		
		if (n3 == 5)
		{
			n3Obj.transform.renderer.material.mainTexture = tex5;
			nP2.transform.renderer.material.mainTexture = tex5;
		}
		
		if (n3 == 6)
		{
			n3Obj.transform.renderer.material.mainTexture = tex6;
			nP2.transform.renderer.material.mainTexture = tex6;
		}
		
		if (n3 == 7)
		{
			n3Obj.transform.renderer.material.mainTexture = tex7;
			nP2.transform.renderer.material.mainTexture = tex7;
		}
		
		if (n3 == 8)
		{
			n3Obj.transform.renderer.material.mainTexture = tex8;
			nP2.transform.renderer.material.mainTexture = tex8;
		}
		
		if (n3 == 9)
		{
			n3Obj.transform.renderer.material.mainTexture = tex9;
			nP2.transform.renderer.material.mainTexture = tex9;
		}
		
		
		if (n4 == 0)
		{
			n4Obj.transform.renderer.material.mainTexture = tex0;
			nP3.transform.renderer.material.mainTexture = tex0;
		}
		
		if (n4 == 1)
		{
			n4Obj.transform.renderer.material.mainTexture = tex1;
			nP3.transform.renderer.material.mainTexture = tex1;
		}
		
		if (n4 == 2)
		{
			n4Obj.transform.renderer.material.mainTexture = tex2;
			nP3.transform.renderer.material.mainTexture = tex2;
		}
		
		if (n4 == 3)
		{
			n4Obj.transform.renderer.material.mainTexture = tex3;
			nP3.transform.renderer.material.mainTexture = tex3;
		}
		
		if (n4 == 4)
		{
			n4Obj.transform.renderer.material.mainTexture = tex4;
			nP3.transform.renderer.material.mainTexture = tex4;
		}
		
		if (n4 == 5)
		{
			n4Obj.transform.renderer.material.mainTexture = tex5;
			nP3.transform.renderer.material.mainTexture = tex5;
		}
		
		if (n4 == 6)
		{
			n4Obj.transform.renderer.material.mainTexture = tex6;
			nP3.transform.renderer.material.mainTexture = tex6;
		}
		
		if (n4 == 7)
		{
			n4Obj.transform.renderer.material.mainTexture = tex7;
			nP3.transform.renderer.material.mainTexture = tex7;
		}
		
		if (n4 == 8)
		{
			n4Obj.transform.renderer.material.mainTexture = tex8;
			nP3.transform.renderer.material.mainTexture = tex8;
		}
		
		if (n4 == 9)
		{
			n4Obj.transform.renderer.material.mainTexture = tex9;
			nP3.transform.renderer.material.mainTexture = tex9;
		}
		
		// Start also calls this method, so a saved 8, 7, 8 with PComp still 0 starts Phase as soon
		// as the scene starts. StartCoroutine runs Phase up to its first yield at once, so PComp
		// is already 1 when this returns and later calls cannot start Phase again.
		if (n1 == 1 && n2 == 8 && n3 == 7 && n4 == 8 && PlayerPrefs.GetInt("PComp") == 0)
			StartCoroutine(Phase());

		// The digits are saved on every change, so they survive scene reloads and restarts.
		PlayerPrefs.SetInt("PN2", n2);
		PlayerPrefs.SetInt("PN3", n3);
		PlayerPrefs.SetInt("PN4", n4);
		PlayerPrefs.Save();
	}

	public new void IncreaseN (int number)
	{
		// Only 2, 3 and 4 are handled; any other value changes nothing but still redraws.
		// Increasing wraps 9 to 0.
		if (number == 2)
		{
			n2 += 1;
			
			if (n2 == 10)
				n2 = 0;
		}
		
		if (number == 3)
		{
			n3 += 1;
			
			if (n3 == 10)
				n3 = 0;
		}
		
		if (number == 4)
		{
			n4 += 1;
			
			if (n4 == 10)
				n4 = 0;
		}
		
		UpdateNumbers();

	}

	public new void DecreaseN (int number)
	{
		// Decreasing wraps 0 to 9: n3 at 0 becomes -1 and then 9.
		if (number == 2)
		{
			n2 -= 1;
			
			if (n2 == -1)
				n2 = 9;
		}
		
		if (number == 3)
		{
			n3 -= 1;
			
			if (n3 == -1)
				n3 = 9;
		}
		
		if (number == 4)
		{
			n4 -= 1;
			
			if (n4 == -1)
				n4 = 9;
		}
		
		UpdateNumbers();
	}

	public new IEnumerator Phase ()
	{
		// PComp is set and saved before the transition, so a later matching combination cannot
		// start it again.
		PlayerPrefs.SetInt("PComp", 1);
		PlayerPrefs.Save();
		
		StartCoroutine(transitionScr.CrossFade(mainCam.camera, destination.transform));
		// The trigger is sent one second after the crossfade starts. DontRequireReceiver tolerates
		// a target that has no Trigger method.
		yield return new WaitForSeconds (1);
		phaseTrigger.SendMessage("Trigger", SendMessageOptions.DontRequireReceiver);
	}
}
