/*
 * Forwards a press to the parent as a Down message and a release as an Up message.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_AudioSelector : MonoBehaviour
{
    public void Actions()
    {
        transform.parent.SendMessage("Down");
    }
    
    public void Release()
    {
        transform.parent.SendMessage("Up");
    }
}
