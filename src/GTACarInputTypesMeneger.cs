/*
 * Shows one input panel at a time and steps to the next, wrapping, on each Fire3 press. Start
 * shows the first.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class GTACarInputTypesMeneger : MonoBehaviour
{
	[SerializeField] private Transform[] inputPaneles;
	private const string _fire3SwitchBtn = "Fire3";

	void Start ()
	{
		if(inputPaneles!=null)
		{
			foreach (var panel in inputPaneles)
			{
				panel.gameObject.SetActive(false);
			}

			if (inputPaneles.Length > 0)
			{
				inputPaneles[0].gameObject.SetActive(true);
			}
		}
	}

	private void Update()
	{
		if (CrossPlatformInputManager.GetButtonDown(_fire3SwitchBtn))
		{
			if(inputPaneles!=null)
			{
				int curID = 0, nextID = 0;
				foreach (var panel in inputPaneles)
				{
					// curID runs one ahead of the index, so nextID ends as the index after the
					// last active panel. With three panels and the third active it is 3, which
					// wraps to panel 0.
					curID++;
					if(panel.gameObject.activeSelf)
						nextID = curID;
					panel.gameObject.SetActive(false);
				}

				if(inputPaneles.Length>nextID)
				{
					inputPaneles[nextID].gameObject.SetActive(true);
				}else if (inputPaneles.Length > 0)
				{
					inputPaneles[0].gameObject.SetActive(true);
				}
			}
		}
	}

}
