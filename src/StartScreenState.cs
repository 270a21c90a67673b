/// <summary>
/// Five start-screen states: Main, plus the Puzzle, Arcade, Settings and About windows.
/// </summary>
public enum StartScreenState
{
	Main,
	Puzzle,
	Arcade,
	Settings,
	About
}
