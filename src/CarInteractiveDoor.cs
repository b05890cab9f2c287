/*
 * Swings a door between its closed pose and a pose turned 90 degrees about the car's up axis.
 * Start records both rotations once. Setting IsOpened to a new value starts a coroutine that
 * blends over fixed steps and then snaps to the end pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class CarInteractiveDoor : MonoBehaviour
{
	private bool _isOpened;
	public bool IsOpened
	{
		get{return _isOpened;}
		set 
		{
			if (_isOpened != value)
			{
				// A swing still running is stopped, so only the new one turns the door.
				StopAllCoroutines();
				if (value)
				{
					StartCoroutine(OpenDoor());
				}
				else
				{
					StartCoroutine(CloseDoor());

				}
			}
			_isOpened = value;
		}
	}
	
	Quaternion _closedRot= new Quaternion(),_openedRot= new Quaternion();

	void Start ()
	{
		_closedRot = transform.localRotation;
		// A negative local x in the root's space puts the door on the car's left, so it turns +90;
		// a door on the right turns -90.
		if (transform.root.InverseTransformPoint(transform.position).x < 0)
		{
			_openedRot = transform.localRotation*
						 Quaternion.AngleAxis(90,
							 transform.InverseTransformVector(transform.root.up));
		}
		else
		{
			_openedRot = transform.localRotation*
						 Quaternion.AngleAxis(-90,
							 transform.InverseTransformVector(transform.root.up));
		}
	}

	IEnumerator OpenDoor()
	{
		float lerpVol = 0;
		while (lerpVol<1)
		{
			// With a 0.02 s fixed step the blend gains 0.06 per step and finishes after 17 steps.
			lerpVol += Time.fixedDeltaTime*3;
			transform.localRotation = Quaternion.Lerp(_closedRot, _openedRot, lerpVol);
			yield return new WaitForFixedUpdate();
		}

		transform.localRotation = _openedRot;
	}

	IEnumerator CloseDoor()
	{
		float lerpVol = 0;
		while (lerpVol<1)
		{
			lerpVol += Time.fixedDeltaTime*3;
			transform.localRotation = Quaternion.Lerp(_openedRot, _closedRot, lerpVol);
			yield return new WaitForFixedUpdate();
		}

		transform.localRotation = _closedRot;
	}
}
