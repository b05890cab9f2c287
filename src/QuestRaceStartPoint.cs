/*
 * Starts a race when the player's car drives into this trigger. It moves the map marker from here
 * to the finish point, enables the finish collider, and spawns an AI opponent at this point that
 * drives toward the finish. The spawned car is kept in the static carEnemInst for other code to
 * read.
 */
using UnityEngine;

public class QuestRaceStartPoint : MonoBehaviour {
	public Transform enemieCarPref;
	public Transform finish_point;
	public static Transform carEnemInst;

	bool isStarted;

	void Start () {
		isStarted = false;
	}

	void OnTriggerEnter(Collider c){
		// isStarted stops a second entry from spawning another opponent before this component is
		// destroyed.
		if(isStarted) return;
		// Only the car that the RCC_Camera on the main camera's root follows counts; roots are
		// compared, so any child collider of that car triggers.
		if (Camera.main.transform.root.GetComponent<RCC_Camera> () != null)
			if (Camera.main.transform.root.GetComponent<RCC_Camera> ().enabled)
				if (Camera.main.transform.root.GetComponent<RCC_Camera> ().playerCar != null)
					if (Camera.main.transform.root.GetComponent<RCC_Camera> ().playerCar.GetInstanceID () == c.transform.root.GetInstanceID ()) {
						isStarted = true;
						GetComponent<IndicateObjOnMap> ().enabled = false;
						finish_point.GetComponent<IndicateObjOnMap> ().enabled = true;
						finish_point.GetComponent<Collider> ().enabled = true;

						Transform t = Instantiate (enemieCarPref, transform.position, transform.rotation);
						RCC_AICarController ai = t.gameObject.AddComponent<RCC_AICarController> ();
						RCC_CarControllerV3 rcc = t.gameObject.GetComponent<RCC_CarControllerV3> ();
						rcc.canControl = true;
						ai.limitSpeed = true;
						ai.maximumSpeed = 100.0f;
						ai.nextWaypointPassRadius = 3;
						ai.sideRayLength = 3;
						ai.tightRayLength = 5;
						ai.wideRayLength = 5;
						ai.SetTarget (finish_point);
						if (!rcc.engineRunning) {
							StartCoroutine (rcc.StartEngine ());
						}
						// Gives the opponent a starting push of 3 units per second along its
						// forward axis.
						t.GetComponent<Rigidbody> ().velocity = t.forward * 3.0f;
						carEnemInst = t;
						// Removes only this component, three seconds later; the GameObject and its
						// trigger collider stay.
						Destroy (this, 3.0f);
					}
	}
}
