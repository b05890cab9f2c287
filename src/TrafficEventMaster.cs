/*
 * Lazily found scene singleton holding delegates for car damage, destruction, spawn and collision;
 * EmptyCarsGenerator raises OnCarSpawned after null-checking it.
 */
using UnityEngine;

public class TrafficEventMaster : MonoBehaviour
{
    static TrafficEventMaster instance;

    public static TrafficEventMaster Instance
    {
        get
        {
            if (instance == null)
            {
                // Searches again whenever the cached instance is missing or destroyed.
                instance = FindObjectOfType<TrafficEventMaster>();
            }

            return instance;
        }
    }

	public System.Action<CarLife, GameObject> OnCarDamaged;

	public System.Action<CarLife> OnCarDestroyed;

	public System.Action<CarLife> OnCarSpawned;

	public System.Action<CarLife, CarLife> OnCarCollision;
    
}
