/*
 * Wraps a string at spaces into lines of at most lineLength characters. For example, "a bb ccc"
 * with 6 gives "a bb\nccc". A single word longer than the limit stays whole on its own line.
 */
using UnityEngine;

[System.Serializable]
public class COD_TextSize : MonoBehaviour
{
	public int lineLength;

	public virtual string Wrap(string text)
	{
		string[] words = text.Split(' ');
		string result = string.Empty;
		int count = 0;

		for (int i = 0; i < words.Length; i++)
		{
			if (count > 0 && count + 1 + words[i].Length > lineLength)
			{
				result += "\n";
				count = 0;
			}
			else if (count > 0)
			{
				result += " ";
				count++;
			}

			result += words[i];
			count += words[i].Length;
		}

		return result;
	}
}
