/*
 * Fades a loading overlay in, asks the music controller to change its modifier to 0, and loads the
 * requested level once both the fade and the minimum timer are done.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class COD_LoadScreen : MonoBehaviour
{
    private float alpha;
    private COD_MusicController music;
    
    public IEnumerator Load( int lvl, float timer )
    {
        var c = renderer.material.color;
        c.a = 0;
        renderer.material.color = c;
        renderer.enabled = true;
        music = (COD_MusicController)GameObject.Find("MusicMgr").GetComponent(typeof(COD_MusicController));
        StartCoroutine(music.ChangeModifier(0));
        alpha = 0;
        
        // Runs until alpha has reached 1 and timer has reached 0. Both move at 1 per second, so a
        // timer of 1.2 loads after about 1.2 seconds, and any timer under 1 loads after about 1
        // second.
        while( alpha < 1 || timer > 0 )
        {
            // Fade in
            alpha = Mathf.MoveTowards( alpha, 1, 1 * Time.deltaTime );
            // Timer for extended loading
            timer = Mathf.MoveTowards( timer, 0, 1 * Time.deltaTime );
            
            c = renderer.material.color;
            c.a = alpha;
            renderer.material.color = c;
            
            yield return null;
        }
        
        Application.LoadLevel( lvl );
    }
}
