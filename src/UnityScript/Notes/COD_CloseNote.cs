/*
 * Actions forwards a Close message to the pScr transform's components.
 */
using UnityEngine;

[System.Serializable]
public class COD_CloseNote : MonoBehaviour
{
	public Transform pScr;
	public void Actions()
	{
		pScr.SendMessage("Close");
	}
}
