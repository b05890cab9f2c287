using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A quest's data shown by GTAQuestSystem. Its object stays inactive until the quest is accepted;
/// Completed reports the result once.
/// </summary>
public class BaseQuest : MonoBehaviour
{
	public enum QuestType
	{
		simple,
		goto_eatery,
		goto_cinema
	}

	public QuestType questType;
	public bool subQuest;
	public Sprite icon;
	public string questName;
	public string description;
	public string beginText;
	public string endingText;
	public int goldAward;
	public int xpAward;
	public float time;
	public List<CharLife> enemies = new List<CharLife>();

	public void Completed(bool success)
	{
		if (GTAQuestSystem.inst != null)
			GTAQuestSystem.inst.CompleteQuest(this, success);
	}
}
