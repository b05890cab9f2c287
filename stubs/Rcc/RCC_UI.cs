// Replacement for the car controller asset's on-screen controls (not their code): a pressed flag
// and a steering wheel value that the UI sets.
using UnityEngine;

public class RCC_UIController : MonoBehaviour
{
	public bool pressing;
}

public class RCC_UISteeringWheelController : MonoBehaviour
{
	public float input;
}
