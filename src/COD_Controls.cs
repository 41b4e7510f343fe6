/*
 * Scrolls the Instructions child sideways by dragging, with an inertial slide after release. Setup
 * must run first. It derives a view width from the screen aspect ratio, finds the game manager and
 * the child, and sets the clamp limits. While Down has set selected, Update moves the offset by
 * the manager's nDM.x. After Up, it coasts on the manager's nDragVel until the motion dies out.
 * The offset is clamped between min and max every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_Controls : MonoBehaviour
{
    private float width;
    private Transform instructions;
    
    private bool selected;
    
    private float min;
    private float max;
    private float offset;
    
    private bool slowDown;
    private float slowFactor;
    private Vector2 velocity = new Vector2(0,0);
    
    private COD_GameManager gM;
    
    public void Setup()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        float screenRatio = screenWidth / screenHeight;
        
        // For a 1920x1080 screen the ratio is 1.78, giving a width of about 17.78.
        width = 10f * screenRatio;
        
        gM = (COD_GameManager)GameObject.Find("GameManager").GetComponent(typeof(COD_GameManager));
        instructions = transform.FindChild("Instructions");
        offset = -width/2;
        Vector3 pos = instructions.localPosition;
        pos.x = offset;
        instructions.localPosition = pos;
        
        // max equals the starting offset, so the strip can only move left from where it starts.
        // With width 17.78, max is -8.89 and min is 17.78 + (-8.89 - 39) = -30.11.
        max = -width/2f;
        min = width + (max-39f);
    }
    
    public void Update()
    {
        if( selected )
            offset -= gM.nDM.x * (width/100f);
        else if( slowDown )
        {
            velocity.x = Mathf.MoveTowards( velocity.x, 0, slowFactor * Time.deltaTime );
            offset -= velocity.x * 0.1f;
            
            // Shrinks the braking rate by its own fraction each frame, so braking weakens roughly
            // exponentially over time.
            slowFactor -= slowFactor * Time.deltaTime;
            slowFactor = Mathf.Clamp( slowFactor, 0, Mathf.Infinity );
            
            if( velocity.x == 0 || slowFactor == 0 )
            {
                slowDown = false;
                slowFactor = 0;
                velocity = new Vector2(0,0);
            }
        }
        
        offset = Mathf.Clamp( offset, min, max );
        
        Vector3 pos = instructions.localPosition;
        pos.x = offset;
        instructions.localPosition = pos;
    }
    
    public void Down()
    {
        selected = true;
        slowDown = false;
        velocity = new Vector2(0,0);
    }
    
    public void Up()
    {
        selected = false;
        velocity = gM.nDragVel;
        // Braking is twice the release speed, so faster flings brake harder.
        slowFactor = Mathf.Abs(velocity.x)*2;
        slowDown = true;
    }
}
