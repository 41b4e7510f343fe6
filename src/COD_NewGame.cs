/*
 * New-game button. If no game is recorded as in progress, it starts one right away. Otherwise it
 * spawns a confirmation window with itself as the target, and that window's Confirm message calls
 * back into Confirm. Starting wipes every saved preference except the two volumes, marks a game in
 * progress, flags a new game and loads level through a loading screen. Setup must run before
 * Actions so the menu manager is known.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_NewGame : MonoBehaviour
{
    public int level;
    public GameObject loadingScreen;
    public GameObject confWindow;
    private COD_OptionsManager_Menu menuSys;
    
    public void Setup()
    {
        menuSys = (COD_OptionsManager_Menu)transform.parent.parent.parent.GetComponent(typeof(COD_OptionsManager_Menu));
    }
    
    public void Actions()
    {
        if( !menuSys.fading )
        {
            // GetInt returns 0 when the key is missing, so a player with no saved progress goes
            // straight to NewGame.
            if( PlayerPrefs.GetInt("GameInProgress") == 0 )
                NewGame();
            else
            {
                // z -38 puts the window one unit away from the loading screen's -39.
                GameObject confWin = (GameObject)Instantiate(confWindow, new Vector3(0,-200,-38), Quaternion.identity);
                confWin.SendMessage("NewGame", transform );
            }
        }
    }
    
    public void NewGame()
    { 
        // Save Options and Init Game      
        GameObject gMGO = GameObject.Find("GameManager");
        COD_GameManager gM = (COD_GameManager)gMGO.GetComponent(typeof(COD_GameManager));
            
        // Save options
        float sound = COD_GameManager.soundVolume;
        float music = COD_GameManager.musicVolume;
        
        // The volumes are read before this wipe so they can be written back. The wipe also erases
        // lastLevel, so the continue button falls back to level 1.
        PlayerPrefs.DeleteAll();
        
        PlayerPrefs.SetFloat("SoundVolume",sound);
        PlayerPrefs.SetFloat("MusicVolume",music);
        
        PlayerPrefs.SetInt("GameInProgress",1);
        PlayerPrefs.Save();
        
        // Set only after the preferences are saved, just before the load starts.
        COD_GameManager.newGame = true;
            
        GameObject tempLoadScreen = (GameObject)Instantiate(loadingScreen, new Vector3(0,-200,-39), Quaternion.identity);
        COD_LoadScreen loadScreen = (COD_LoadScreen)tempLoadScreen.GetComponent(typeof(COD_LoadScreen));
        StartCoroutine(loadScreen.Load( level, 1.2f ));
    }
    
    public void Confirm()
    {
        NewGame();
    }
}
