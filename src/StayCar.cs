using UnityEngine;

/// <summary>
/// A parked car; ID is the index of the prefab it was made from.
/// </summary>
public class StayCar : MonoBehaviour
{
	public int ID;

	/// <summary>
	/// The nearest parked car within the distance, or null.
	/// </summary>
	public static Transform CompareDistanceToCar(Vector3 position, float distance)
	{
		Transform nearest = null;
		foreach (StayCar car in FindObjectsOfType<StayCar>())
		{
			float d = Vector3.Distance(car.transform.position, position);
			if (d <= distance)
			{
				distance = d;
				nearest = car.transform;
			}
		}
		return nearest;
	}
}
