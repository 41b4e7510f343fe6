/*
 * Collects keypad digits into number and, when its length matches a configured code, starts a
 * coroutine that plays audio and subtitles and then clears number. The dialling flag locks input
 * until the sequence that set it ends. A correct code shows intro and riddle text, and only while
 * the PRSolved preference is 0 also the ending text and a note. Child objects supply the audio
 * clips.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_PhoneMgr : MonoBehaviour {

    //Variables
    public bool dialling;

    //Variables
    public string correct;
    public string intro;
    public string riddle;
    public string ending;
    public string error;

    public GameObject prefab;

    public string ee1;
    public string ee2;
    public string ee3;
    public string ee4;

    private Transform ee1O;
    private Transform ee2O;
    private Transform ee3O;
    private Transform ee4O;
    private Transform correctSound;
    private Transform errorSound;

    public string number;

    private GameObject mM;
    private GameObject gM;
    private COD_TextManager textM;

    private GameObject noteMgr;

    public void Start(){

        dialling = false;

        correctSound = transform.FindChild("CorrectSound");
        errorSound = transform.FindChild("ErrorSound");

        ee1O = transform.FindChild("EE1");
        ee2O = transform.FindChild("EE2");
        ee3O = transform.FindChild("EE3");
        ee4O = transform.FindChild("EE4");

        noteMgr = GameObject.Find("NoteManager");

        gM = GameObject.Find("GameManager");
        mM = GameObject.Find("MusicMgr");
        noteMgr = GameObject.Find("NoteManager");
        textM = (COD_TextManager) GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager));

    }

    /// <summary>
    /// The correct length is tested first, so a number of that length becomes EE4 if it matches ee4
    /// and Incorrect otherwise; ee1 and ee3 lengths are checked only after that, and a mismatch
    /// there lets digits keep coming.
    /// </summary>
    public void AddNumber(string num){

        if (!dialling){
            number += num;

            textM.ChangeText(number, 3);

            if(number.Length == correct.Length){
                if(number == correct){
                    StartCoroutine(Correct());
                    dialling = true;
                }
                else if(number == ee4){
                	StartCoroutine(EE4());
                	dialling = true;
                }
                else{
                    StartCoroutine(Incorrect());
                    dialling = true;
                }
            }
            else if(number.Length == ee1.Length){
            	StartCoroutine(EE1());
            }

            else if(number.Length == ee3.Length){
            	if(number == ee3){
            		StartCoroutine(EE3());
            	}
            }
        }

    }

    /// <summary>
    /// Waits are tied to the clip: a 20-second clip gives the riddle 13 and shows the ending 14.5
    /// seconds after the 4-second intro.
    /// </summary>
    public IEnumerator Correct(){

        yield return new WaitForSeconds(0.5f);

        correctSound.audio.volume = 0.01F * COD_GameManager.soundVolume;
        correctSound.audio.Play();

        if(mM != null){
        	mM.SendMessage("ChangeModifier", 0.0025f);
        }

        textM.ChangeText(intro, 4);
        yield return new WaitForSeconds(4);
        textM.ChangeText(riddle, correctSound.audio.clip.length - 7);

        // Once PRSolved is saved as 1, later correct dials skip the ending and note and go
        // straight to reset.
        if(PlayerPrefs.GetInt("PRSolved") == 0){
            yield return new WaitForSeconds(correctSound.audio.clip.length - 5.5f);
            textM.ChangeText(ending, 3);
            noteMgr.SendMessage("AddNote", prefab);
            PlayerPrefs.SetInt("PRSolved", 1);
            PlayerPrefs.Save();
        }

        dialling = false;
        number = string.Empty;

        if(mM != null){
        	mM.SendMessage("ChangeModifier", 0.01f);
        }

    }

    /// <summary>
    /// Shows the error text, plays the error sound for three seconds, then reopens input.
    /// </summary>
    public IEnumerator Incorrect(){
        yield return new WaitForSeconds(1);
        textM.ChangeText(error, 3);
        errorSound.audio.volume = 0.01F * COD_GameManager.soundVolume;
        errorSound.audio.Play();
        yield return new WaitForSeconds(3);
        errorSound.audio.Stop();
        number = string.Empty;
        dialling = false;
    }

    /// <summary>
    /// Runs at ee1's length and compares against both ee1 and ee2; with no match it leaves dialling
    /// unchanged.
    /// </summary>
    public IEnumerator EE1(){
    	if(number == ee1){
    		dialling = true;
    		ee1O.audio.Play();
    		yield return new WaitForSeconds(ee1O.audio.clip.length);
    		number = string.Empty;
            dialling = false;
    	}

    	if(number == ee2){
    		dialling = true;
    		ee2O.audio.Play();
    		yield return new WaitForSeconds(ee2O.audio.clip.length);
    		number = string.Empty;
            dialling = false;
    	}
    }

    public IEnumerator EE3(){
    	dialling = true;
    	ee3O.audio.Play();
    	yield return new WaitForSeconds(ee3O.audio.clip.length);
    	number = string.Empty;
        dialling = false;
    }

    public IEnumerator EE4(){
    	dialling = true;
    	ee4O.audio.Play();
    	yield return new WaitForSeconds(ee4O.audio.clip.length);
    	number = string.Empty;
        dialling = false;
    }

    /// <summary>
    /// Clears the digits without touching dialling.
    /// </summary>
    public void Cancel(){
        number = string.Empty;
        textM.ChangeText("Number Cleared.", 3);
    }

}
