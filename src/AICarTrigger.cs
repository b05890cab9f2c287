/*
 * Reports in Detect whether any collider on the mask layers lies inside a sphere of the given
 * radius centred 5 units ahead, rechecked every physics step and drawn as a green gizmo.
 */
using UnityEngine;

public class AICarTrigger : MonoBehaviour
{
	[SerializeField]
	public float radius = 3f;

	private bool _detect;
	public LayerMask mask;

	[SerializeField]
	[Range (0f, 100f)]
	public float stoppingChance;

	public bool Detect {
		get { 
			return _detect;
		}
		set {
			_detect = value;
		}
	}

	/// <summary>
	/// Runs each physics step, so any value written through the Detect setter lasts only until the
	/// next step.
	/// </summary>
	void FixedUpdate() {
		_detect = Check();
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position + transform.forward * 5, radius);	
	}

	bool Check() {
		Collider[] colliders = Physics.OverlapSphere(transform.position + transform.forward * 5, radius, mask.value);
		if (colliders.Length > 0) {
			return true;
		}
		return false;
	}
}
