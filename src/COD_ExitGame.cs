/// <summary>
/// Quits the application when it receives the Actions message sent on a touch.
/// </summary>
[System.Serializable]
public class COD_ExitGame : UnityEngine.MonoBehaviour
{
    public COD_ExitGame()
    {
    }

    public virtual void Actions()
    {
        UnityEngine.Application.Quit();
    }

    public virtual void Main()
    {
    }
}
