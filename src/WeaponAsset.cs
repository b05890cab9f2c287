/*
 * Lazily loads a single weapon-list asset named WeaponAsset from Resources, falls back to an empty
 * in-memory instance, and looks up weapons by ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponAsset : ScriptableObject {
	private const string WeaponAssetPath = "Resources";
	private const string WeaponAssetName = "WeaponAsset";
	private const string WeaponAssetExtension = ".asset";

	public List<Weapon> weapons = new List<Weapon>();

	private static WeaponAsset instance;

    public static WeaponAsset Instance
	{
		get
		{
			if (instance == null) {
				instance = Resources.Load<WeaponAsset> (WeaponAssetName);

				if (instance == null) {
					instance = CreateInstance<WeaponAsset> ();
				}
			}
			return instance;
		}
	}

	public Weapon GetWeapon(Weapon.WeaponID weaponID)
	{
		// Returns the first weapon with that ID, or null when none matches.
		return weapons.Find (x => x.weaponID == weaponID);
	}
}
