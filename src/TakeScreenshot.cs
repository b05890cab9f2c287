using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the backslash key and the context menu capture screenshots without
/// entering play mode.
/// </summary>
[ExecuteInEditMode]
public class TakeScreenshot : MonoBehaviour {
	private int screenshotIndex = 0;
	public int supersize = 4;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Backslash))
			Take ();
	}

	 [ContextMenu ("Take screenshot")]
	public void Take ()
	{
		// The index is post-incremented, so the log below prints the next index, not the saved
		// file's.
		Application.CaptureScreenshot ("Screenshot_" + screenshotIndex++ + ".png", supersize);
		Debug.Log ("Screenshot saved: Screenshot_" + screenshotIndex);
	}
}
