using UnityEngine;

public class SetPause : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// While this object is active, pause is set every frame, so other code clearing it is
		// overridden next frame.
		AppInfo.Instance.Pause = true;
	}

	void OnDisable()
	{
		AppInfo.Instance.Pause = false;
	}

	void OnDestroy()
	{
		// Checks the instance first, since on teardown the AppInfo object may already be
		// destroyed.
		if(AppInfo.Instance)
			AppInfo.Instance.Pause = false;
	}

}
