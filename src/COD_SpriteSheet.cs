/// <summary>
/// Selects one atlas cell by rescaling the mesh UVs; atlas sizes count cells, and rows count from
/// the top. With a 4x4 atlas, a 1x1 cell and SetTex(1, 0), u becomes u/4 + 0.25 and v becomes v/4 +
/// 0.75.
/// </summary>
[System.Serializable]
public class COD_SpriteSheet : UnityEngine.MonoBehaviour
{
    public bool preSet;
    public float xStart;
    public float yStart;
    public float length;
    public float height;
    public float atlasWidth;
    public float atlasHeight;

    public COD_SpriteSheet()
    {
    }

    public virtual void Start()
    {
        if (preSet)
            SetTex((int)xStart, (int)yStart);
    }

    /// <summary>
    /// Each call transforms the mesh's current UVs, not the UVs it started with.
    /// </summary>
    public virtual void SetTex(int x, int y)
    {
        UnityEngine.Mesh mesh = ((UnityEngine.MeshFilter)transform.GetComponent(typeof(UnityEngine.MeshFilter))).mesh;
        UnityEngine.Vector2[] uvs = mesh.uv;

        for (int i = 0; i < uvs.Length; i++)
            uvs[i] = new UnityEngine.Vector2(((uvs[i].x / atlasWidth) * length) + ((x * 1f) / atlasWidth),
                (uvs[i].y / atlasHeight) * height + ((1f - (height / atlasHeight)) - y * (1f / atlasHeight)));

        mesh.uv = uvs;
    }

    public virtual void Main()
    {
    }
}
