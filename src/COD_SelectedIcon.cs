/*
 * Selection highlight. It starts hidden, shows on Select and hides on Deselect. Each frame it
 * copies its parent's pixelInset, so it keeps the parent's screen rectangle.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_SelectedIcon : MonoBehaviour
{
    public void Start()
    {
        guiTexture.enabled = false;
    }
    
    public void Select()
    {
        guiTexture.enabled = true;
    }
    
    public void Deselect()
    {
        guiTexture.enabled = false;
    }
    
    public void Update()
    {
        guiTexture.pixelInset = transform.parent.guiTexture.pixelInset;
    }
}
