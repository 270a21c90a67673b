using System.Globalization;
using UnityEngine;

public static class Utility
{
	/// <summary>
	/// Thousands separated by commas: 1234567 gives "1,234,567".
	/// </summary>
	public static string formatNumber(int number)
	{
		return number.ToString("N0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Seconds as minutes:seconds: 75.9 gives "1:15".
	/// </summary>
	public static string formatTime(float seconds)
	{
		int whole = Mathf.FloorToInt(seconds);
		return string.Format("{0}:{1:00}", whole / 60, whole % 60);
	}
}
