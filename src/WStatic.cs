/*
 * Keeps parameter strings in a first-in, first-out queue shared across the game; getNextParams
 * returns an empty string when the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public static class WStatic 
{
	//"current:level:game"
	static List<string> nxtParamsList = new List<string>();
	
	public static void setNextParams(string nxtParams)
	{
		nxtParamsList.Add(nxtParams);
	}
	
	public static string getNextParams()
	{
		if(nxtParamsList.Count == 0)
			return string.Empty;
		
		string p = nxtParamsList[0];
		nxtParamsList.RemoveAt(0);
		return p;
	}
	
}
