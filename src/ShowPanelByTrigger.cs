/*
 * Hides panel at start. When a collider with an enabled GTAThirdPersonUserControl enters this
 * trigger, it shows the panel, sets AppInfo.Instance.Pause and reports a gunshop opening with the
 * current level and gold. Leaving the trigger hides the panel and clears the pause.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class ShowPanelByTrigger : MonoBehaviour
{
    public Transform panel;

    private void Start()
    {
        panel.gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider c)
    {
        // The component is looked up on the collider's own object only, not on its parents.
        if (c.GetComponent<GTAThirdPersonUserControl>() && c.GetComponent<GTAThirdPersonUserControl>().enabled)
        {
            panel.gameObject.SetActive(true);
            AppInfo.Instance.Pause = true;
            MediatorUnityAnalytics.OpenGunshop(AchievementsManager.CurrentLvl, AchievementsManager.CurrentGold);
        }
    }

    void OnTriggerExit(Collider c)
    { 
        if (c.GetComponent<GTAThirdPersonUserControl>() && c.GetComponent<GTAThirdPersonUserControl>().enabled)
        {
            panel.gameObject.SetActive(false);
            AppInfo.Instance.Pause = false;
        }
    }
}
