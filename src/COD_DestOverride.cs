/*
 * Holds a destination object, which Start replaces with the MainCamPos-tagged object when prefab
 * is set.
 */
using UnityEngine;

public class COD_DestOverride : MonoBehaviour {
	public GameObject dest;
	public bool prefab;
	
	public virtual void Start () {
		if(prefab) dest = GameObject.FindGameObjectWithTag("MainCamPos");
	}
}
