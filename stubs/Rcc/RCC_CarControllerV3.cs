// Replacement for the car controller asset's main component (not its code): a running car with
// canControl speeds up along its forward with gas, slows with brake and turns with steer and speed.
using System.Collections;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RCC_CarControllerV3 : MonoBehaviour
{
	public float gasInput, steerInput, brakeInput;
	public bool canControl = true;
	public bool AIController;
	public bool engineRunning;
	public bool sleepingRigid = true;
	public float acceleration = 6, brakeDeceleration = 12, rollingDeceleration = 3, maxSpeed = 30, steerAngle = 40;

	public IEnumerator StartEngine()
	{
		yield return new WaitForSeconds(0.5f);
		engineRunning = true;
	}

	void FixedUpdate()
	{
		var body = GetComponent<Rigidbody>();
		float dt = Time.fixedDeltaTime, speed = Vector3.Dot(body.velocity, transform.forward);
		float gas = engineRunning && canControl ? Mathf.Clamp(gasInput, -1, 1) : 0;
		if (gas != 0)
			speed = Mathf.Clamp(speed + gas * acceleration * dt, -maxSpeed / 3, maxSpeed);
		else
			speed = Mathf.MoveTowards(speed, 0, rollingDeceleration * dt);
		speed = Mathf.MoveTowards(speed, 0, Mathf.Clamp01(brakeInput) * brakeDeceleration * dt);
		if (canControl)
			transform.Rotate(Vector3.up, Mathf.Clamp(steerInput, -1, 1) * steerAngle * Mathf.Clamp(speed / 5, -1, 1) * dt, Space.World);
		body.velocity = transform.forward * speed;
	}

	/// <summary>The nearest car within the distance, or null.</summary>
	public static Transform CompareDistanceToCar(Vector3 position, float distance)
	{
		var car = FindObjectsOfType<RCC_CarControllerV3>().OrderBy(c => Vector3.Distance(c.transform.position, position)).FirstOrDefault();
		return car != null && Vector3.Distance(car.transform.position, position) <= distance ? car.transform : null;
	}
}
