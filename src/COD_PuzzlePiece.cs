/*
 * Lets a grid piece be dragged one 6.25-unit step in any direction whose neighbouring space is
 * free, then settles it at an end of that step. Actions records the start position and uses four
 * sensor raycasts to set the direction flags and the selection. Update drags the piece by the
 * parent puzzle's normDelta while the game manager reports input down. Release either ends the
 * move at an end point or sets clamp, after which Update slides the piece to one end and calls
 * Release again.
 */
using UnityEngine;

[System.Serializable]
public class COD_PuzzlePiece : MonoBehaviour {

	/// <summary>
	/// Only x and y are compared with this; z is ignored.
	/// </summary>
	public Vector3 destination;
	/// <summary>
	/// Set by a successful sensor check in Actions and cleared by Release once no direction flag is
	/// left; while it is true Actions does nothing, so the start position stays fixed for the whole
	/// move.
	/// </summary>
	public bool selected;

	private Transform sensorL;
	private RaycastHit sensorLHit;
	private Transform sensorR;
	private RaycastHit sensorRHit;
	private Transform sensorT;
	private RaycastHit sensorTHit;
	private Transform sensorB;
	private RaycastHit sensorBHit;
	private GameObject inputMgr;
	private COD_GameManager inputMgrScr;
	private Transform puzzleMgr;
	private COD_GridPuzzle pMScr;

	/// <summary>
	/// Base of the current move; every limit in Update and Release is this value plus or minus 6.25
	/// on one axis.
	/// </summary>
	public Vector3 startPosition;

	/// <summary>
	/// The other methods use these cached references directly, so the piece needs the four named
	/// sensor children, a scene object named GameManager and a parent carrying COD_GridPuzzle.
	/// </summary>
	public virtual void  Start (){

		sensorL = transform.FindChild("LeftSensor");
		sensorR = transform.FindChild("RightSensor");
		sensorT = transform.FindChild("TopSensor");
		sensorB = transform.FindChild("BotSensor");

		inputMgr = GameObject.Find("GameManager");
		inputMgrScr = (COD_GameManager)inputMgr.GetComponent(typeof( COD_GameManager));

		puzzleMgr = transform.parent;
		pMScr = (COD_GridPuzzle)puzzleMgr.GetComponent(typeof( COD_GridPuzzle));
		
	}

	public bool moveLeft;
	public bool moveRight;
	public bool moveUp;
	public bool moveDown;

	/// <summary>
	/// Set by Release when the piece is let go part-way through a step; while it is set, Update's
	/// snapping section runs every frame until the piece reaches an end.
	/// </summary>
	public bool clamp;

	public virtual void  Actions (){

		if (!selected){

			audio.volume = .01f*COD_GameManager.soundVolume;

			startPosition = transform.position;
			// Rounds to two decimals so the step limits land on clean values, e.g. 6.2487 becomes
			// round(624.87)/100 = 6.25.
			startPosition.x = Mathf.Round(startPosition.x*100)/100;
			startPosition.y = Mathf.Round(startPosition.y*100)/100;

			// Each sensor casts a 10-unit ray along +z. A hit tagged 3x3Piece blocks that
			// direction, any other hit allows it and selects the piece, and a miss leaves the flag
			// as it was. A sensor beyond ±10 on its axis casts no ray.
			if (moveable){
				if (sensorL.transform.position.x > -10 ){
					if (Physics.Raycast (sensorL.transform.position,Vector3.forward,out sensorLHit, 10)){
						if (sensorLHit.collider.tag == "3x3Piece"){
							moveLeft = false;
						}else{
							moveLeft = true;
							selected = true;
						}
					}
				}

				if (sensorR.transform.position.x < 10 ){
					if (Physics.Raycast (sensorR.transform.position,Vector3.forward,out sensorRHit, 10)){
						if (sensorRHit.collider.tag == "3x3Piece"){
							moveRight = false;
						}else{
							moveRight = true;
							selected = true;
						}
					}
				}

				if (sensorT.transform.position.y < 10 ){
					if (Physics.Raycast (sensorT.transform.position,Vector3.forward,out sensorTHit, 10)){
						if (sensorTHit.collider.tag == "3x3Piece"){
							moveUp = false;
						}else{
							moveUp = true;
							selected = true;
						}
					}
				}

				if (sensorB.transform.position.y > -10 ){
					if (Physics.Raycast (sensorB.transform.position,Vector3.forward,out sensorBHit, 10)){
						if (sensorBHit.collider.tag == "3x3Piece"){
							moveDown = false;
						}else{
							moveDown = true;
							selected = true;
						}
					}
				}
			}
		}	

	}

	/// <summary>
	/// For each active direction, a position strictly inside the step sets clamp and keeps the
	/// flag. At or past either end, the piece is pinned to that end, a sound plays and the flag is
	/// cleared.
	/// </summary>
	public virtual void  Release (){

		if (selected){
			// Cleared first so that clamp ends up true only if some direction is still part-way.
			clamp = false;

			if ( moveUp){
				if (transform.position.y < startPosition.y+6.25f && transform.position.y > startPosition.y){

					if (!clamp){

						clamp = true;	

					}

				}else{
					// With start.y 0, a y of 7 is pinned to 6.25. A y of exactly 0, as after a tap
					// with no drag, is pinned to 0 and still plays the sound.
					if (transform.position.y >= startPosition.y+6.25f){
						var v3C = this.transform.position;
						v3C.y = startPosition.y+6.25f;
						this.transform.position = v3C;
					}

					if (transform.position.y <= startPosition.y){
						var v3D = this.transform.position;
						v3D.y = startPosition.y;
						this.transform.position = v3D;
					}
					audio.Play();
					moveUp = false;
				}
			}

			if ( moveDown){
				if (transform.position.y > startPosition.y-6.25f && transform.position.y < startPosition.y){

					if (!clamp){

						clamp = true;	

					}

				}else{
					if (transform.position.y <= startPosition.y-6.25f){
						var v3G = this.transform.position;
						v3G.y = startPosition.y-6.25f;
						this.transform.position = v3G;
					}

					if (transform.position.y >= startPosition.y){
						var v3H = this.transform.position;
						v3H.y = startPosition.y;
						this.transform.position = v3H;
					}
					audio.Play();
					moveDown = false;
				}
			}

			if ( moveLeft){
				if (transform.position.x > startPosition.x-6.25f && transform.position.x < startPosition.x){

					if (!clamp){

						clamp = true;	

					}

				}else{
					if (transform.position.x <= startPosition.x-6.25f){
						var v3L = this.transform.position;
						v3L.x = startPosition.x-6.25f;
						this.transform.position = v3L;
					}

					if (transform.position.x >= startPosition.x){
						var v3M = this.transform.position;
						v3M.x = startPosition.x;
						this.transform.position = v3M;
					}
					audio.Play();
					moveLeft = false;
				}
			}

			if ( moveRight){
				if (transform.position.x < startPosition.x+6.25f && transform.position.x > startPosition.x){

					if (!clamp){

						clamp = true;	

					}

				}else{
					if (transform.position.x >= startPosition.x+6.25f){
						var v3T = this.transform.position;
						v3T.x = startPosition.x+6.25f;
						this.transform.position = v3T;
					}

					if (transform.position.x <= startPosition.x){
						var v3U = this.transform.position;
						v3U.x = startPosition.x;
						this.transform.position = v3U;
					}
					audio.Play();
					moveRight = false;
				}
			}

			// A piece left to clamp keeps its flag, so it stays selected until its slide finishes
			// and calls Release again.
			if ( !moveLeft && !moveRight && !moveUp && !moveDown){

				selected = false;

			}



		}

	}



	public object correct;

	/// <summary>
	/// When this is false, Actions never checks the sensors, so the piece can never be selected.
	/// </summary>
	public bool moveable;

	public virtual void  Update (){

		// Drag phase: each active direction subtracts the matching normDelta component and then
		// clamps the position into that direction's one-step range.
		if (selected && inputMgrScr.inputDown){
			if (moveRight){
				var v3L = this.transform.position;
				v3L.x = transform.position.x - pMScr.normDelta.x;
				this.transform.position = v3L;

				var v3M = this.transform.position;
				v3M.x = Mathf.Clamp(transform.position.x, startPosition.x, startPosition.x+6.25f);
				this.transform.position = v3M;
			}

			if (moveLeft){
				var v3O = this.transform.position;
				v3O.x = transform.position.x - pMScr.normDelta.x;
				this.transform.position = v3O;

				var v3P = this.transform.position;
				v3P.x = Mathf.Clamp(transform.position.x, startPosition.x - 6.25f, startPosition.x);
				this.transform.position = v3P;
			}

			if (moveUp){
				var v3R = this.transform.position;
				v3R.y = transform.position.y - pMScr.normDelta.y;
				this.transform.position = v3R;

				var v3S = this.transform.position;
				v3S.y = Mathf.Clamp(transform.position.y, startPosition.y, startPosition.y+6.25f);
				this.transform.position = v3S;
			}
			if (moveDown){
				var v3U = this.transform.position;
				v3U.y = transform.position.y - pMScr.normDelta.y;
				this.transform.position = v3U;

				var v3V = this.transform.position;
				v3V.y = Mathf.Clamp(transform.position.y, startPosition.y - 6.25f, startPosition.y);
				this.transform.position = v3V;
			}
		}

		// Snap phase. For up with start.y 0: at y 3 the gap to 6.25 is 3.25, which is within
		// 4.125, so the piece slides up at 20 units per second. At y 1 the gap is 5.25, so it
		// slides back toward 0. The split point is 2.125 units from the start.
		if (clamp){

			if (moveUp){

				// A position 0.01 short of the target still counts as arrived, so a slide that
				// stops just under 6.25 still ends the move.
				if (transform.position.y >= startPosition.y+6.24f){
					var v3A = this.transform.position;
					v3A.y = startPosition.y + 6.25f;
					this.transform.position = v3A;

					var v3B = this.transform.position;
					v3B.y = Mathf.Clamp(transform.position.y, startPosition.y, startPosition.y+6.25f);
					this.transform.position = v3B;

					audio.Play();

					moveUp = false;
					Release ();
				}else 
				if (transform.position.y < startPosition.y+6.25f){
					// Clamping after each 20*deltaTime step keeps the slide from overshooting, and
					// the next frame's 6.24 test completes the move.
					if ((startPosition.y+6.25f-transform.position.y) <= 4.125f){

						var v3C = this.transform.position;
						v3C.y = transform.position.y + 20*Time.deltaTime;
						this.transform.position = v3C;

						var v3D = this.transform.position;
						v3D.y = Mathf.Clamp(transform.position.y, startPosition.y, startPosition.y+6.25f);
						this.transform.position = v3D;


					}else {

						var v3E = this.transform.position;
						v3E.y = transform.position.y - 20*Time.deltaTime;
						this.transform.position = v3E;

						var v3F = this.transform.position;
						v3F.y = Mathf.Clamp(transform.position.y, startPosition.y, startPosition.y+6.25f);
						this.transform.position = v3F;

						// Only the backward slide checks for reaching the start.
						if (transform.position.y <= startPosition.y){
							var v3G = this.transform.position;
							v3G.y = startPosition.y;
							this.transform.position = v3G;

							audio.Play();

							moveUp = false;
							Release ();
						}
					}
				}
			}

			if (moveDown){

				if (transform.position.y <= startPosition.y-6.24f){
					var v3A = this.transform.position;
					v3A.y = startPosition.y - 6.25f;
					this.transform.position = v3A;

					var v3B = this.transform.position;
					v3B.y = Mathf.Clamp(transform.position.y, startPosition.y - 6.25f, startPosition.y);
					this.transform.position = v3B;

					audio.Play();

					moveDown = false;
					Release ();
				}else 
				if (transform.position.y > startPosition.y-6.25f){
					// This means y minus (start.y − 6.25) is at most 4.125. For example, start.y 0
					// and y −4 gives −2.25 ≥ −4.125, so the piece keeps sliding down.
					if ((startPosition.y-6.25f-transform.position.y) >= -4.125f){

						var v3C = this.transform.position;
						v3C.y = transform.position.y - 20*Time.deltaTime;
						this.transform.position = v3C;

						var v3D = this.transform.position;
						v3D.y = Mathf.Clamp(transform.position.y, startPosition.y - 6.25f, startPosition.y);
						this.transform.position = v3D;


					}else {

						var v3E = this.transform.position;
						v3E.y = transform.position.y + 20*Time.deltaTime;
						this.transform.position = v3E;

						var v3F = this.transform.position;
						v3F.y = Mathf.Clamp(transform.position.y, startPosition.y - 6.25f, startPosition.y);
						this.transform.position = v3F;

						if (transform.position.y >= startPosition.y){
							var v3G = this.transform.position;
							v3G.y = startPosition.y;
							this.transform.position = v3G;

							audio.Play();

							moveDown = false;
							Release ();
						}
					}
				}
			}

			// The same rule applies on x toward start.x − 6.25, falling back to start.x.
			if (moveLeft){

				if (transform.position.x <= startPosition.x-6.24f){
					var v3A = this.transform.position;
					v3A.x = startPosition.x - 6.25f;
					this.transform.position = v3A;

					var v3B = this.transform.position;
					v3B.x = Mathf.Clamp(transform.position.x, startPosition.x - 6.25f, startPosition.x);
					this.transform.position = v3B;

					audio.Play();

					moveLeft = false;
					Release ();
				}else 
				if (transform.position.x > startPosition.x-6.25f){
					if ((startPosition.x-6.25f-transform.position.x) >= -4.125f){

						var v3C = this.transform.position;
						v3C.x = transform.position.x - 20*Time.deltaTime;
						this.transform.position = v3C;

						var v3D = this.transform.position;
						v3D.x = Mathf.Clamp(transform.position.x, startPosition.x - 6.25f, startPosition.x);
						this.transform.position = v3D;


					}else {

						var v3E = this.transform.position;
						v3E.x = transform.position.x + 20*Time.deltaTime;
						this.transform.position = v3E;

						var v3F = this.transform.position;
						v3F.x = Mathf.Clamp(transform.position.x, startPosition.x - 6.25f, startPosition.x);
						this.transform.position = v3F;

						if (transform.position.x >= startPosition.x){
							var v3G = this.transform.position;
							v3G.x = startPosition.x;
							this.transform.position = v3G;

							audio.Play();

							moveLeft = false;
							Release ();
						}
					}
				}
			}

			// The same rule applies on x toward start.x + 6.25. The arrival branch pins the piece
			// without the extra clamp the other directions use.
			if (moveRight){

				if (transform.position.x >= startPosition.x+6.24f){
					var v3A = this.transform.position;
					v3A.x = startPosition.x + 6.25f;
					this.transform.position = v3A;

					audio.Play();

					moveRight = false;
					Release ();
				}else 
				if (transform.position.x < startPosition.x+6.25f){
					if ((startPosition.x+6.25f-transform.position.x) <= 4.125f){

						var v3C = this.transform.position;
						v3C.x = transform.position.x + 20*Time.deltaTime;
						this.transform.position = v3C;

						var v3D = this.transform.position;
						v3D.x = Mathf.Clamp(transform.position.x, startPosition.x, startPosition.x + 6.25f);
						this.transform.position = v3D;


					}else {

						var v3E = this.transform.position;
						v3E.x = transform.position.x - 20*Time.deltaTime;
						this.transform.position = v3E;

						var v3F = this.transform.position;
						v3F.x = Mathf.Clamp(transform.position.x, startPosition.x, startPosition.x + 6.25f);
						this.transform.position = v3F;

						if (transform.position.x <= startPosition.x){
							var v3G = this.transform.position;
							v3G.x = startPosition.x;
							this.transform.position = v3G;

							audio.Play();

							moveRight = false;
							Release ();
						}
					}
				}
			}


		}

		// This runs every frame whatever the move state, so correct becomes true whenever the
		// piece is inside a 0.2-wide box around destination, even mid-drag.
		if (transform.position.x <= destination.x + .1f && transform.position.x >= destination.x - .1f  && transform.position.y <= destination.y + .1f && transform.position.y >= destination.y - .1f ){
			correct = true;
			
		}else{
			correct = false;
		}
		

		
	}
	
	public virtual void  Main (){}

}
