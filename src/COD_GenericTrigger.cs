/*
 * Hidden trigger. On Trigger, it has the main camera save its position under the stored level
 * index and stop rotating. It then cross-fades to destination through the transition manager's
 * COD_FadeCamera.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_GenericTrigger : MonoBehaviour
{
    public GameObject destination;
    
    private GameObject mainCam;
    private GameObject transitionMgr;
    private COD_FadeCamera transitionScr;
    private int level;
    
    public void OnLevelWasLoaded( int lvl )
    {
        // Stored for Trigger, which passes it to SaveCameraPosition. It is 0 until this method has
        // run.
        level = lvl;
    }
    
    public void Start()
    {
        renderer.enabled = false;
        
        mainCam = GameObject.FindWithTag("MainCamera");
        
        transitionMgr = GameObject.Find("TransitionManager");
        transitionScr = (COD_FadeCamera)transitionMgr.GetComponent(typeof(COD_FadeCamera));
    }
    
    public void Trigger() 
    {
        // Ignored while a transition is fading, so repeated triggers don't start overlapping
        // cross-fades.
        if( !transitionScr.fading )
        {    
            mainCam.SendMessage("SaveCameraPosition",level);
            mainCam.SendMessage("DisableRotation");
            StartCoroutine(transitionScr.CrossFade( mainCam.camera, destination.transform ));  
        }
    } 
}
