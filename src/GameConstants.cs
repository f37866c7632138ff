using UnityEngine;

/// <summary>
/// Progress kept across missions: the daily mission's status and the won Support contracts.
/// </summary>
public static class GameConstants {
	public static void setDailyMission(string status)
	{
		PlayerPrefs.SetString("DailyMission", status);
	}
	public static void setGameContracts()
	{
		PlayerPrefs.SetInt("GameContracts", PlayerPrefs.GetInt("GameContracts") + 1);
	}
}
