/*
 * Money pickup that expires after 20 seconds and, twice a second, checks enabled third-person
 * controllers; the first one within one unit collects 100 money.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class MoneyPachka : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject,20f);

        InvokeRepeating("DoIt", 1, 0.5f);
    }
    void DoIt()
    {
        var players = FindObjectsOfType<GTAThirdPersonUserControl>();

        foreach (var p in players)
        {

            if (p.enabled && Vector3.Distance(p.transform.position, transform.position) < 1f)
            {
                CharParameters_Kostil.inst.Money += 100;
                GetComponent<AudioSource>().Play();
                enabled = false;
                // Disabling the component alone does not stop InvokeRepeating.
                CancelInvoke("DoIt");

                // Hiding only the children keeps the root and its AudioSource active, so the sound
                // plays until the delayed Destroy.
                foreach (var t in transform.GetComponentsInChildren<Transform>())
                    if (t != transform)
                        t.gameObject.SetActive(false);
                Destroy(gameObject,1);
                return;
            }

        }
    }
}
