using UnityEngine;

/// <summary>
/// Application state; Pause stops and resumes game time.
/// </summary>
public class AppInfo : MonoBehaviour
{
	private static AppInfo _instance;

	public static AppInfo Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<AppInfo>() ?? new GameObject("AppInfo").AddComponent<AppInfo>();
			return _instance;
		}
	}

	public bool Pause
	{
		get { return Time.timeScale == 0; }
		set { Time.timeScale = value ? 0 : 1; }
	}
}
