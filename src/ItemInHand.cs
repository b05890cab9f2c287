/*
 * Reparents itself under parentTransform at Start with zero local offset, and keeps an on/off flag
 * through virtual methods that subclasses can extend.
 */
using UnityEngine;

public class ItemInHand : MonoBehaviour
{
	protected bool isOn;

	void Start ()
	{
		transform.SetParent (parentTransform);
		transform.localPosition = Vector3.zero;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public virtual void On ()
	{
		isOn = true;
	}

	public virtual void Off ()
	{
		isOn = false;
	}

	public Transform parentTransform;
}
