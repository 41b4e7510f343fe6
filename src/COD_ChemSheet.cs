/*
 * Three-field numeric answer sheet. Start moves the main camera onto the sheet in orthographic
 * view, loads the saved answers from PlayerPrefs and fades in. Child buttons call EditA1-3,
 * AddNumber, Enter and Cancel. Digits collect in tempAnswer, and Enter copies them into the field
 * being edited. CheckAnswers then saves all three fields and shows a correct or incorrect
 * subtitle. Close fades out, restores the camera, shows the note manager and destroys the sheet,
 * so SetMgr must be called first.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_ChemSheet : MonoBehaviour {
	
	public Transform fader;
	/// <summary>
	/// Starts true so that Close does nothing until the fade-in has finished; Close sets it again
	/// to block a second run.
	/// </summary>
	private bool fading = true;
	public Transform bb;
	private GameObject mainCam;
	private Transform oldParent;
	private float oldOrthSize;
	private Vector3 oldPosition;
	private Vector3 oldRotation;
	private bool wasOrtho;
	private Transform backButton;
	
	private string a1;
	private string a2;
	private string a3;
	
	private TextMesh a1t;
	private TextMesh a2t;
	private TextMesh a3t;
	
	private bool editingA1;
	private bool editingA2;
	private bool editingA3;
	
	/// <summary>
	/// Digits typed for the field being edited; Enter and Cancel reset it to empty.
	/// </summary>
	public string tempAnswer;
	
	public string msg;
	public string correct;
	public string incorrect;
	
	private COD_TextManager textMgr;
	private COD_NoteManager noteMgr;
	
	private Transform keyboard;
	private bool openingKeyboard;
	
	public IEnumerator Start () {
		
		textMgr = GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager)) as COD_TextManager;
		
		keyboard = transform.FindChild("Keyboard");
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		backButton = mainCam.transform.FindChild("BackButton");
		fader = transform.FindChild("Fader");
		a1t = (transform.FindChild("N1").GetComponent(typeof(TextMesh)) as TextMesh);
		a2t = (transform.FindChild("N2").GetComponent(typeof(TextMesh)) as TextMesh);
		a3t = (transform.FindChild("N3").GetComponent(typeof(TextMesh)) as TextMesh);
		
		a1t.renderer.material.color = Color.white;
		a2t.renderer.material.color = Color.white;
		a3t.renderer.material.color = Color.white;
		
		// "???" marks an unanswered field, both here and in CheckAnswers.
		if (PlayerPrefs.HasKey("MM1")) a1 = PlayerPrefs.GetString("MM1");
		else a1 = "???";
		if (PlayerPrefs.HasKey("MM2")) a2 = PlayerPrefs.GetString("MM2");
		else a2 = "???";
		if (PlayerPrefs.HasKey("MM3")) a3 = PlayerPrefs.GetString("MM3");
		else a3 = "???";
		
		a1t.text = a1;
		a2t.text = a2;
		a3t.text = a3;
		
		if (backButton != null) {
			backButton.renderer.enabled = false;
			backButton.collider.enabled = false;
		}
		
		// The camera's state is saved before it is reparented so that Close can restore it.
		oldPosition = mainCam.transform.localPosition;
		oldParent = mainCam.transform.parent;
		oldRotation = mainCam.transform.localEulerAngles;
		
		// A perspective camera has its rotation disabled here, and Close re-enables it.
		if (mainCam.camera.isOrthoGraphic == true) {
			wasOrtho = true;
			oldOrthSize = mainCam.camera.orthographicSize;
		}
		else {
			wasOrtho = false;
			mainCam.SendMessage("DisableRotation");
		}
		
		// With orthographic size 2.56, the view is 5.12 units tall.
		mainCam.transform.parent = transform;
		mainCam.transform.localPosition = new Vector3(0, 0, -20);
		mainCam.transform.localEulerAngles = new Vector3(0, 0, 0);
		mainCam.camera.isOrthoGraphic = true;
		mainCam.camera.orthographicSize = 2.56f;
		
		mainCam.camera.cullingMask = 1544;
		
		// Example: at 1920x1080 the aspect ratio is 1.778, so the width is 9.10 and bb sits at x =
		// 4.551 - 0.1024 = 4.449, just inside the right edge.
		float w = Screen.width;
		float h = Screen.height;
		float arat = w / h;
		float width = arat * 5.12f;
		
		Vector3 bbPos = bb.transform.localPosition;
		bbPos.x = width / 2 - 0.1024f;
		bb.transform.localPosition = bbPos;
		
		Vector3 keyPos = keyboard.transform.localPosition;
		// Starts at the closed position that both keyboard coroutines clamp to.
		keyPos.y = -5.5f;
		keyboard.transform.localPosition = keyPos;
		
		// fade
		
		while (fader.renderer.material.color.a > 0) {
			Color c = fader.renderer.material.color;
			c.a -= 2 * Time.deltaTime;
			fader.renderer.material.color = c;
			c = fader.renderer.material.color;
			c.a = Mathf.Clamp(c.a, 0, 1);
			fader.renderer.material.color = c;
			yield return null;
		}
		
		fading = false;
	}
	
	public void SetMgr (COD_NoteManager mgr) {
		noteMgr = mgr;
	}
	
	/// <summary>
	/// Enter first commits any field already being edited and runs CheckAnswers; only then is this
	/// field cleared for new input.
	/// </summary>
	public void EditA1 () {
		Enter();
		a1t.text = string.Empty;
		editingA1 = true;
		editingA2 = false;
		editingA3 = false;
		StartCoroutine(OpenKeyboard());
	}
	
	public void EditA2 () {
		Enter();
		a2t.text = string.Empty;
		editingA1 = false;
		editingA2 = true;
		editingA3 = false;
		StartCoroutine(OpenKeyboard());
	}
	
	public void EditA3 () {
		Enter();
		a3t.text = string.Empty;
		editingA1 = false;
		editingA2 = false;
		editingA3 = true;
		StartCoroutine(OpenKeyboard());
	}
	
	/// <summary>
	/// Slides up at 12 units/s from -5.5 to -2.95, about 0.21 s; the flag stops two open slides
	/// from running at once.
	/// </summary>
	public IEnumerator OpenKeyboard () {
		
		if (!openingKeyboard) {
			openingKeyboard = true;
			while (keyboard.transform.localPosition.y < -2.95f) {
				Vector3 p = keyboard.transform.localPosition;
				p.y += 12 * Time.deltaTime;
				keyboard.transform.localPosition = p;
				p = keyboard.transform.localPosition;
				p.y = Mathf.Clamp(p.y, -5.5f, -2.95f);
				keyboard.transform.localPosition = p;
				yield return null;
			}
			
			openingKeyboard = false;
		}
		
	}
	
	public IEnumerator CloseKeyboard () {
		
		// If an open slide is still running, the close is skipped entirely.
		if (!openingKeyboard) {
			while (keyboard.transform.localPosition.y > -5.5f) {
				Vector3 p = keyboard.transform.localPosition;
				p.y -= 12 * Time.deltaTime;
				keyboard.transform.localPosition = p;
				p = keyboard.transform.localPosition;
				p.y = Mathf.Clamp(p.y, -5.5f, -2.95f);
				keyboard.transform.localPosition = p;
				yield return null;
			}
		}
		
	}
	
	public void AddNumber (int digit) {
		
		// At most three characters: keys 7, 5, 0 give "750", and a fourth key is ignored.
		if (tempAnswer.Length < 3) {
			tempAnswer += digit;
			if (editingA1) a1t.text = tempAnswer;
			else if (editingA2) a2t.text = tempAnswer;
			else if (editingA3) a3t.text = tempAnswer;
		}
		
	}
	
	/// <summary>
	/// An empty tempAnswer keeps the field's previous value. With no field being edited, Enter only
	/// clears tempAnswer and runs the check.
	/// </summary>
	public void Enter () {
		if (editingA1) {
			if (tempAnswer != string.Empty) a1 = tempAnswer;
			if (a1 == string.Empty) {
				a1 = "???";
				a1t.text = "???";
			}
			else a1t.text = a1;
			editingA1 = false;
		}
		else if (editingA2) {
			if (tempAnswer != string.Empty) a2 = tempAnswer;
			if (a2 == string.Empty) {
				a2 = "???";
				a2t.text = "???";
			}
			else a2t.text = a2;
			editingA2 = false;
		}
		else if (editingA3) {
			if (tempAnswer != string.Empty) a3 = tempAnswer;
			if (a3 == string.Empty) {
				a3 = "???";
				a3t.text = "???";
			}
			else a3t.text = a3;
			editingA3 = false;
		}
		
		tempAnswer = string.Empty;
		
		StartCoroutine(CheckAnswers());
	}
	
	/// <summary>
	/// Saves the completion flag and all three answers on every call. After 0.25 s it shows a
	/// subtitle, but only once no field is "???".
	/// </summary>
	public IEnumerator CheckAnswers () {
		
		if (a1 == "25" && a2 == "30" && a3 == "750") PlayerPrefs.SetInt("CMMComp", 1);
		else PlayerPrefs.SetInt("CMMComp", 0);
		
		PlayerPrefs.SetString("MM1", a1);
		PlayerPrefs.SetString("MM2", a2);
		PlayerPrefs.SetString("MM3", a3);
		
		PlayerPrefs.Save();
		
		yield return new WaitForSeconds(0.25f);
		
		if (a1 != "???" && a2 != "???" && a3 != "???") {
			if (a1 == "25" && a2 == "30" && a3 == "750") textMgr.ChangeText(correct, 3);
			else textMgr.ChangeText(incorrect, 3);
		}
		
	}
	
	/// <summary>
	/// The editing flag stays set, so further digits still go to the same field; the stored answer
	/// is unchanged until Enter.
	/// </summary>
	public void Cancel () {
		tempAnswer = string.Empty;
		
		if (editingA1) a1t.text = string.Empty;
		else if (editingA2) a2t.text = string.Empty;
		else if (editingA3) a3t.text = string.Empty;
	}
	
	public IEnumerator Close () {
		
		if (!fading) {
			fading = true;
			
			// fade
			
			while (fader.renderer.material.color.a < 1) {
				Color c = fader.renderer.material.color;
				c.a += 2 * Time.deltaTime;
				fader.renderer.material.color = c;
				c = fader.renderer.material.color;
				c.a = Mathf.Clamp(c.a, 0, 1);
				fader.renderer.material.color = c;
				yield return null;
			}
			
			if (backButton != null) {
				backButton.renderer.enabled = true;
				backButton.collider.enabled = true;
			}
			// The camera must be reparented away before Destroy, or it would be destroyed along
			// with the sheet.
			mainCam.transform.parent = oldParent;
			mainCam.transform.localPosition = oldPosition;
			if (wasOrtho == true) {
				mainCam.transform.localEulerAngles = oldRotation;
				mainCam.camera.orthographicSize = oldOrthSize;
			}
			else {
				// In the perspective case the saved rotation is not reapplied; rotation control is
				// handed back instead.
				mainCam.camera.isOrthoGraphic = false;
				mainCam.SendMessage("EnableRotation");
			}
			
			// ~0 sets every bit, so the camera renders all layers again.
			mainCam.camera.cullingMask = ~0;
			
			noteMgr.Show();
			
			Destroy(gameObject);
		}
	}
}
