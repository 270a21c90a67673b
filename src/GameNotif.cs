/*
 * Pairs a message string with a GameObject reference; it holds data only.
 */
using UnityEngine;

public class GameNotif
{
	public string message;
	public GameObject screenObj;
}
