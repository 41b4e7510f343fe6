/*
 * Carries a single integer, number, set in the inspector; it has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class COD_PhaseDate : MonoBehaviour 
{
	public int number;
}
