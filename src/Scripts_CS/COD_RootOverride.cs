/*
 * Stores the back-button target COD_FadeCamera reads when leaving a RootOverride origin.
 */
using UnityEngine;
public class COD_RootOverride: MonoBehaviour{
	public Transform previousCamPos;
	public Transform previousBBTarget;
	
	public virtual void  Main (){}
}
