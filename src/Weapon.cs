/*
 * Base weapon holding ammo, fire rate, range, damage and stamina settings. Firing runs either
 * through ManualUpdate, which fires at most once per shootingFrequency seconds while shooting is
 * set, or through the Shooting coroutine, which waits between passes. Both raise the reload event
 * instead of firing when ammo is empty and shots cost ammo. Subclasses override SingleAttack to
 * carry out the hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{

	public bool shooting = false;
	public bool reloading = false;
	public bool rotateSpine = false;

	public float shootingFrequency = 2f;
	public int bulletsConsumedPerShot = 1;
	public int bulletsFiredPerShot = 1;

	protected int weaponAmmo;
	public int maxWeaponAmmo;
	public float reloadingTime;

	public event Action OnReloading;
	public event Action OnStaminaConsuming;

	public float range;
	public float damage;
	public float staminaConsuming;

	public enum WeaponID
	{
		noWeapon,
		knife,
		pistol,
		automatic,
		shotgun,
		rocketgun,
		molotov
	}

	public WeaponID weaponID;

	public int WeaponAmmo {
		get { return weaponAmmo; }
		set { weaponAmmo = value; }
	}

	protected IEnumerator shootingCoroutine;
	private float nextTimeShoot;
	private float attackStrength;

	public virtual void Start ()
	{
	}

	void Update ()
	{
	}

	public void ManualUpdate (float timeDelta)
	{
		if (shooting) {
			// A weapon whose bulletsConsumedPerShot is zero never reloads and fires regardless of
			// ammo.
			if (weaponAmmo == 0 && bulletsConsumedPerShot != 0) {
				// While reloading is true, no further reload event is raised.
				if (!reloading) {
					OnReloadMethod ();
				}
			} else {
				if (Time.time > nextTimeShoot) {
					// Shots are spaced from the current time; with shootingFrequency 2 and a shot
					// at 10 s, the next can come after 12 s.
					nextTimeShoot = Time.time + shootingFrequency;

					SingleAttack (attackStrength);
				}
			}
		}
	}

	public virtual void StartAttack (float strength)
	{
		attackStrength = strength;
		shooting = true;
	}

	public virtual void StopAttack ()
	{
		shooting = false;
	}

	public virtual void SingleAttack (float strength)
	{
		OnStaminaConsumingMethod ();
	}
		
	public virtual IEnumerator Shooting (float strength)
	{
		while (shooting) {
			if (weaponAmmo == 0 && bulletsConsumedPerShot != 0) {
				// If a reload is already in progress, the coroutine ends instead of waiting.
				if (reloading) {
					yield break;
				} else {
					OnReloadMethod ();
					yield return new WaitForSeconds (reloadingTime);
				}
			} else
				SingleAttack (strength);
			yield return new WaitForSeconds (shootingFrequency);
		}
	}

	protected virtual void OnReloadMethod ()
	{
		if (OnReloading != null)
			OnReloading ();
	}

	protected virtual void OnStaminaConsumingMethod ()
	{
		if (OnStaminaConsuming != null)
			OnStaminaConsuming ();
	}
}
