/*
 * A button that raises the parent puzzle's digit n and plays its sound at 0.01 times the game
 * volume.
 */
using UnityEngine;

public class COD_PhaseIncrease : MonoBehaviour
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
		mgrScr.IncreaseN(n);
		audio.volume = 0.01f*COD_GameManager.soundVolume;
		audio.Play();
	}
}
