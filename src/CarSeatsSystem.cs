/*
 * Holds a car's driver seat, the two entry points beside it and the two doors. At Start it fills
 * in any missing point with a generated child object. A missing seat also marks the character as
 * hidden while seated.
 */
using UnityEngine;

public class CarSeatsSystem : MonoBehaviour
{
	[SerializeField] private Transform _driverEnterPoint,
									   _driverPassangerEnterPoint,
									   _driverSeatPlace;

	[SerializeField] private CarInteractiveDoor _driverDoor,
												_driverPassangerDoor;
	private bool _isCharVisible = true;

	public Transform DriverEnterPoint
	{
		get { return _driverEnterPoint; }
	}

	public Transform DriverPassangerEnterPoint
	{
		get { return _driverPassangerEnterPoint; }
	}

	public Transform DriverSeatPlace
	{
		get { return _driverSeatPlace; }
	}

	public CarInteractiveDoor DriverDoor
	{
		get { return _driverDoor; }
	}

	public CarInteractiveDoor DriverPassangerDoor
	{
		get { return _driverPassangerDoor; }
	}

	public bool  IsCharVisible
	{
		get { return _isCharVisible; }
	}

	void Start ()
	{
		// The seat is built first because both generated entry points turn to face it.
		if (_driverSeatPlace==null)
		{
			_isCharVisible = false;
			GameObject point = new GameObject("point");
			point.transform.SetParent(transform);
			point.transform.localPosition = Vector3.zero;
			// The generated seat lands half a unit below the car origin, along the car's up axis.
			point.transform.position -= transform.up*0.5f;
			point.transform.localEulerAngles = Vector3.zero;
			_driverSeatPlace = point.transform;
		}

		if (_driverEnterPoint == null)
		{
			GameObject point = new GameObject("point");
			point.transform.SetParent(transform);
			point.transform.localPosition = Vector3.zero;
			// The driver entry sits 1.5 units to the car's left, and the passenger entry below
			// mirrors it to the right.
			point.transform.position -= transform.right*1.5f;
			point.transform.localEulerAngles = Vector3.zero;
			point.transform.LookAt(_driverSeatPlace);
			_driverEnterPoint = point.transform;
		}

		if (_driverPassangerEnterPoint == null)
		{
			GameObject point = new GameObject("point");
			point.transform.SetParent(transform);
			point.transform.localPosition = Vector3.zero;
			point.transform.position += transform.right*1.5f;
			point.transform.localEulerAngles = Vector3.zero;
			point.transform.LookAt(_driverSeatPlace);
			_driverPassangerEnterPoint = point.transform;
		}
	}
	
	void Update () {
		
	}
}
