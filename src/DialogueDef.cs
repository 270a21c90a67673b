/// <summary>
/// One chat line: the sender, its text and a float delay.
/// </summary>
public class DialogueDef
{
	public string from;
	public string message;
	public float delay;
}
