/*
 * Each melee strike raises the stamina event and casts a ray from the weapon along the root's
 * forward, up to range. If the first hit rigidbody has a CharLife, it takes damage and is knocked
 * back.
 */
using UnityEngine;

public class MeeleeWeapon : Weapon
{

	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public override void SingleAttack (float strength)
	{
		OnStaminaConsumingMethod ();

		Debug.DrawRay (transform.position, transform.root.forward);
		RaycastHit hit;

		if (Physics.Raycast (transform.position, transform.root.forward, out hit, range)) {
			if (hit.rigidbody != (null)) {
				CharLife life = hit.rigidbody.GetComponent<CharLife> ();
				if (life) {
					life.TakeDamage (damage * strength, gameObject, 0.2f);
					// The force is 15000 times half the strength, along forward plus up,
					// normalized; a strength of 2 gives a force of 15000.
					hit.rigidbody.AddForce ((transform.forward + Vector3.up * 1).normalized * 15000 * (strength / 2));
				}
			}
		}
	}

	public override void StartAttack (float strength)
	{
		base.StartAttack (strength);
	}

	public override void StopAttack ()
	{
		base.StopAttack ();
	}

}
