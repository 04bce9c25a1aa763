// Stand-in for Amazon GameCircle (AGSClient, AGSAchievementsClient): the service is never
// ready here, so nothing is reported.
public static class AGSClient
{
	public static bool IsServiceReady() => false;
}

public static class AGSAchievementsClient
{
	/// <summary>
	/// Does nothing here; GameCircle itself opens its achievements overlay.
	/// </summary>
	public static void ShowAchievementsOverlay() { }
	public static void UpdateAchievementProgress(string achievementId, float progress) { }
}
