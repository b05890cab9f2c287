using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class WeaponTests
{
	static Fist Fists() { return SceneKit.Weapon<Fist>(Weapon.WeaponID.noWeapon); }

	static Knife Knife()
	{
		return SceneKit.Weapon<Knife>(Weapon.WeaponID.knife, (go, w) => { w.damage = 40; w.range = 2; w.bulletsConsumedPerShot = 0; w.shootingFrequency = 1; });
	}

	static Pistol Pistol()
	{
		return SceneKit.Weapon<Pistol>(Weapon.WeaponID.pistol, (go, w) => {
			w.damage = 25; w.range = 50; w.maxWeaponAmmo = 2; w.reloadingTime = 1; w.shootingFrequency = 0.25f; w.staminaConsuming = 0.05f;
		});
	}

	/// <summary>The fire spot points within about 3.5 degrees of the point.</summary>
	static bool AimsAt(Weapon gun, Vector3 point)
	{
		var spot = ((RangedWeapon)gun).fireSpot;
		return Vector3.Dot(spot.forward, (point - spot.position).normalized) > 0.998f;
	}

	static void Next()
	{
		Scene.Press("NextWeapon");
	}

	[Fact]
	public void NextWeaponCyclesThroughOwnedWeaponsOnly()
	{
		var hero = Scene.Hero();
		Scene.Arm(Fists(), Knife(), Pistol());
		var tpc = hero.GetComponent<GTAThirdPersonCharacter>();
		CharParameters_Kostil.inst.InventarDEgal = 1;
		CharParameters_Kostil.inst.InventarPatronsPistol = 20;
		Next();
		Assert.Equal(Weapon.WeaponID.pistol, tpc.currentWeapon.weaponID);
		CharParameters_Kostil.inst.InventarKnife = 1;
		Next();
		Host.Step();
		Assert.Equal(Weapon.WeaponID.noWeapon, tpc.currentWeapon.weaponID);
		Next();
		Assert.Equal(Weapon.WeaponID.knife, tpc.currentWeapon.weaponID);
		Next();
		Host.Step();
		Assert.Equal(Weapon.WeaponID.pistol, tpc.currentWeapon.weaponID);
		Assert.True(tpc.currentWeapon.transform.IsChildOf(hero.transform));
		Assert.Single(hero.GetComponentsInChildren<Weapon>());
		Assert.Equal(20, tpc.currentWeapon.WeaponAmmo + CharParameters_Kostil.inst.InventarPatronsPistol);
	}

	[Fact]
	public void PistolDamagesTheNpcInLineSpendsAmmoAndReloadsFromTheInventory()
	{
		var hero = Scene.Hero();
		var gun = Pistol();
		gun.rotateSpine = true;
		Scene.Arm(Fists(), Knife(), gun);
		var tpc = hero.GetComponent<GTAThirdPersonCharacter>();
		CharParameters_Kostil.inst.InventarDEgal = 1;
		CharParameters_Kostil.inst.InventarPatronsPistol = 5;
		Next();
		var pistol = tpc.currentWeapon;
		Assert.Equal(2, pistol.WeaponAmmo);
		Assert.Equal(3, CharParameters_Kostil.inst.InventarPatronsPistol);
		Host.Step(60);
		// Under the crosshair, left of the line that the unturned gun fires along.
		var cam = Camera.main.transform;
		var point = cam.position + cam.forward * 10;
		var npc = Scene.Npc(new Vector3(point.x, 0, point.z));
		Host.Step(40);
		Assert.True(AimsAt(pistol, tpc.AimTargetPos));

		CrossPlatformInputManager.SetButtonDown("Fire1");
		Host.Step();
		Assert.Equal(75f, npc.GetComponent<CharLife>().CurrentHealth);
		Assert.Equal(1, pistol.WeaponAmmo);
		Assert.Equal(0.95f, tpc.staminaParam, 2);
		Host.Step(15);
		Assert.Equal(50f, npc.GetComponent<CharLife>().CurrentHealth);
		Assert.Equal(0, pistol.WeaponAmmo);
		Host.Step(15);
		Assert.True(pistol.reloading);
		Host.Step(50);
		Assert.False(pistol.reloading);
		Assert.Equal(2, pistol.WeaponAmmo);
		Assert.Equal(1, CharParameters_Kostil.inst.InventarPatronsPistol);
		CrossPlatformInputManager.SetButtonUp("Fire1");
		Host.Step();
		Assert.False(pistol.shooting);
	}

	[Fact]
	public void AGunSpendingTwoRoundsAShotStopsAtAnEmptyMagazineAndReloads()
	{
		var hero = Scene.Hero();
		Scene.Arm(Fists(), Knife(), SceneKit.Weapon<Pistol>(Weapon.WeaponID.pistol, (go, w) => {
			w.range = 50; w.maxWeaponAmmo = 3; w.bulletsConsumedPerShot = 2; w.reloadingTime = 1; w.shootingFrequency = 0.25f;
		}));
		CharParameters_Kostil.inst.InventarDEgal = 1;
		CharParameters_Kostil.inst.InventarPatronsPistol = 6;
		Next();
		var pistol = hero.GetComponent<GTAThirdPersonCharacter>().currentWeapon;
		CrossPlatformInputManager.SetButtonDown("Fire1");
		Host.Step(30);
		Assert.Equal(0, pistol.WeaponAmmo);
		Assert.True(pistol.reloading);
	}

	[Fact]
	public void KnifeStrikesTheCharacterInFrontAndFistsSetTheKickFlag()
	{
		var hero = Scene.Hero();
		Scene.Arm(Fists(), Knife(), Pistol());
		var tpc = hero.GetComponent<GTAThirdPersonCharacter>();
		var npc = Scene.Npc(new Vector3(0, 0, 1.2f));
		npc.GetComponent<CharLife>().MaxHealth = 100;
		CharParameters_Kostil.inst.InventarKnife = 1;
		Next();
		Assert.IsType<Knife>(tpc.currentWeapon);
		tpc.Attake(2);
		Assert.Equal(20f, npc.GetComponent<CharLife>().CurrentHealth);
		Assert.True(hero.GetComponent<Animator>().GetBool("KickHand"));
		tpc.Attake(0);
		Assert.False(hero.GetComponent<Animator>().GetBool("KickHand"));
	}

	[Fact]
	public void EnemyPistolFiresWhileTheKickFlagIsSet()
	{
		Scene.New();
		SceneKit.Ground();
		var shooter = Scene.Npc(Vector3.zero);
		var gun = SceneKit.Child(shooter, "Gun", new Vector3(0, 1.2f, 0.5f));
		gun.transform.rotation = Quaternion.Euler(0, 90, 0);
		gun.SetActive(false);
		gun.AddComponent<AudioSource>();
		var enemyPistol = gun.AddComponent<EnemyPistol>();
		enemyPistol.fire = SceneKit.Child(gun, "Flash", Vector3.zero).transform;
		enemyPistol.sparks = SceneKit.Prefab<Transform>("Sparks");
		enemyPistol.blood = SceneKit.Prefab<Transform>("Blood");
		gun.SetActive(true);
		var target = Scene.Npc(new Vector3(0, 0, 10));
		Host.Step(60);
		Assert.Equal(100f, target.GetComponent<CharLife>().CurrentHealth);
		shooter.GetComponent<GTAThirdPersonCharacter>().Attake(1);
		Host.Step();
		Assert.Equal(50f, target.GetComponent<CharLife>().CurrentHealth);
		shooter.GetComponent<GTAThirdPersonCharacter>().Attake(0);
		Host.Step(60);
		Assert.Equal(50f, target.GetComponent<CharLife>().CurrentHealth);
	}

	[Fact]
	public void RocketGunExplodesWhereItsRayHits()
	{
		var hero = Scene.Hero();
		var explosion = SceneKit.Prefab<Transform>("Explosion");
		Scene.Arm(Fists(), SceneKit.Weapon<RocketGun>(Weapon.WeaponID.rocketgun, (go, w) => { w.range = 100; w.maxWeaponAmmo = 1; w.explosion = explosion; }));
		var wall = new GameObject("Wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
		wall.transform.position = new Vector3(0, 0, 20);
		CharParameters_Kostil.inst.InventarRPG = 1;
		CharParameters_Kostil.inst.InventarPatronsRockets = 1;
		Next();
		Scene.Press("Fire1");
		var blast = GameObject.Find("Explosion(Clone)");
		Assert.NotNull(blast);
		Assert.Equal(19.5f, blast.transform.position.z, 2);
		Assert.Equal(0, hero.GetComponent<GTAThirdPersonCharacter>().currentWeapon.WeaponAmmo);
	}

	[Fact]
	public void AimTargetComesFromTheCameraAndTurnsTheSpineAndTheCrosshairShows()
	{
		var hero = Scene.Hero();
		var pistol = Pistol();
		pistol.rotateSpine = true;
		var rifle = SceneKit.Weapon<Automatic>(Weapon.WeaponID.automatic, (go, w) => w.rotateSpine = true);
		Scene.Arm(Fists(), Knife(), pistol, rifle);
		var tpc = hero.GetComponent<GTAThirdPersonCharacter>();
		var crosshair = Scene.Image("Crosshair");
		crosshair.gameObject.AddComponent<TargetImage>();
		CharParameters_Kostil.inst.InventarDEgal = 1;
		Host.Step(60);
		Assert.False(crosshair.enabled);
		Next();
		Host.Step(60);
		Assert.True(crosshair.enabled);
		Assert.True(TargetImage.IsAimModeOn);

		var cam = Camera.main.transform;
		Assert.Equal(cam.position.z + cam.forward.z * 1000, tpc.AimTargetPos.z, 0);
		var wall = new GameObject("Wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(50, 50, 1);
		wall.transform.position = cam.position + cam.forward * 10;
		Host.Step();
		Assert.InRange(Vector3.Distance(tpc.AimTargetPos, cam.position), 9f, 10f);

		var spine = hero.transform.Find("Spine");
		hero.GetComponent<GTAThirdPersonUserControl>().enabled = false;
		tpc.AimTargetPos = hero.transform.position + new Vector3(10, 1.5f, 3);
		Host.Step(20);
		Assert.True(Vector3.Dot(spine.forward, Vector3.right) > 0.3f);
		Host.Step(30);
		Assert.True(AimsAt(tpc.currentWeapon, tpc.AimTargetPos));

		// The next gun, taken while the hand is turned, aims as well.
		CharParameters_Kostil.inst.InventarAk47 = 1;
		tpc.TakeGun();
		Host.Step(50);
		Assert.True(AimsAt(tpc.currentWeapon, tpc.AimTargetPos));
	}
}
