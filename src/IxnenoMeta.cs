public static class IxnenoMeta
{
	/// <summary>
	/// This build's number, compared with the build that the games API reports.
	/// </summary>
	public static int gameVersion = 1;
}
