/// <summary>
/// The player's level and gold.
/// </summary>
public static class AchievementsManager
{
	public static int CurrentLvl = 1;
	public static int CurrentGold;

	public static void AddGold(int gold)
	{
		CurrentGold += gold;
	}
}
