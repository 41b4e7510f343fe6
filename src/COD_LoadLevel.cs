/*
 * Continue button for the menu. Setup finds the menu manager three parents up and reads the saved
 * lastLevel, defaulting to 1. Actions, unless the menu is fading, clears the new-game flag and
 * spawns a loading screen that loads that level.
 */
using System;
using UnityEngine;

[Serializable]
public class COD_LoadLevel : MonoBehaviour
{
    private int level;
    public GameObject loadingScreen;
    
    private COD_OptionsManager_Menu menuSys;
    
    public void Setup()
    {
        menuSys = (COD_OptionsManager_Menu)transform.parent.parent.parent.GetComponent(typeof(COD_OptionsManager_Menu));
        
        if( PlayerPrefs.HasKey("lastLevel") )
            level = PlayerPrefs.GetInt("lastLevel");
        else
            level = 1;
    }
    
    public void Actions()
    {
        if( !menuSys.fading )
        {
            COD_GameManager.newGame = false;
            // The loading screen is placed at y -200, z -39. The 1.2 is the minimum time in
            // seconds it runs before loading.
            GameObject tempLoadScreen = (GameObject)Instantiate(loadingScreen, new Vector3(0,-200,-39), Quaternion.identity);
            COD_LoadScreen loadScreen = (COD_LoadScreen)tempLoadScreen.GetComponent(typeof(COD_LoadScreen));
            StartCoroutine(loadScreen.Load( level, 1.2f ));
        }
    }
}
