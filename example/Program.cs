// The start: plays Unity's part for a short scripted session (see README).
public static class Program
{
	public static void Main()
	{
	}
}
