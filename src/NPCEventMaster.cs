/*
 * Lazily found scene singleton exposing NPC spawn, damage and death delegates; Instance is null
 * when no NPCEventMaster exists, and callers must null-check each delegate before invoking it.
 */
using UnityEngine;

public class NPCEventMaster : MonoBehaviour
{
    static NPCEventMaster instance;

    public static NPCEventMaster Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<NPCEventMaster>();
            }

            return instance;
        }
    }

	public System.Action<CharLife> OnNPCSpawned;
	public System.Action<CharLife, GameObject> OnNPCDamaged;

	public System.Action<CharLife> OnNPCDied;
	
}
