/*
 * Shows a nine-part note frame. Start looks up the corner, edge and middle children by their NF_
 * names and enables each one's GUI texture, then enables its own. If a child is missing under its
 * expected name, Start throws at that child's enable line, and the pieces after it and the frame's
 * own texture stay as they were.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_NoteFrame : MonoBehaviour
{
    private Transform tL;
    private Transform t;
    private Transform tR;
    
    private Transform l;
    private Transform m;
    private Transform r;
    
    private Transform bL;
    private Transform b;
    private Transform bR;
    
    public void Start()
    {
        tL = transform.FindChild("NF_TL");
        t = transform.FindChild("NF_T");
        tR = transform.FindChild("NF_TR");
        
        l = transform.FindChild("NF_L");
        m = transform.FindChild("NF_M");
        r = transform.FindChild("NF_R");
        
        bL = transform.FindChild("NF_BL");
        b = transform.FindChild("NF_B");
        bR = transform.FindChild("NF_BR");
        
        tL.guiTexture.enabled = true;
        t.guiTexture.enabled = true;
        tR.guiTexture.enabled = true;
        
        l.guiTexture.enabled = true;
        m.guiTexture.enabled = true;
        r.guiTexture.enabled = true;
        
        bL.guiTexture.enabled = true;
        b.guiTexture.enabled = true;
        bR.guiTexture.enabled = true;
        
        // The frame's own texture is enabled last, after all nine pieces.
        guiTexture.enabled = true;
    }
}
