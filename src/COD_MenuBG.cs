/*
 * Spins the menu background slowly, 3 degrees per second, about the downward axis.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_MenuBG : MonoBehaviour
{
    public void Update()
    {
        transform.Rotate(Vector3.down*3*Time.deltaTime);
    }
}
