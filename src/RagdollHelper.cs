using UnityEngine;

/// <summary>
/// Switches a character between the animated body and a limp ragdoll: the animator stops and the
/// bone bodies go free, and the character stops moving; switched off, the character stands upright.
/// </summary>
public class RagdollHelper : MonoBehaviour
{
	private bool _ragdolled;

	public bool ragdolled
	{
		get { return _ragdolled; }
		set
		{
			_ragdolled = value;
			Animator animator = GetComponent<Animator>();
			if (animator != null)
				animator.enabled = !value;
			Rigidbody root = GetComponent<Rigidbody>();
			foreach (var rb in GetComponentsInChildren<Rigidbody>())
			{
				if (rb != root)
					rb.isKinematic = !value;
				rb.velocity = Vector3.zero;
			}
			if (!value)
				transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		}
	}
}
