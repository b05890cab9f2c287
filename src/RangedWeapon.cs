/*
 * Hitscan gun. Each shot raises the stamina event, spends ammo, plays the sound, shows the muzzle
 * object for a tenth of a second and casts a ray from fireSpot. A hit on a rigidbody whose root
 * has a CharLife deals damage and spawns short-lived blood. Any hit rigidbody is pushed, and hits
 * that spawn no blood spawn sparks instead.
 */
using UnityEngine;

public class RangedWeapon : Weapon
{

	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
		audioSource = GetComponent<AudioSource> ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Returns the world point in fireSpot's local coordinates, or the zero vector when fireSpot is
	/// unset.
	/// </summary>
	public Vector3 InverseTransformPointByFireSpot (Vector3 point)
	{
		Vector3 v = Vector3.zero;
		if (fireSpot != null)
			v = fireSpot.InverseTransformPoint (point);
		return v;
	}

	public override void SingleAttack (float strength)
	{
		OnStaminaConsumingMethod ();

		// Stamina is consumed even when the magazine is empty and no shot happens.
		if (weaponAmmo == 0)
			return;
		// Clamped at zero, so spending 3 from 2 leaves 0 rather than -1.
		weaponAmmo = Mathf.Max (0, weaponAmmo - bulletsConsumedPerShot);

		audioSource.volume = MSound.volume;
		audioSource.Stop ();

		audioSource.Play ();

		fire.gameObject.SetActive (true);
		Invoke ("FireOff", 0.1f);

		Transform hitTransform = null;
		RaycastHit hit;
		Vector3 spot = fireSpot.position;
		Debug.DrawRay (spot, fireSpot.forward * 100);
		if (Physics.Raycast (spot, fireSpot.forward, out hit, range)) {
			if (hit.rigidbody != null) {
				if (hit.rigidbody.transform.root.GetComponent<CharLife> ()) {
					hit.rigidbody.transform.root.GetComponent<CharLife> ().TakeDamage (damage, gameObject, 0.2f);

					hitTransform = Instantiate (blood, hit.point, default(Quaternion));
					Destroy (hitTransform.gameObject, 0.5f);
				}
				if (hit.rigidbody != null)
					hit.rigidbody.AddForce ((fireSpot.forward * 1).normalized * 10000);
				Debug.Log ("single attack " + gameObject.name);
			}
			if (hitTransform == null) {
				hitTransform = Instantiate (sparks, hit.point, default(Quaternion));
				Destroy (hitTransform.gameObject, 0.3f);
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

	protected void FireOff ()
	{
		fire.gameObject.SetActive (false);
	}

	public Transform fire;
	public Transform sparks;
	public Transform blood;
	public Transform fireSpot;
	protected AudioSource audioSource;
}
