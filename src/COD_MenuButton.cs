/*
 * Generic menu button. It sends the func message to manager and passes target as the argument only
 * when target is set.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_MenuButton : MonoBehaviour
{
    public Transform target;
    public Transform manager;
    public string func;
    
    public void Actions()
    { 
        if( target != null )
            manager.SendMessage( func, target );
        else
            manager.SendMessage( func );
    }
}
