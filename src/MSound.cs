/// <summary>
/// The game's sound volume setting.
/// </summary>
public static class MSound
{
	public static float volume = 1f;
}
