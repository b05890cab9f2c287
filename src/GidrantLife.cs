/*
 * Swaps a hydrant from its intact model to a spraying hose once its FixedJoint is gone, and every
 * second turns itself off beyond 50 units from the main camera.
 */
using UnityEngine;

public class GidrantLife : MonoBehaviour
{
    FixedJoint _fixedJointGidrant;
	Transform _gidrantModel;
	Transform _gidrantHose;

	void Start ()
	{
		_fixedJointGidrant = GetComponentInChildren<FixedJoint>();
		_gidrantModel = _fixedJointGidrant.transform;
		_gidrantHose = GetComponentInChildren<ParticleSystem>(true).transform;
		InvokeRepeating("SwitchByDistance", 0f, 1f);
	}

	void SwitchByDistance()
	{
		if (Vector3.Distance(transform.position, Camera.main.transform.position) > 50)
		{
			gameObject.SetActive(false);
		}
		else
			gameObject.SetActive(true);
	}
	
	void Update () {
        // The joint reads as null once Unity destroys it, for example when it breaks.
        if (_fixedJointGidrant != null)
            return;
        if (_gidrantModel != null)
        {
            Destroy(_gidrantModel.gameObject, 5f);
            _gidrantModel = null;
            _gidrantHose.gameObject.SetActive(true);
        }
	}
}
