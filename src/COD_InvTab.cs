/// <summary>
/// Forwards presses and releases on the drawer tab to TabDown and TabUp, which slide the panel.
/// </summary>
[System.Serializable]
public class COD_InvTab : UnityEngine.MonoBehaviour
{
    public COD_InvManager mgr;

    public COD_InvTab()
    {
    }

    public virtual void Actions()
    {
        mgr.TabDown();
    }

    public virtual void Release()
    {
        mgr.TabUp();
    }

    public virtual void Main()
    {
    }
}
