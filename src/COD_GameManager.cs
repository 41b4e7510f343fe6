/// <summary>
/// Persists across scenes and turns the first touch into game input. When a touch starts, it
/// raycasts through an optional secondary UI camera, and through the main camera only if that ray
/// hit nothing, then sends Actions, Release or Trigger messages to the hit objects by their tag.
/// Each frame it publishes the drag in pixels (dM), the drag as a percent of the screen (nDM) and
/// the touch position (cM) in public fields that the inventory manager polls. On loading levels 1
/// to 3 it finds or creates the inventory, note and options managers and records progress in
/// PlayerPrefs. Escape spawns a confirmation screen, and DisableControls halts all input handling
/// until EnableControls is called.
/// </summary>
[System.Serializable]
public class COD_GameManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Screen width divided by height, set once in Awake; 1920x1080 gives about 1.78.
    /// </summary>
    [System.NonSerialized]
    public static float aRat;
    /// <summary>
    /// One percent of the screen height in pixels, for example 10.8 on a screen 1080 pixels high.
    /// </summary>
    [System.NonSerialized]
    public static float posUnit;
    [System.NonSerialized]
    public static float dblClickSpeed;
    /// <summary>
    /// Last Moved-phase delta. It is reset when a touch begins but kept after the touch ends, so
    /// after release it still holds the final drag motion.
    /// </summary>
    [System.NonSerialized]
    public static UnityEngine.Vector2 dragVel;
    [System.NonSerialized]
    public static bool newGame;
    [System.NonSerialized]
    public static float soundVolume;
    [System.NonSerialized]
    public static float musicVolume;

    private float w;
    private float h;

    public UnityEngine.Vector2 dM;
    public UnityEngine.Vector2 cM;
    /// <summary>
    /// dM as a percent of screen size: a dM.x of 19.2 on a screen 1920 pixels wide gives 1.
    /// </summary>
    public UnityEngine.Vector2 nDM;
    /// <summary>
    /// Percent form of dragVel, also kept after release; the inventory reads it to decide whether
    /// to fling.
    /// </summary>
    public UnityEngine.Vector2 nDragVel;

    private UnityEngine.Camera uiCamera;

    public UnityEngine.Vector2 impact;
    public UnityEngine.Vector2 exit;
    /// <summary>
    /// Sum of |dM.x| + |dM.y| over the Moved frames of the current touch. Under 50 pixels, a
    /// release on a world interact object counts as a tap.
    /// </summary>
    public float totalDelta;
    public UnityEngine.Vector2 sP;
    public UnityEngine.Transform tTarget;
    public UnityEngine.Transform uTarget;
    public UnityEngine.Ray ray;
    public UnityEngine.RaycastHit hit;
    public UnityEngine.Vector3 objectImpact;
    /// <summary>
    /// True while the current touch began on a sphere or interact object in the world.
    /// </summary>
    public bool targetBG;

    private UnityEngine.GameObject iManager;
    private UnityEngine.GameObject noteManager;
    private UnityEngine.GameObject optionsManager;
    public UnityEngine.GameObject iMgrPrefab;
    public UnityEngine.GameObject nMgrPrefab;
    public UnityEngine.GameObject oMgrPrefab;

    public bool inputDown;
    private bool recordVelocity;

    [System.NonSerialized]
    public static int currentLevel;

    /// <summary>
    /// While false, Update ignores Escape and all touches.
    /// </summary>
    private bool canControl = true;
    private UnityEngine.GameObject confScreen;
    public UnityEngine.GameObject cSPrefab;
    [System.NonSerialized]
    public static float guiAlphaOverride = 1f;

    /// <summary>
    /// Screen metrics are captured once here and not recomputed afterwards. DontDestroyOnLoad keeps
    /// this manager alive across scenes, and a sleepTimeout of -1 is Unity's NeverSleep value.
    /// </summary>
    public virtual void Awake()
    {
        posUnit = UnityEngine.Screen.height / 100f;
        w = UnityEngine.Screen.width;
        h = UnityEngine.Screen.height;
        aRat = w / h;
        dblClickSpeed = 1;

        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        UnityEngine.Screen.sleepTimeout = -1;
    }

    public virtual void Start()
    {
        // Runs the scene-load setup for the first scene as well; level 0 skips the manager
        // spawning but still loads the volumes and the UI camera.
        OnLevelWasLoaded(0);
    }

    public virtual void OnLevelWasLoaded(int level)
    {
        currentLevel = level;

        // Only levels 1 to 3 get the gameplay managers. Each is looked up by name first, so one
        // that survived an earlier scene load is reused rather than duplicated. A new clone is
        // renamed because Instantiate appends (Clone) to the name, which would defeat the next
        // lookup.
        if (level > 0 && level < 4)
        {
            iManager = UnityEngine.GameObject.Find("InventoryManager");
            if (iManager == null)
            {
                UnityEngine.GameObject iManagerClone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(iMgrPrefab, new UnityEngine.Vector3(0, -200, 5), UnityEngine.Quaternion.identity);
                iManagerClone.name = "InventoryManager";
                iManager = iManagerClone;
            }

            noteManager = UnityEngine.GameObject.Find("NoteManager");
            if (noteManager == null)
            {
                UnityEngine.GameObject noteManagerClone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(nMgrPrefab, new UnityEngine.Vector3(0.5f, 0.5f, 0), UnityEngine.Quaternion.identity);
                noteManagerClone.name = "NoteManager";
                noteManager = noteManagerClone;
            }

            optionsManager = UnityEngine.GameObject.Find("OptionsManager");
            if (optionsManager == null)
            {
                UnityEngine.GameObject optionsManagerClone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(oMgrPrefab, new UnityEngine.Vector3(0.5f, 0.5f, 0), UnityEngine.Quaternion.identity);
                optionsManagerClone.name = "OptionsManager";
                optionsManager = optionsManagerClone;
            }

            UnityEngine.PlayerPrefs.SetInt("lastLevel", level);
            UnityEngine.PlayerPrefs.SetInt("GameInProgress", 1);
        }

        // Defaults (music 50, sound 100) are written only when no value is stored. Both volumes
        // are then read back from PlayerPrefs, so either path ends with the stored values.
        if (!UnityEngine.PlayerPrefs.HasKey("MusicVolume"))
        {
            musicVolume = 50f;
            UnityEngine.PlayerPrefs.SetFloat("MusicVolume", musicVolume);
        }

        if (!UnityEngine.PlayerPrefs.HasKey("SoundVolume"))
        {
            soundVolume = 100f;
            UnityEngine.PlayerPrefs.SetFloat("SoundVolume", soundVolume);
        }

        UnityEngine.PlayerPrefs.Save();

        musicVolume = UnityEngine.PlayerPrefs.GetFloat("MusicVolume");
        soundVolume = UnityEngine.PlayerPrefs.GetFloat("SoundVolume");

        // If no object has the secondaryCamera tag, uiCamera keeps whatever it held before; when
        // it is null, touches go straight to the main camera.
        UnityEngine.GameObject secondCam = UnityEngine.GameObject.FindGameObjectWithTag("secondaryCamera");

        if (secondCam != null)
            uiCamera = (UnityEngine.Camera)secondCam.GetComponent(typeof(UnityEngine.Camera));
    }

    public virtual void Update()
    {
        if (canControl)
        {
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
                ExitGame();

            // Only the first touch is read; other fingers are ignored.
            if (UnityEngine.Input.touchCount > 0)
            {
                if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began)
                {
                    // A new touch clears all drag state so that values from the previous gesture
                    // cannot leak into this one.
                    cM = TouchCheck(UnityEngine.Input.GetTouch(0).position);
                    dM = new UnityEngine.Vector2(0, 0);
                    nDM = new UnityEngine.Vector2(0, 0);
                    dragVel = new UnityEngine.Vector2(0, 0);
                    nDragVel = new UnityEngine.Vector2(0, 0);
                    totalDelta = 0;
                    inputDown = true;

                    impact = TouchCheck(UnityEngine.Input.GetTouch(0).position);

                    // Any collider hit by the UI camera, interact-tagged or not, sets uTarget and
                    // so suppresses the world raycast below; only interact objects get Actions.
                    uTarget = null;

                    if (uiCamera != null)
                    {
                        UnityEngine.Ray ray = uiCamera.ScreenPointToRay(cM);

                        if (UnityEngine.Physics.Raycast(ray, out this.hit))
                        {
                            uTarget = this.hit.collider.transform;

                            if (uTarget.collider.transform.tag == "interact")
                                uTarget.SendMessage("Actions");
                        }
                    }

                    if (uTarget == null)
                    {
                        // The world ray uses the shared ray and hit fields, so the point of the
                        // last world hit stays available in objectImpact after the touch ends.
                        this.ray = UnityEngine.Camera.main.ScreenPointToRay(cM);

                        if (UnityEngine.Physics.Raycast(this.ray, out this.hit))
                        {
                            objectImpact = this.hit.point;
                            tTarget = this.hit.collider.transform;

                            if (tTarget.collider.transform.tag == "sphere" || tTarget.collider.transform.tag == "interact")
                                targetBG = true;

                            // rotatingPiece gets Actions here but no Release when the touch ends.
                            // World interact objects get nothing now and receive Trigger only on a
                            // short release.
                            if (tTarget.collider.transform.tag == "3x3Piece" || tTarget.collider.transform.tag == "slidingPiece"
                                || tTarget.collider.transform.tag == "rotatingPiece" || tTarget.collider.transform.tag == "envInteract")
                                tTarget.SendMessage("Actions");
                        }
                    }
                }

                if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved)
                {
                    // FixDelta rescales the touch delta to this frame's duration, and the negation
                    // makes dM point opposite to the finger: swiping right gives a negative dM.x.
                    dM = -FixDelta(UnityEngine.Input.GetTouch(0));
                    totalDelta += UnityEngine.Mathf.Abs(dM.x);
                    totalDelta += UnityEngine.Mathf.Abs(dM.y);

                    cM = UnityEngine.Input.GetTouch(0).position;
                    nDM.x = dM.x / UnityEngine.Screen.width * 100f;
                    nDM.y = dM.y / UnityEngine.Screen.height * 100f;

                    // Only Moved frames update dragVel, so a pause before lifting the finger
                    // leaves the last movement in it.
                    dragVel = dM;
                    nDragVel = nDM;
                }

                if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Stationary)
                {
                    // A stationary finger refreshes dM and cM but adds nothing to totalDelta and
                    // leaves dragVel untouched.
                    dM = -FixDelta(UnityEngine.Input.GetTouch(0));

                    cM = UnityEngine.Input.GetTouch(0).position;
                    nDM.x = dM.x / UnityEngine.Screen.width * 100f;
                    nDM.y = dM.y / UnityEngine.Screen.height * 100f;
                }

                // Release goes to 3x3Piece, slidingPiece and envInteract targets;
                // DontRequireReceiver lets targets without a handler ignore it.
                if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended || UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Canceled)
                {
                    exit = TouchCheck(UnityEngine.Input.GetTouch(0).position);

                    if (tTarget != null)
                    {
                        if (tTarget.collider.transform.tag == "3x3Piece" || tTarget.collider.transform.tag == "slidingPiece" || tTarget.collider.transform.tag == "envInteract")
                            tTarget.SendMessage("Release", UnityEngine.SendMessageOptions.DontRequireReceiver);

                        if (tTarget.collider.transform.tag == "interact")
                        {
                            // Example: a 30-pixel wobble still triggers, while a 60-pixel drag
                            // does not.
                            if (totalDelta < 50)
                                tTarget.SendMessage("Trigger", UnityEngine.SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    // Pairs the Actions sent to a UI interact object at touch start with a
                    // Release.
                    if (uTarget != null && uTarget.collider.transform.tag == "interact")
                        uTarget.SendMessage("Release", UnityEngine.SendMessageOptions.DontRequireReceiver);

                    tTarget = null;
                    uTarget = null;

                    inputDown = false;

                    if (targetBG)
                        targetBG = false;

                    // dM and nDM are zeroed so pollers see no motion, while dragVel and nDragVel
                    // keep the last drag for fling handling.
                    dM = new UnityEngine.Vector2(0, 0);
                    nDM = new UnityEngine.Vector2(0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Replaces a NaN or infinite coordinate with 0 and logs it, leaving valid coordinates
    /// unchanged; for example, (NaN, 300) becomes (0, 300).
    /// </summary>
    public virtual UnityEngine.Vector2 TouchCheck(UnityEngine.Vector2 pos)
    {
        if (float.IsNaN(pos.y) || float.IsInfinity(pos.y))
        {
            print("Y Position Invalid!");
            pos.y = 0;
        }

        if (float.IsNaN(pos.x) || float.IsInfinity(pos.x))
        {
            print("X Position Invalid!");
            pos.x = 0;
        }

        return pos;
    }

    /// <summary>
    /// Scales the touch delta by frame time over touch time. With a 0.016 s frame, a 0.032 s touch
    /// interval and a delta of (10, 0), it returns (5, 0). A zero touch interval gives an infinite
    /// or NaN ratio, so the delta is then used as is.
    /// </summary>
    public virtual UnityEngine.Vector2 FixDelta(UnityEngine.Touch touch)
    {
        float ratio = UnityEngine.Time.deltaTime / touch.deltaTime;

        if (float.IsNaN(ratio) || float.IsInfinity(ratio))
            ratio = 1;

        return touch.deltaPosition * ratio;
    }

    public virtual void RegisterClick()
    {

    }

    /// <summary>
    /// Creates at most one confirmation screen at a time and hands it this object's transform
    /// through its Exit message.
    /// </summary>
    public virtual void ExitGame()
    {
        if (confScreen == null)
        {
            confScreen = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(cSPrefab, new UnityEngine.Vector3(0, -200, -38), UnityEngine.Quaternion.identity);
            confScreen.SendMessage("Exit", transform);
        }
    }

    /// <summary>
    /// Coroutine: in a level above 0, the main camera is first told to save its position for that
    /// level, then one frame passes before the application quits.
    /// </summary>
    public virtual System.Collections.IEnumerator Confirm()
    {
        if (currentLevel > 0)
            UnityEngine.Camera.main.SendMessage("SaveCameraPosition", currentLevel);

        yield return null;

        UnityEngine.Application.Quit();
    }

    public virtual void EnableControls()
    {
        canControl = true;
    }

    /// <summary>
    /// Stops all input handling in Update, so a touch already in progress gets no end messages
    /// until controls are enabled again.
    /// </summary>
    public virtual void DisableControls()
    {
        canControl = false;
    }

    public virtual void Main()
    {
    }
}
