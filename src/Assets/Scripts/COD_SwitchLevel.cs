/*
 * Loads the scene whose index is set in level, from either Trigger or Actions.
 */
using UnityEngine;

[System.Serializable]
public class COD_SwitchLevel : MonoBehaviour {

public int level;

public void Trigger ()
{
	Application.LoadLevel(level);
}

public void Actions ()
{
	Trigger();
}
}
