using UnityEngine;

/// <summary>
/// Subscribes to NPC events; the handlers do nothing yet.
/// </summary>
public class NPCEventListener : MonoBehaviour
{

    void Start()
    {
        NPCEventMaster.Instance.OnNPCSpawned += OnNPCSpawned;
        NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
        NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
    }

    private void OnDestroy()
    {
        // Unsubscribes so the master's delegates don't keep this destroyed object alive; a master
        // destroyed first holds none.
        if (NPCEventMaster.Instance != null)
        {
            NPCEventMaster.Instance.OnNPCSpawned -= OnNPCSpawned;
            NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
            NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
        }
    }

    void OnNPCDied(CharLife charLife)
    {

    }

    void OnNPCDamaged(CharLife charLife, GameObject source)
    {

    }

    void OnNPCSpawned(CharLife charLife)
    {

    }

}
