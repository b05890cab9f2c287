/*
 * Completes the current quest once this object comes within 5 units of nextPoint. Meanwhile it
 * points its map marker at nextPoint while the player drives it, and back at itself otherwise.
 */
using UnityEngine;

public class SitInCar : MonoBehaviour {

	public Transform nextPoint;

	void Awake(){
		// Moved to the scene root so it moves on its own rather than with its former parent.
		transform.SetParent (null);
	}
	
	// Update is called once per frame
	void Update () {
		if(GetComponent<IndicateObjOnMap>() != null) {
			if (Camera.main.transform.root.GetComponent<RCC_Camera> () != null
				&& Camera.main.transform.root.GetComponent<RCC_Camera> ().enabled
				&& Camera.main.transform.root.GetComponent<RCC_Camera> ().playerCar != null
				&& Camera.main.transform.root.GetComponent<RCC_Camera> ().playerCar.GetInstanceID () == this.transform.GetInstanceID ()) {
				GetComponent<IndicateObjOnMap> ().Mark.target = nextPoint;
			} else {
				GetComponent<IndicateObjOnMap> ().Mark.target = this.transform;
			}
		}

		if(Vector3.Distance(nextPoint.position, transform.position) < 5.0f){
			FindObjectOfType<BaseQuest>().Completed(true);
			// Removing this component stops the distance check, so Completed is called once.
			Destroy (GetComponent<SitInCar>());
		}
	}
}
