/*
 * Moves one character into a car seat and back out through a state machine that Work advances once
 * per physics step. The character walks to the entry point on its side and turns to face along it.
 * It then slides into the seat while the door opens and closes, and Update pins it to the seat
 * while seated. Exit starts the reverse, and at Out the component destroys itself.
 */
using System;
using Microsoft.Win32;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Random = UnityEngine.Random;

public class CharSitInCarController : MonoBehaviour{
    private CarSeatsSystem _currentCar;

    public CarSeatsSystem CurrentCar {
        get => _currentCar;
        set {
            _currentCar = value;
            // Setting a car also caches the root rigidbody, and a car swapped under a seated
            // character hands on its vehicle; assigning null throws here, since .transform is read.
            _carRigidbody = _currentCar.transform.root.GetComponent<Rigidbody>();
            if (_vehicle) _vehicle = _carRigidbody.GetComponent<GTAVehicleAdapter>();
        }
    }


    GTAThirdPersonCharacter _thisCharacter;
	Transform _pointToMove, _pointToSeat;
	Rigidbody _carRigidbody;
	/// <summary>
	/// States: walk to door, slide into seat, seated, leaving, out (component then destroys
	/// itself).
	/// </summary>
	private StateEnum _curState;

	public enum StateEnum { GoingToCar, SitingDown, Siting, GettingOut, Out }
	/// <summary>
	/// Counts down by twice the fixed step. Values above 1 are a wait with no movement, and only
	/// the span below 1 blends the pose.
	/// </summary>
	private float _lerpPosToSeat = 1;
	private GTAVehicleAdapter _vehicle;
	private bool _extreamMode;
	private CarInteractiveDoor _doorForEnter;

	public StateEnum CurState
	{
		get { return _curState; }
	}

	public GTAVehicleAdapter Vehicle
	{
		get { return _vehicle; }
	}

	void Start () {
		_thisCharacter = GetComponent<GTAThirdPersonCharacter>();
	}

    void FixedUpdate () {
		Work();
	}

	public void Exit(bool extreamMode = false)
	{
        _vehicle = null;
		if (CurState != StateEnum.Siting)
			return;
		SwitchCloth();
		if (!CurrentCar.IsCharVisible)
			SwitchRenders();
		_curState = StateEnum.GettingOut;

		_extreamMode = false;
		_lerpPosToSeat = 3;
		// A squared speed over 25 (faster than 5 units per second) skips the wait by starting the
		// countdown at 1 instead of 3.
		if (CurrentCar.transform.root.GetComponent<Rigidbody>().velocity.sqrMagnitude > 25)
		{
			_extreamMode = true;
			_lerpPosToSeat = 1;
		}
		_doorForEnter = CurrentCar.DriverDoor;
		if (_doorForEnter!=null)
		{
			_doorForEnter.IsOpened = true;
		}
	}

	 void Update()
	{
		if (_curState ==StateEnum.Siting)
		{
			transform.position = _pointToSeat.position;
			transform.rotation = _pointToSeat.rotation;
		}
	}

	void Work()
	{
		if(CurrentCar!=null)
		{
			if (_curState == StateEnum.GoingToCar)
			{
				if (_pointToMove == null)
				{
					// Picks the side from where the character stands in the car root's space:
					// negative x uses the driver entry and door, anything else the passenger ones.
					// Walking starts on the next tick.
					if (CurrentCar.transform.root.InverseTransformPoint(transform.position).x < 0)
					{
						_pointToMove = CurrentCar.DriverEnterPoint;
						_doorForEnter = CurrentCar.DriverDoor;
					}
					else
					{
						_pointToMove = CurrentCar.DriverPassangerEnterPoint;
						_doorForEnter = CurrentCar.DriverPassangerDoor;
					}
				}
				else
				{
					MoveCharToPoint(_pointToMove);
				}
			}

			if (_curState == StateEnum.SitingDown)
			{
				if (_pointToSeat == null)
				{
					_pointToSeat = CurrentCar.DriverSeatPlace;
				}
				else if(_lerpPosToSeat>0)
				{
					// From 3 at a 0.02 s step, the countdown idles for 50 ticks while the door
					// opens, then blends for 25.
					if (_lerpPosToSeat<1)
					{
						// The seat is the first argument, so a weight of 0.5 puts the character
						// halfway to the seat, and the shrinking weight closes the gap.
						transform.position = Vector3.Lerp(_pointToSeat.position, transform.position, _lerpPosToSeat);
						transform.rotation = Quaternion.Lerp(_pointToSeat.rotation, transform.rotation, _lerpPosToSeat);
					}
					_lerpPosToSeat -= Time.fixedDeltaTime*2;
				}
				else
				{
					if (_doorForEnter!=null)
					{
						_doorForEnter.IsOpened = false;
					}
					// Entering through the passenger side also shuts the driver door.
					if (_doorForEnter!=null && 
						CurrentCar.DriverPassangerDoor != null &&
						_doorForEnter.GetInstanceID() == CurrentCar.DriverPassangerDoor.GetInstanceID() && 
						CurrentCar.DriverDoor != null)
					{
						CurrentCar.DriverDoor.IsOpened = false;
					}
					transform.position = _pointToSeat.position;
					transform.rotation = _pointToSeat.rotation;
					_curState = StateEnum.Siting;
					SwitchCloth(false);
					
					if (!CurrentCar.IsCharVisible)
						SwitchRenders(false);
				}
			}

			if (_curState == StateEnum.GettingOut)
			{
				if (_pointToSeat == null)
				{
					_pointToSeat = CurrentCar.DriverEnterPoint;
				}
				else if(_lerpPosToSeat>0)
				{
					if (_lerpPosToSeat < 1)
					{
						// Only the yaw is kept as the target, so the character is stood upright on
						// its current heading.
						transform.rotation = Quaternion.Lerp(Quaternion.Euler(0,transform.eulerAngles.y,0), transform.rotation, _lerpPosToSeat);
					}
					// Carries the character with the car's velocity so it keeps pace with a moving
					// car.
					transform.position += _carRigidbody.velocity*Time.fixedDeltaTime;
					_lerpPosToSeat -= Time.fixedDeltaTime*2;
				}
				else
				{
					_curState = StateEnum.Out;
					transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
					_thisCharacter.SitInCar(null);
					// Above 1 unit per second, the character is pushed one unit out on its side,
					// can no longer stand, and every child rigidbody takes the car's velocity. A
					// slower car only gets its door closed.
					if (_carRigidbody.velocity.sqrMagnitude > 1)
					{
						if (CurrentCar.transform.root.InverseTransformPoint(transform.position).x < 0)
						{
							transform.position -= CurrentCar.transform.root.right;
						}
						else
						{
							transform.position += CurrentCar.transform.root.right;
						}
						_thisCharacter.SetIsStandable(false);
						var rigids = _thisCharacter.transform.GetComponentsInChildren<Rigidbody>();
						foreach (var rb in rigids)
						{
							rb.velocity = _carRigidbody.velocity;
						}
					}
					else if (_doorForEnter!=null)
					{
						_doorForEnter.IsOpened = false;
					}

					Destroy(this);
				}
			}
		}
	}

	void SwitchCloth(bool switchOn =true)
	{
		// Inactive children are included. Only cloth on an object with a skinned mesh renderer is
		// toggled, along with that renderer.
		foreach (var cloth in transform.GetComponentsInChildren<Cloth>(true))
		{
			if (cloth.transform.GetComponent<SkinnedMeshRenderer>())
			{
				cloth.transform.GetComponent<SkinnedMeshRenderer>().enabled = switchOn;
				cloth.enabled = switchOn;
			}
		}
	}

	void SwitchRenders(bool switchOn = true)
	{
		foreach (var rend in transform.GetComponentsInChildren<Renderer>(true))
		{
			rend.enabled = switchOn;
		}
	}

	void MoveCharToPoint(Transform point)
	{
		Vector3 distance = point.position - transform.position;
		float curDist = distance.sqrMagnitude;
		Vector3 moveDir = Vector3.zero;
		// A squared threshold of 0.3 means the character walks straight at the point until it is
		// within about 0.55 units.
		if (curDist > 0.3f)
		{
			moveDir = distance.normalized;

		}
		else
		{
			moveDir = point.forward;
			// Once close, it walks along the point's forward until that forward, in the
			// character's local space, has z above 0.8. It then snaps onto the point and begins
			// sitting down.
			if (transform.InverseTransformVector(point.forward).z > 0.8f)
			{
				moveDir = Vector3.zero;
				_curState = StateEnum.SitingDown;
				_lerpPosToSeat = 3;
				_vehicle = _carRigidbody.transform.GetComponent<GTAVehicleAdapter>();
				if (_doorForEnter!=null)
				{
					_doorForEnter.IsOpened = true;
				}
				Vector3 fw = point.forward;
				fw.y = 0;
				fw.Normalize();
				if (fw.y == 0)
				{
					transform.forward = fw;
				}
				transform.position = point.position;
				_thisCharacter.SitInCar(CurrentCar.transform.root);
			}
		}
		_thisCharacter.Move(moveDir, false, false );
	}

}
