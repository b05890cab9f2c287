/*
 * While enabled, shows a small notification at the top for three seconds with the localized text
 * of idNotifaction whenever the quest system reports a completed quest, whatever the result.
 */
using UnityEngine;


public class IsQuestCompleteShowNotification : MonoBehaviour {

    private void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += QuestComplete;
    }

    private void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }

    public string idNotifaction = "quest_main_04_bomb";

    void QuestComplete(bool result)
    {
        UINotification.ShowNotification(null, XLocalization.Get(idNotifaction), 3f, false, delegate () { },
                                                UINotificationParameters.TopSmall);
    }
}
