using UnityEngine;

/// <summary>
/// The in-game menu; Instance is the last one to wake.
/// </summary>
public class GameMenu : MonoBehaviour
{
	public static GameMenu Instance;

	void Awake()
	{
		Instance = this;
	}
}
