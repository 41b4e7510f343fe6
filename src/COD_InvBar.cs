/// <summary>
/// Forwards presses and releases on the inventory bar to the manager's Down and Up, which drive
/// scrolling.
/// </summary>
[System.Serializable]
public class COD_InvBar : UnityEngine.MonoBehaviour
{
    public COD_InvManager manager;

    public COD_InvBar()
    {
    }

    public virtual void Actions()
    {
        manager.Down();
    }

    public virtual void Release()
    {
        manager.Up();
    }

    public virtual void Main()
    {
    }
}
