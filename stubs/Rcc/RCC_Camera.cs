// Replacement for the car controller asset's camera (not its code): while enabled it follows the
// player's car from behind and above.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
	public static RCC_Camera Instance;
	public Transform playerCar;
	public float distance = 6, height = 2.5f;

	void Awake()
	{
		Instance = this;
	}

	public void SetPlayerCar(GameObject car)
	{
		playerCar = car.transform;
	}

	void LateUpdate()
	{
		if (playerCar == null)
			return;
		Transform car = playerCar;
		transform.position = car.position - car.forward * distance + Vector3.up * height;
		transform.LookAt(car.position);
	}
}
