/*
 * Feeds steer, gas and brake axes into the car controller on this object each frame, once no AI
 * controller remains. The first steering write removes that AI. Start also adds a child seat
 * system when the car has none.
 */
using UnityEngine;

public class GTAVehicleAdapter : MonoBehaviour {
	[SerializeField]private float _horizontalAxis, _verticalAxis;
	private float _brakeAxis;
	public float HorizontalAxis
	{
		get { return _horizontalAxis; }
		set 
		{
			DestroyRCC_AI();
			_horizontalAxis = value;
		}
	}

	public float VerticalAxis
	{
		get { return _verticalAxis; }
		set
		{
			_verticalAxis = value;
		}
	}

	public float BrakeAxis
	{
		get { return _brakeAxis; }
		set { _brakeAxis = value; }
	}
	private RCC_CarControllerV3 _rcc_CarController;
	private RCC_AICarController _ai_kostil;
	private bool _engineStarted = false;

	void Start () {
		_ai_kostil = GetComponent<RCC_AICarController>();
		_rcc_CarController = GetComponent<RCC_CarControllerV3>();
		if (GetComponentInChildren<CarSeatsSystem>() == null)
		{
			GameObject go = new GameObject("Car");
			go.transform.SetParent(transform);
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;
			go.AddComponent<CarSeatsSystem>();
		}
	}

	void DestroyRCC_AI()
	{
		if (_ai_kostil!=null)
		{
			Destroy(_ai_kostil);
			_rcc_CarController.AIController = false;
			_rcc_CarController.steerInput = 0;
			_rcc_CarController.gasInput = 0;
		}
	}

	void Update () {
		// Unity's null check reads a destroyed AI as null, so driving begins once the deferred
		// destruction completes.
		if(_rcc_CarController!=null && _ai_kostil == null)
		{
			// Starts the engine once, on the first frame the controller already holds gas or brake
			// input written a frame earlier.
			if (_rcc_CarController.gasInput>0 || _rcc_CarController.brakeInput>0)
			{
				if (!_engineStarted)
				{
					_engineStarted = true;
					_rcc_CarController.StartCoroutine(_rcc_CarController.StartEngine());
					_rcc_CarController.sleepingRigid = false;
				}
			}
			_rcc_CarController.gasInput = VerticalAxis;
			_rcc_CarController.steerInput = HorizontalAxis;
			_rcc_CarController.brakeInput = BrakeAxis;
		}
	}
}
