using UnityEngine;

/// <summary>
/// A ball on the board. Color is its colour number, which is also the sprite id that shows it.
/// </summary>
public class BaseBall : GameObj
{
	public int Color;

	public void setSprite(int id)
	{
		GetComponent<tk2dSprite>().spriteId = id;
	}

	/// <summary>
	/// Takes the ball off the board; it is gone at the end of the frame.
	/// </summary>
	public void doPop()
	{
		Destroy(gameObject);
	}
}
