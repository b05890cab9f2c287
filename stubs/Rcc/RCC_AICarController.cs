// Replacement for the car controller asset's AI driver (not its code): steers and drives its car to
// the target and stops within the pass radius.
using UnityEngine;

[RequireComponent(typeof(RCC_CarControllerV3))]
public class RCC_AICarController : MonoBehaviour
{
	public bool limitSpeed;
	public float maximumSpeed = 100;
	public float nextWaypointPassRadius = 10;
	public float sideRayLength = 3, tightRayLength = 5, wideRayLength = 5;
	Transform target;

	void Awake()
	{
		GetComponent<RCC_CarControllerV3>().AIController = true;
	}

	public void SetTarget(Transform t)
	{
		target = t;
	}

	void FixedUpdate()
	{
		var car = GetComponent<RCC_CarControllerV3>();
		if (target == null)
			return;
		Vector3 local = transform.InverseTransformPoint(target.position);
		local.y = 0;
		float distance = local.magnitude, speed = GetComponent<Rigidbody>().velocity.magnitude;
		// The speed wanted falls with the distance left, so the car stops at the target.
		float wanted = distance <= nextWaypointPassRadius ? 0 : Mathf.Min(distance, limitSpeed ? maximumSpeed : car.maxSpeed);
		car.steerInput = Mathf.Clamp(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg / car.steerAngle, -1, 1);
		car.gasInput = speed < wanted ? 1 : 0;
		car.brakeInput = speed > wanted + 1 ? 1 : 0;
	}
}
