/*
 * Switches the camera, UI and events between on-foot and driving modes by watching the player
 * character. Update first finds the enabled user-controlled character, then compares its
 * SitInCarController with the inCar flag: gaining a vehicle calls SwitchToCar and losing the
 * controller calls SwitchToChar. Both raise their UnityEvent with the Player-tagged CharLife and
 * the car's CarLife.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Quest.Racing;

public class CarEnterBtn_Kostil : MonoBehaviour {

	#region Events Declarations

	// User Events

	/// <summary>
	/// This event is called when player enter the car.
	/// </summary>
	public EventCar OnGetInTheCar = new EventCar();

	/// <summary>
	/// This event is called when player exit the car.
	/// </summary>
	public EventCar OnGetOutTheCar = new EventCar();

	#endregion Events Declarations

	private Transform target;

	public static CarEnterBtn_Kostil inst;
	private bool inCar;

	private GTAThirdPersonCharacter _mainChar;

	public Transform GetTargetCar()
	{
		return target;
	}

	void Start () {
		inst = this;
	}

	void SwitchToCar(Transform car) {
		target = car;		
		inCar = true;

		GTAUIManager.inst.UseCharControllerPanel = false;

		StayCar scar = target.GetComponent<StayCar>();
		if(scar) {
			// A StayCar is swapped for the car that SwitchCar2 returns, and that car becomes the
			// target for the camera and the event.
			target = SwitchCar.instance.SwitchCar2(scar.transform, scar.ID);
		}

		RCC_Camera.Instance.SetPlayerCar(target.gameObject);
        RCC_Camera.Instance.enabled = true;
		RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled = false;

		CharLife charLife = GameObject.FindGameObjectWithTag("Player").GetComponent<CharLife>();
		OnGetInTheCar.Invoke(charLife, target.GetComponent<CarLife>());
	}

	void SwitchToChar() {
		inCar = false;

		GTAUIManager.inst.UseCharControllerPanel = true;
        RCC_Camera.Instance.enabled = false;
		RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled = true;
		// Reactivates the root of the follow camera's target so the on-foot character reappears.
		RCC_Camera.Instance.GetComponent<CameraFollowChar>().target.transform.root.gameObject.SetActive(true);

		if(OnGetOutTheCar != null) {
			CharLife charLife = GameObject.FindGameObjectWithTag("Player").GetComponent<CharLife>();
			OnGetOutTheCar.Invoke(charLife, target.GetComponent<CarLife>());
		}
	}

	void Update () {
		// The search runs again whenever the character is missing or inactive, and the last
		// enabled match found wins.
		if(_mainChar == null || _mainChar.gameObject.activeSelf == false) {
			foreach(GTAThirdPersonUserControl userControl in FindObjectsOfType<GTAThirdPersonUserControl>()) {
				if(userControl != null && userControl.enabled && userControl.GetComponent<GTAThirdPersonUserControl>()) {
					_mainChar = userControl.GetComponent<GTAThirdPersonCharacter>();
				}
			}
		} else {
			if(inCar) {
				if(_mainChar.SitInCarController == null) {
					SwitchToChar ();
				}
			} else  {
				if(_mainChar.SitInCarController != null && _mainChar.SitInCarController.Vehicle != null) {
					SwitchToCar (_mainChar.SitInCarController.Vehicle.transform);
				}
			}
		}
	}

	[System.Serializable]
	public class EventCar : UnityEvent<CharLife, CarLife> { }

}
