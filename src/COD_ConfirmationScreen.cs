/*
 * Fades a confirmation dialog in and out. Exit or NewGame sets the wrapped prompt text, stores the
 * object that asked, and starts the fade-in. Confirm sends that object a Confirm message, then
 * fades the dialog out and destroys it. Both fades share the fading flag, so a fade started while
 * another runs is skipped, and Confirm is ignored mid-fade.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class COD_ConfirmationScreen : MonoBehaviour
{
    private float alpha;
    public bool fading;
    public Transform yes;
    public Transform no;
    public TextMesh text;
    public COD_TextSize textWrapper;
    public string exitGame;
    public string newGame;
    
    private Transform target;
    
    /// <summary>
    /// Zeroes all four alphas first. Then, unless a fade is already running, it raises the shared
    /// alpha to 1 frame by frame.
    /// </summary>
    public IEnumerator Setup()
    {
        var c = renderer.material.color;
        c.a = 0;
        renderer.material.color = c;
        
        c = yes.renderer.material.color;
        c.a = 0;
        yes.renderer.material.color = c;
        
        c = no.renderer.material.color;
        c.a = 0;
        no.renderer.material.color = c;
        
        c = text.renderer.material.color;
        c.a = 0;
        text.renderer.material.color = c;
        
        if( !fading ) 
        {
            fading = true;
            alpha = 0;
            
            while( alpha < 1 )
            {
                // At 5 per second the fade-in takes about 0.2 seconds. At 60 fps each frame adds
                // about 0.083.
                alpha = Mathf.MoveTowards( alpha, 1, 5 * Time.deltaTime );
                
                var c2 = renderer.material.color;
                // The backdrop tops out at 0.9 alpha, while the buttons and text reach full
                // opacity.
                c2.a = alpha*0.9f;
                renderer.material.color = c2;
                
                c2 = yes.renderer.material.color;
                c2.a = alpha;
                yes.renderer.material.color = c2;
                
                c2 = no.renderer.material.color;
                c2.a = alpha;
                no.renderer.material.color = c2;
                
                c2 = text.renderer.material.color;
                c2.a = alpha;
                text.renderer.material.color = c2;
                
                yield return null;
            }
            
            fading = false;
        }
    }
    
    public void Exit( Transform tgt )
    {
        text.text = textWrapper.Wrap(exitGame);
        // Kept so that Confirm knows which object to notify.
        target = tgt;
        StartCoroutine(Setup());
    }
    
    public void NewGame( Transform tgt )
    {
        text.text = textWrapper.Wrap(newGame);
        target = tgt;
        StartCoroutine(Setup());
    }
    
    /// <summary>
    /// Runs the fade in reverse from the current alpha and destroys the whole dialog object once
    /// alpha reaches 0. If a fade is already running, nothing happens and the dialog stays.
    /// </summary>
    public IEnumerator Close()
    {
        if( !fading )
        {
            fading = true;
            
            while( alpha > 0 )
            {
                alpha = Mathf.MoveTowards( alpha, 0, 5 * Time.deltaTime );
                
                var c = renderer.material.color;
                c.a = alpha*0.9f;
                renderer.material.color = c;
                
                c = yes.renderer.material.color;
                c.a = alpha;
                yes.renderer.material.color = c;
                
                c = no.renderer.material.color;
                c.a = alpha;
                no.renderer.material.color = c;
                
                c = text.renderer.material.color;
                c.a = alpha;
                text.renderer.material.color = c;
                
                yield return null;
            }
            
            fading = false;
            
            Destroy( gameObject );
        }
    }
    
    public void Confirm()
    {
        if( !fading )
        {
            // Sent before the fade-out starts, so the asking object reacts at once. Exit or
            // NewGame must have set target first.
            target.SendMessage("Confirm");
            StartCoroutine(Close());
        }
    }
}
