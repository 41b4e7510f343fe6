using UnityEngine;

[System.Serializable]
public class COD_Note : MonoBehaviour
{
	public TextMesh title;
	public TextMesh text;
	public Renderer image;
	private COD_NoteManager mgr;

	public virtual void SetTitle(string t)
	{
		title.text = t;
	}

	public virtual void SetText(string t)
	{
		text.text = t;
	}

	public virtual void SetImage(Texture2D tex)
	{
		image.material.mainTexture = tex;
	}

	public virtual void SetMgr(COD_NoteManager m)
	{
		mgr = m;
	}

	public virtual void Close()
	{
		mgr.Show();
		Destroy(gameObject);
	}
}
