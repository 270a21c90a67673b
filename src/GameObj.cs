/// <summary>
/// Base of the objects on the game board.
/// </summary>
public class GameObj : WBaseObject
{
}
