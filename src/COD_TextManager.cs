/*
 * Shows a text box for a set time. ChangeText wraps and sets the text, resizes the box to the
 * text's height, and starts a countdown. Update runs the countdown down at 1 per second and hides
 * the contents when it reaches zero.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_TextManager : MonoBehaviour
{
    public Transform contents;
    public Transform bot;
    public Transform mid;
    public TextMesh textMesh;
    public COD_TextSize textWrap;
    
    private float timer;
    
    public void ChangeText( string nt, float time )
    {
        contents.gameObject.SetActive( true );
        
        textMesh.text = textWrap.Wrap(nt);
        Renderer textRenderer = (Renderer)textMesh.GetComponent(typeof(Renderer));
        Vector3 pos = bot.transform.localPosition;
        // Places the bottom piece 0.1 below the text. For example, text 0.8 high puts it at -0.9.
        pos.y = -0.1f - textRenderer.bounds.size.y;
        bot.transform.localPosition = pos;
        
        Mesh mesh = ((MeshFilter)mid.transform.GetComponent(typeof(MeshFilter))).mesh; 
        Vector3[] vert = mesh.vertices;
        // Moves the first two vertices of mid down to the text's height, stretching the middle
        // piece to match the text.
        vert[0].y = -textRenderer.bounds.size.y;
        vert[1].y = -textRenderer.bounds.size.y;
        mesh.vertices = vert;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        
        timer = time;    
    }
    
    public void Update()
    {
        if( timer > 0 )
        {
            timer = Mathf.MoveTowards( timer, 0, 1 * Time.deltaTime );
            
            // A time of 0 or less never starts the countdown, so the contents stay shown until the
            // next call.
            if( timer == 0 )
                contents.gameObject.SetActive( false );
        }
    }
}
