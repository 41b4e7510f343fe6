/// <summary>
/// Makes sure a GameManager and an OptionsPane exist when its scene starts, creating each from its
/// prefab only if no object with that name is found.
/// </summary>
[System.Serializable]
public class COD_StartSystem : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject gMPrefab;
    private UnityEngine.GameObject gM;
    public UnityEngine.GameObject optionsPrefab;
    private UnityEngine.Transform title;
    private UnityEngine.Transform loadGame;
    private UnityEngine.Transform newGame;
    private UnityEngine.Transform options;
    private UnityEngine.Transform credits;
    private float buttonRatio;
    private float titleRatio;
    private float posUnit;
    private float alpha;
    public bool fading;
    private bool fadeOut;
    private bool fadeIn;

    public COD_StartSystem()
    {
    }

    /// <summary>
    /// Reruns the same setup whenever a level finishes loading.
    /// </summary>
    public virtual void OnLevelWasLoaded()
    {
        Start();
    }

    public virtual void Start()
    {
        // The GameManager keeps itself alive across scenes, so the lookup by name reuses it
        // instead of spawning a second one. A new clone is renamed so that other classes searching
        // for GameManager find it.
        gM = UnityEngine.GameObject.Find("GameManager");

        if (gM == null)
        {
            UnityEngine.GameObject gMClone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(gMPrefab, new UnityEngine.Vector3(0, 0, 0), UnityEngine.Quaternion.identity);
            gMClone.name = "GameManager";
            gM = gMClone;
        }

        UnityEngine.GameObject optionsPane = UnityEngine.GameObject.Find("OptionsPane");

        if (optionsPane == null)
        {
            UnityEngine.GameObject optionsClone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(optionsPrefab, new UnityEngine.Vector3(0, 0, 0), UnityEngine.Quaternion.identity);
            optionsClone.name = "OptionsPane";
        }
    }

    public virtual void Main()
    {
    }
}
