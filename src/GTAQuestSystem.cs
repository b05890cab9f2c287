using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offers its quests one by one after waitTime, starts the offered quest on accept, counts its time
/// and enemies down, and on completion pays the gold and waits before the next offer. A quest won
/// leaves the offers; a failed or declined one comes round again.
/// </summary>
public class GTAQuestSystem : MonoBehaviour
{
	public static GTAQuestSystem inst;

	public static event Action OnQuestAvailable;
	public static event Action OnSubQuestAvailable;
	public static event Action OnSubQuestHide;
	public static event Action OnQuestStarted;
	public static event Action<bool> OnQuestCompleted;

	public static Sprite curQuestIcon;
	public static string curQuestName, curQuestDescr, curQuestBeginText, curQuestEndingText;
	public static int curGoldAd, curXPAd, curQuestEnemies;
	public static float curQuestTime;

	public List<BaseQuest> quests = new List<BaseQuest>();
	public float waitTime = 30f;

	private int _nextQuest;
	private float _timeOut;
	private bool _started;
	private BaseQuest _currentQuest;

	public BaseQuest CurrentQuest
	{
		get { return _currentQuest; }
	}

	void Awake()
	{
		inst = this;
		_timeOut = waitTime;
	}

	public double GetTimeOut()
	{
		return _timeOut;
	}

	void Update()
	{
		if (_currentQuest == null)
		{
			_timeOut -= Time.deltaTime;
			if (_timeOut <= 0 && quests.Count > 0)
			{
				_nextQuest %= quests.Count;
				Offer(quests[_nextQuest++]);
			}
			return;
		}
		if (!_started)
			return;
		if (_currentQuest.enemies.Count > 0)
		{
			curQuestEnemies = _currentQuest.enemies.FindAll(e => e != null && e.CurrentHealth > 0).Count;
			if (curQuestEnemies == 0)
				_currentQuest.Completed(true);
		}
		if (_currentQuest != null && _currentQuest.time > 0)
		{
			curQuestTime = Mathf.Max(0, curQuestTime - Time.deltaTime);
			if (curQuestTime <= 0)
				_currentQuest.Completed(false);
		}
	}

	void Offer(BaseQuest quest)
	{
		_currentQuest = quest;
		_started = false;
		curQuestIcon = quest.icon;
		curQuestName = quest.questName;
		curQuestDescr = quest.description;
		curQuestBeginText = quest.beginText;
		curQuestEndingText = quest.endingText;
		curGoldAd = quest.goldAward;
		curXPAd = quest.xpAward;
		curQuestTime = quest.time;
		curQuestEnemies = quest.enemies.Count;
		Action offered = quest.subQuest ? OnSubQuestAvailable : OnQuestAvailable;
		if (offered != null)
			offered();
	}

	public static void AcceptQuest()
	{
		if (inst._currentQuest == null || inst._started)
			return;
		inst._started = true;
		inst._currentQuest.gameObject.SetActive(true);
		if (OnQuestStarted != null)
			OnQuestStarted();
	}

	public static void DeclineQuest()
	{
		if (inst._currentQuest == null || inst._started)
			return;
		if (inst._currentQuest.subQuest && OnSubQuestHide != null)
			OnSubQuestHide();
		inst.WaitNext();
	}

	public void CompleteQuest(BaseQuest quest, bool success)
	{
		if (quest != _currentQuest || !_started)
			return;
		_started = false;
		if (OnQuestCompleted != null)
			OnQuestCompleted(success);
		if (success)
		{
			AchievementsManager.AddGold(quest.goldAward);
			quests.Remove(quest);
			_nextQuest--;
		}
		quest.gameObject.SetActive(false);
		WaitNext();
	}

	void WaitNext()
	{
		_currentQuest = null;
		_timeOut = waitTime;
	}
}
