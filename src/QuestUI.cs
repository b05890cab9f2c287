/*
 * Drives the quest HUD from GTAQuestSystem's static events and fields. Availability events show
 * the main or sub-quest button. The quest button opens a GTADialogWindow whose accept and decline
 * handlers call back into GTAQuestSystem, and the start event swaps in the matching info button
 * plus the time and enemy counters. Update redraws those counters and the wait timer only when
 * their shown values change, and runs the timer that hides the begin or done message. Completion
 * shows a notification, hides the quest HUD and may show an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestUI : MonoBehaviour {

	public Button questButton;
    [SerializeField]
    private Button _subQuestButton;

	public Button infoButton;
    [SerializeField]
    private Button _subInfoButton;

    public Button waitButton;
    public Text waitTimerText;

    public Text enemyText;
    public Text timeText;
	public Text doneText;

    /// <summary>
    /// These start as keys for XLocalization; LocalizeStrings overwrites each field with its
    /// translated text, which the HUD then uses.
    /// </summary>
    string completeMsg = "Quest completed";
    string failedMsg = "Quest failed";
    string enemiesLeft = "Enemies left";
    string timeLeft = "Time left";

	/// <summary>
	/// Set by whichever availability event came last; OnQuestStarted reads it to choose between the
	/// main and the sub info button.
	/// </summary>
	private bool _subQuestMode = false;

    private void LocalizeStrings()
    {
        completeMsg = XLocalization.Get(completeMsg);
        failedMsg = XLocalization.Get(failedMsg);
        enemiesLeft = XLocalization.Get(enemiesLeft);
        timeLeft = XLocalization.Get(timeLeft);
    }

    void Start () {
        LocalizeStrings();

        // The events are static, so the same handlers are removed in OnDestroy; otherwise they
        // would stay attached after this component is destroyed.
        GTAQuestSystem.OnQuestAvailable += OnQuestAvailable;
        GTAQuestSystem.OnSubQuestAvailable += OnSubQuestAvailable;
        GTAQuestSystem.OnSubQuestHide += OnSubQuestHide;
        GTAQuestSystem.OnQuestStarted += OnQuestStarted;
		GTAQuestSystem.OnQuestCompleted += OnQuestCompleted;

        // Every quest HUD piece starts hidden until an event from GTAQuestSystem shows it.
        questButton.gameObject.SetActive(false);
        infoButton.gameObject.SetActive(false);

        _subQuestButton.gameObject.SetActive(false);
        _subInfoButton.gameObject.SetActive(false);

        enemyText.gameObject.SetActive(false);
        timeText.gameObject.SetActive(false);

        doneText.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        GTAQuestSystem.OnQuestAvailable -= OnQuestAvailable;
        GTAQuestSystem.OnSubQuestAvailable -= OnSubQuestAvailable;
        GTAQuestSystem.OnSubQuestHide -= OnSubQuestHide;
        GTAQuestSystem.OnQuestStarted -= OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted -= OnQuestCompleted;
    }

    void OnQuestAvailable()
    {
		_subQuestMode = false;

        questButton.gameObject.SetActive(true);
		if(GTAQuestSystem.curQuestIcon != null)
			questButton.GetComponent<Image>().sprite = GTAQuestSystem.curQuestIcon;
        timeText.gameObject.SetActive(false);
        enemyText.gameObject.SetActive(false);
    }

    void OnSubQuestAvailable()
    {
		_subQuestMode = true;

        _subQuestButton.gameObject.SetActive(true);
		if(GTAQuestSystem.curQuestIcon != null)
			_subQuestButton.GetComponent<Image>().sprite = GTAQuestSystem.curQuestIcon;
		timeText.gameObject.SetActive(false);
		enemyText.gameObject.SetActive(false);
    }

    void OnSubQuestHide()
    {
		_subQuestMode = false;
        _subQuestButton.gameObject.SetActive(false);
        _subInfoButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Example with 125 seconds: sTamplate2 gives "Time left : 02 : 05", each number padded to two
    /// digits by "00".
    /// </summary>
    const string sTamplate1 = "{0} : {1}";
    const string sTamplate2 = "{0} : {1} : {2}";
    const string sTamplate3 = "00";

    /// <summary>
    /// Caches of the last shown values; a text is rebuilt only when they differ, so no new string
    /// is built every frame. The pair ending in 2 serves the wait timer.
    /// </summary>
    int _lastCurrentEnemes;

    int _lastMinuts;
    int _lastSeconds;

    int _lastMinuts2;
    int _lastSeconds2;
    
    void Update()
    {
		CheckHidingDone();

        // Updated only while visible and only when the enemy count has changed since it was last
        // shown.
        if (enemyText.gameObject.activeSelf && _lastCurrentEnemes != GTAQuestSystem.curQuestEnemies)
        {
            _lastCurrentEnemes = GTAQuestSystem.curQuestEnemies;
            enemyText.text = string.Format(sTamplate1, enemiesLeft, GTAQuestSystem.curQuestEnemies.ToString());
        }

        if (timeText.gameObject.activeSelf)
        {
            // Only the Minutes and Seconds parts of the TimeSpan are shown, so hours drop out:
            // 3725 seconds shows as 02 : 05.
            System.TimeSpan m_Time = System.TimeSpan.FromSeconds(GTAQuestSystem.curQuestTime);

            bool isChanged = false;
            // Seconds are compared only when the minute is unchanged; a change of minute alone
            // triggers a redraw.
            if (_lastMinuts != m_Time.Minutes)
            {
                _lastMinuts = m_Time.Minutes;
                isChanged = true;
            }
            else
            {
                if (_lastSeconds != m_Time.Seconds)
                {
                    _lastSeconds = m_Time.Seconds;
                    isChanged = true;
                }
            }

            if (isChanged)
            {
                timeText.text = string.Format(sTamplate2, timeLeft, m_Time.Minutes.ToString(sTamplate3), m_Time.Seconds.ToString(sTamplate3));
            }
        }

        // GetTimeOut is read every frame; the wait timer is redrawn only while its text is active
        // and time remains.
        double _timeOut = GTAQuestSystem.inst.GetTimeOut();

        if (waitTimerText.gameObject.activeSelf && _timeOut > 0)
        {
            System.TimeSpan m_Time = System.TimeSpan.FromSeconds(_timeOut);

            bool isChanged = false;
            if (_lastMinuts2 != m_Time.Minutes)
            {
                _lastMinuts2 = m_Time.Minutes;
                isChanged = true;
            }
            else
            {
                if (_lastSeconds2 != m_Time.Seconds)
                {
                    _lastSeconds2 = m_Time.Seconds;
                    isChanged = true;
                }
            }

            if (isChanged)
            {
                // Uses the two-part template with minutes and seconds only, so 125 seconds shows
                // as "02 : 05".
                waitTimerText.text = string.Format(sTamplate1, m_Time.Minutes.ToString(sTamplate3), m_Time.Seconds.ToString(sTamplate3));
            }
        }
    }

    void OnQuestStarted()
    {
        questButton.gameObject.SetActive(false);
        _subQuestButton.gameObject.SetActive(false);

		if(!_subQuestMode)
   			infoButton.gameObject.SetActive(true);
		else
			_subInfoButton.gameObject.SetActive(true);
		
		// Each counter shows only if the quest has a time limit or an enemy count above zero.
		timeText.gameObject.SetActive(GTAQuestSystem.curQuestTime > 0);
        enemyText.gameObject.SetActive(GTAQuestSystem.curQuestEnemies > 0);
    }

    /// <summary>
    /// Returns false for eatery and cinema quests, whether marked by questType or by an EateryJob
    /// or CinimaJob component on the quest; with no current quest it returns true.
    /// </summary>
    public bool CheckAllowAdverts()
    {
        BaseQuest _quest = GTAQuestSystem.inst.CurrentQuest;
        if (_quest)
        {
            if (_quest.questType == BaseQuest.QuestType.goto_eatery || _quest.questType == BaseQuest.QuestType.goto_cinema)
                return false;

            var eateryJob = _quest.GetComponent<EateryJob>();
            if (eateryJob != null)
                return false;

            var cinimaJob = _quest.GetComponent<CinimaJob>();
            if (cinimaJob != null)
                return false;
        }
        return true;
    }

    void OnQuestCompleted(bool success)
    {
        string message = (success) ? completeMsg : failedMsg;

        UINotification.ShowNotification(GTAQuestSystem.curQuestIcon, message, 3f, false, null, UINotificationParameters.TopSmall);
        timeText.gameObject.SetActive(false);
        enemyText.gameObject.SetActive(false);
        infoButton.gameObject.SetActive(false);
        _subInfoButton.gameObject.SetActive(false);

        // An interstitial is shown only when the current quest allows it and an AdsManager exists.
        if (
            CheckAllowAdverts()
            && AdsManager.Instance
            )
        {
            if (GameMenu.Instance)
            {
                // Turning GameMenu off and on again runs its OnDisable and OnEnable before the ad
                // appears.
                GameMenu.Instance.gameObject.SetActive(false);
                GameMenu.Instance.gameObject.SetActive(true);
            }

            AdsManager.Instance.ShowInterstitial();
        }
        
		// Only success shows the ending text; a failure gets the notification alone.
		if(success)
		{
			_disableDone = false;
			ShowDoneText();
		}
    }

    public void QuestButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("open_quest_panel");

        GTADialogWindow.Show(XLocalization.Get(GTAQuestSystem.curQuestName), XLocalization.Get(GTAQuestSystem.curQuestDescr),
            GTAQuestSystem.curGoldAd, GTAQuestSystem.curXPAd, AcceptQuestButton_OnClick, DeclineQuestButton_OnClick);

        // Kept now so this quest's ending text is still at hand when the quest completes.
        _endingText = GTAQuestSystem.curQuestEndingText;
    }

    public void InfoButton_OnClick()
    {
        GTADialogWindow.Show(XLocalization.Get(GTAQuestSystem.curQuestName), XLocalization.Get(GTAQuestSystem.curQuestDescr),
            GTAQuestSystem.curGoldAd, GTAQuestSystem.curXPAd, () =>
            {
                // Only an accept handler is passed, so the dialog shows a single button that logs
                // and closes.
                print("info_button");
            });
    }

    private void AcceptQuestButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("quest_accept");

        GTAQuestSystem.AcceptQuest();

        // ShowBeginText shares doneText and the hide timer with ShowDoneText.
        _disableDone = false;
        ShowBeginText();
    }
    
    private void DeclineQuestButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("quest_decline");

        GTAQuestSystem.DeclineQuest();
        questButton.gameObject.SetActive(false);
    }


    /// <summary>
    /// Sets how long a message stays on screen, in proportion to its length.
    /// </summary>
    private const float _readingSpeed = 7.0f;     // characters per second
    private Coroutine showDoneText;
    private Coroutine showBeginText;

    private bool _disableDone = false;

    /// <summary>
    /// Called every frame from Update; it counts unscaled time, so the message still hides when
    /// Time.timeScale is zero.
    /// </summary>
    private void CheckHidingDone()
    {
        if(_disableDone)
        {
            _lastTimeHidding+=Time.unscaledDeltaTime;
            if (_lastTimeHidding >= _hideTime)
            {
                _disableDone = false;
                doneText.gameObject.SetActive(false);
            }
        }
    }

    float _hideTime = 1.0f;   // sec
    float _lastTimeHidding = 0;

    void ShowDoneText()
    {
        doneText.gameObject.SetActive(true);
        doneText.text = XLocalization.Get(_endingText);
        // Display time is length divided by reading speed: a 21-character message stays 3 seconds,
        // and a 10-character one about 1.43.
        _hideTime = doneText.text.Length / _readingSpeed;
        _lastTimeHidding = 0;
        _disableDone = true;
    }

    void ShowBeginText()
    {
        doneText.gameObject.SetActive(true);
        doneText.text = XLocalization.Get(GTAQuestSystem.curQuestBeginText);
        _hideTime = doneText.text.Length / _readingSpeed;
        _lastTimeHidding = 0;
        _disableDone = true;
    }

    /// <summary>
    /// Filled by QuestButton_OnClick and read when the quest completes.
    /// </summary>
    string _endingText = string.Empty;
}
