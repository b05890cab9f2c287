/*
 * Follows the same firing steps as its base but skips the volume update. A ray hit only spawns the
 * explosion object at the hit point, with no direct damage or force.
 */
using UnityEngine;

public class RocketGun : RangedWeapon {

	public Transform explosion;

	public override void SingleAttack(float strength)
	{
        OnStaminaConsumingMethod ();

		if (weaponAmmo == 0)
			return;
		weaponAmmo = Mathf.Max (0, weaponAmmo - bulletsConsumedPerShot);
		audioSource.Stop ();

		audioSource.Play ();

		fire.gameObject.SetActive (true);
		Invoke ("FireOff", 0.1f);

		RaycastHit hit;
		Vector3 spot = fireSpot.position;
		Debug.DrawRay (spot, fireSpot.forward * 100);
		if (Physics.Raycast (spot, fireSpot.forward, out hit, range)) {
			Instantiate (explosion, hit.point, default(Quaternion));
		}
	}
}
