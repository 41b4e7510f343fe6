/*
 * Asks the parent to Open when this item's action fires.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_MenuOpen : MonoBehaviour
{
    public void Actions()
    {
        transform.parent.SendMessage("Open");
    }
}
