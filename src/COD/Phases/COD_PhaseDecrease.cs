/*
 * A button that lowers the parent puzzle's digit n and plays its sound at 0.01 times the game
 * volume.
 */
using UnityEngine;

public class COD_PhaseDecrease : MonoBehaviour
{
	public int n;
	
	private Transform mgr;
	private COD_PhasePuzzle mgrScr;
	
	public new void Start ()
	{
		mgr = transform.parent;
		mgrScr = mgr.GetComponent(typeof(COD_PhasePuzzle)) as COD_PhasePuzzle;
	}

	public new void Actions ()
	{
		mgrScr.DecreaseN(n);
		audio.volume = 0.01f*COD_GameManager.soundVolume;
		audio.Play();
	}
}
