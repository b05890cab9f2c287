/*
 * Hides the assigned magaz object when its button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseMagazeBtn : MonoBehaviour
{
	public Transform magaz;

	void Start () {
	
	}

	public void ClickBtn()
	{
		magaz.gameObject.SetActive(false);
	}
}
