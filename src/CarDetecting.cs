/*
 * Each frame this sets whether the car-enter button is shown. It is on when a StayCar is within
 * 3.5 units, or when an RCC car within 3.5 units moves slower than 1 and has no CarRacing parent;
 * otherwise it is off.
 */
using UnityEngine;
using Quest.Racing;

public class CarDetecting : MonoBehaviour {

	private Transform m_transform;

	void Start () {

	}
	
	void Awake() {
		m_transform = GetComponent<Transform>();
	}

	void Update () {

		Transform	stayCar = StayCar.CompareDistanceToCar(m_transform.position, 3.5f);
		if(stayCar) {
			GTAUIManager.inst.IsCarEnterBtnActive = true;
		} else {
			Transform	rccCar = RCC_CarControllerV3.CompareDistanceToCar(m_transform.position, 3.5f);
			if(rccCar) {
                if (rccCar.GetComponentInParent<Rigidbody>().velocity.magnitude < 1 && !rccCar.GetComponentInParent<CarRacing>())
                {
                    GTAUIManager.inst.IsCarEnterBtnActive = true;
                } else {
				    GTAUIManager.inst.IsCarEnterBtnActive = false;
			    }
            } else {
                GTAUIManager.inst.IsCarEnterBtnActive = false;
            }
		}
	}

}
