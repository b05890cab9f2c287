using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each throw spawns itemPrefab slightly ahead of the root and sets its velocity from
/// missileDirection expressed in the root's forward, up and right axes. The Shooting coroutine
/// waits throwingTimeOffset before each throw, then hides the held mesh for shootingFrequency
/// seconds and shows it again. StopAttack always shows the mesh again.
/// </summary>
public class ThrowingWeapon : Weapon
{
    public GameObject itemPrefab;
	public GameObject itemMesh;

	public float throwingTimeOffset;

	public Vector3 missileDirection;
	public float missileVelocityMagnitude;

	private AudioSource audioSource;


	
	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
		audioSource = GetComponent<AudioSource> ();
	}

	// Update is called once per frame
	void Update()
    {
		
	}

    public override void SingleAttack(float strength)
    {
		OnStaminaConsumingMethod ();

		if (weaponAmmo == 0)
			return;
		weaponAmmo = Mathf.Max (0, weaponAmmo - bulletsConsumedPerShot);
		audioSource.Stop ();

		audioSource.Play ();

		GameObject go = Instantiate(itemPrefab, transform.position + transform.root.forward * 0.3f, default(Quaternion));
		// With missileDirection (1, 0.5, 0) and magnitude 10, the velocity is 10 along forward
		// plus 5 along up.
		go.GetComponent<Rigidbody> ().velocity =
			(missileDirection.x * transform.root.forward +
			missileDirection.y * transform.root.up +
			missileDirection.z * transform.root.right) *
			missileVelocityMagnitude;
	}

	public override void StartAttack (float strength)
	{
		base.StartAttack (strength);
	}

	public override void StopAttack ()
	{
		base.StopAttack ();
		ShowWeapon ();
	}

	public override IEnumerator Shooting(float strength)
    {
		while (shooting) {
			// With no ammo, the reload event is raised on every loop pass, and the hide-wait-show
			// cycle still runs.
			if (weaponAmmo == 0 && bulletsConsumedPerShot != 0) {
				OnReloadMethod ();
			} else {
				yield return new WaitForSeconds (throwingTimeOffset);
				SingleAttack (strength);
			}
			HideWeapon ();
			yield return new WaitForSeconds (shootingFrequency);
			ShowWeapon ();
		}
	}

	protected void HideWeapon(){
		itemMesh.SetActive (false);
	}

	protected void ShowWeapon()
	{
		itemMesh.SetActive (true);
	}
}
