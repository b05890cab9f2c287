using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Replaces a parked car with the drivable car of the same prefab index; whoever sits in it keeps
/// the seat in the new car.
/// </summary>
public class SwitchCar : MonoBehaviour
{
	public static SwitchCar instance;

	public List<Transform> cars = new List<Transform>();

	void Awake()
	{
		instance = this;
	}

	public Transform SwitchCar2(Transform parkedCar, int ID)
	{
		Transform car = Instantiate(cars[ID], parkedCar.position, parkedCar.rotation);
		CarSeatsSystem seats = parkedCar.GetComponentInChildren<CarSeatsSystem>();
		if (seats != null)
		{
			seats.transform.SetParent(car);
			foreach (CharSitInCarController sitter in FindObjectsOfType<CharSitInCarController>())
				if (sitter.CurrentCar == seats)
					sitter.CurrentCar = seats;
		}
		Destroy(parkedCar.gameObject);
		return car;
	}
}
