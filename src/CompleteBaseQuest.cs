/*
 * Passes the success flag to the first BaseQuest found, if one exists.
 */
using UnityEngine;

public class CompleteBaseQuest : MonoBehaviour {

	public void Complete(bool _success)
	{
		BaseQuest baseQuest = FindObjectOfType<BaseQuest>();
		if(baseQuest != null)
		{
			baseQuest.Completed(_success);
		}
	}
}
