using UnityEngine;

public enum FOOT_GRAUND_OPTION
{
	nothing,
	graund,
	disputes
}

/// <summary>
/// A foot's contact with the ground below it: nothing within tolerance, on the ground, or sunk
/// into it (disputes).
/// </summary>
public class FootPlacementData : MonoBehaviour
{
	public float tolerance = 0.05f;
	public float rayOffset = 0.5f;
	public FOOT_GRAUND_OPTION onGraund;

	void FixedUpdate()
	{
		RaycastHit hit;
		if (!Physics.Raycast(transform.position + Vector3.up * rayOffset, Vector3.down, out hit, rayOffset + tolerance, 1 << 0))
			onGraund = FOOT_GRAUND_OPTION.nothing;
		else if (transform.position.y < hit.point.y - tolerance)
			onGraund = FOOT_GRAUND_OPTION.disputes;
		else
			onGraund = FOOT_GRAUND_OPTION.graund;
	}

	/// <summary>
	/// 1 while the foot touches the ground, else 0.
	/// </summary>
	public float GetCurrentFootWeight()
	{
		return onGraund == FOOT_GRAUND_OPTION.nothing ? 0 : 1;
	}
}
