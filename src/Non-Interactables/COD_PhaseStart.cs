/*
 * At start, removes the parent object once PlayerPrefs PComp equals 1.
 */
using UnityEngine;

[System.Serializable]
public class COD_PhaseStart : MonoBehaviour {

	public virtual void Start () {
		if(PlayerPrefs.HasKey("PComp")) {
			if(PlayerPrefs.GetInt("PComp") == 1) Destroy(transform.parent.gameObject);
		}
	}
	public virtual void Main () {}
}
