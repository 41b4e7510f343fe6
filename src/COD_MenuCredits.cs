/*
 * Scrolls the credits upward. Setup resets the height to y 5, waits 2 seconds and starts Scroll.
 * Scroll raises the object to y 25, waits 2 more seconds, then asks manager to Switch to target.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class COD_MenuCredits : MonoBehaviour
{
    public Transform manager;
    public Transform target;
    public Transform credits;
    private float offset;
    
    public IEnumerator Setup()
    {
        offset = 0;
        Vector3 posc = transform.localPosition;
        posc.y = 5+offset;
        transform.localPosition = posc;
        yield return new WaitForSeconds(2);
        StartCoroutine(Scroll());
    }
    
    public IEnumerator Scroll()
    {
        // The offset is always added to a base height of 5, so the scroll ends at y 25.
        while( offset < 20 )
        {
            // At 1.75 units per second the 20-unit scroll takes about 11.4 seconds.
            offset = Mathf.MoveTowards( offset, 20, 1.75f*Time.deltaTime );
            Vector3 pos = transform.localPosition;
            pos.y = 5+offset;
            transform.localPosition = pos;
            yield return null;    
        }
        
        yield return new WaitForSeconds(2);
        
        Actions();
    }
    
    public void Actions()
    {
        manager.SendMessage("Switch", target );
    }
}
