/*
 * Xunit scenarios for items and pickups: a thrown Molotov setting a flammable target alight,
 * damage and death on an NPC health bar, the first-aid and energy-drink buttons, and a money
 * bundle plus the M key that adds gold. Scenes are built by hand from SceneKit prefabs and
 * components. The checks read CharParameters_Kostil.inst, CharLife and the components involved
 * after a number of steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class ItemTests
{
	[Fact]
	public void MolotovSetsTheFlameObjectBurningUntilItsHealthIsGone()
	{
		var hero = Scene.Hero();
		var fire = SceneKit.Prefab<Fire>("Fire", (go, f) => {
			f.damage = 10;
			f.lifeTime = 5;
			go.GetComponent<Rigidbody>().isKinematic = true;
			var s = go.AddComponent<SphereCollider>();
			s.isTrigger = true;
			s.radius = 1;
		});
		// The chain is built from the end back: the Fire prefab goes into the bottle, and the
		// bottle becomes the Molotov weapon's itemPrefab.
		var bottle = SceneKit.Prefab<MolotovBottle>("Bottle", (go, b) => {
			b.firePrefab = fire.gameObject;
			go.AddComponent<AudioSource>();
			go.AddComponent<SphereCollider>().radius = 0.1f;
		});
		var molotov = SceneKit.Weapon<MolotovCocktail>(Weapon.WeaponID.molotov, (go, w) => {
			w.itemPrefab = bottle.gameObject;
			w.itemMesh = SceneKit.Child(go, "Mesh", Vector3.zero);
			w.missileDirection = new Vector3(1, 0, 0);
			w.missileVelocityMagnitude = 10;
			w.maxWeaponAmmo = 1;
			w.shootingFrequency = 1;
		});
		Scene.Arm(SceneKit.Weapon<Fist>(Weapon.WeaponID.noWeapon), molotov);

		var quest = new GameObject("Quest").AddComponent<BaseQuest>();
		var target = SceneKit.Child(quest.gameObject, "Target", new Vector3(0, 1, 6));
		target.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		var flame = target.AddComponent<FlameObject>();
		SceneKit.Set(flame, "health", 1000f);
		SceneKit.Set(flame, "maxFireResistance", 25f);
		// With three Molotovs in stock, switching to the weapon is expected to take one and leave
		// 2.
		CharParameters_Kostil.inst.InventarMolotov = 3;
		Scene.Press("NextWeapon");
		var tpc = hero.GetComponent<GTAThirdPersonCharacter>();
		Assert.IsType<MolotovCocktail>(tpc.currentWeapon);
		Assert.Equal(2, CharParameters_Kostil.inst.InventarMolotov);

		tpc.Attake();
		Host.Step(40);
		tpc.StopAttake();
		Assert.Null(GameObject.Find("Bottle(Clone)"));
		// Within 40 steps the bottle is expected to be gone, the target's fire resistance of 25
		// used up, and exactly one Fire placed under the target. The 1000 health then burns away
		// within 100 more steps.
		Assert.True(flame.FireResistance <= 0);
		Assert.Single(target.GetComponentsInChildren<Fire>());
		Host.Step(100);
		Assert.False(flame);
	}

	[Fact]
	public void DamageShowsOnTheHealthBarAndDeathRagdollsAndReports()
	{
		Scene.New();
		new GameObject("NPCEventMaster").AddComponent<NPCEventMaster>();
		var npc = SceneKit.Body("Npc", Vector3.zero);
		var bar = SceneKit.Child(npc, "Bar", Vector3.zero);
		var healthbar = bar.AddComponent<Healthbar>();
		healthbar.healthbar = SceneKit.Child(bar, "Fill", Vector3.zero).AddComponent<Image>();
		healthbar.showTime = 1;
		healthbar.disappearingTime = 1;
		CharLife died = null, damaged = null;
		NPCEventMaster.Instance.OnNPCDied += c => died = c;
		NPCEventMaster.Instance.OnNPCDamaged += (c, s) => damaged = c;
		npc.SetActive(true);
		Host.Step();
		var life = npc.GetComponent<CharLife>();
		life.TakeDamage(30, npc, 0);
		Assert.Same(life, damaged);
		// 30 damage leaving fillAmount at 0.7 implies a maximum of 100. The bar is fully opaque at
		// first and, with showTime and disappearingTime of 1, has faded to alpha 0 after 120
		// steps.
		Assert.Equal(0.7f, healthbar.healthbar.fillAmount, 3);
		Assert.Equal(1f, healthbar.healthbar.color.a);
		Host.Step(120);
		Assert.Equal(0f, healthbar.healthbar.color.a, 2);
		bar.SetActive(false);
		life.TakeDamage(10, npc, 0);
		// While the bar is inactive, the 10 damage is not shown and fill stays 0.7. The later 80
		// points exceed the remaining health, so the death event fires and CurrentHealth reads 0.
		Assert.Equal(0.7f, healthbar.healthbar.fillAmount, 3);
		bar.SetActive(true);

		life.TakeDamage(80, npc, 0.2f);
		Assert.Same(life, died);
		Assert.Equal(0f, life.CurrentHealth);
		Host.Step(30);
		Assert.True(npc.GetComponent<RagdollHelper>().ragdolled);
	}

	[Fact]
	public void FirstAidAndEnergyDrinkButtonsRestoreAndSpendOne()
	{
		var hero = Scene.Hero();
		var parameters = CharParameters_Kostil.inst;
		var aid = new GameObject("Aid", typeof(Button)).AddComponent<UseAid>();
		var drink = new GameObject("Drink", typeof(Button)).AddComponent<UseEnergetic>();
		Host.Step();
		parameters.InventarAids = 2;
		parameters.InventarEnergetics = 1;
		aid.GetComponent<Button>().onClick.Invoke();
		// At full health the click spends nothing. After 40 damage, a click restores 100 and
		// spends one of the two kits.
		Assert.Equal(2, parameters.InventarAids);
		parameters.clf.TakeDamage(40);
		aid.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(100f, parameters.clf.CurrentHealth);
		Assert.Equal(1, parameters.InventarAids);

		parameters.tpc.staminaParam = 0.2f;
		drink.GetComponent<Button>().onClick.Invoke();
		drink.GetComponent<Button>().onClick.Invoke();
		// Only one drink is in stock. The first click lifts stamina from 0.2 to 1, and the second
		// click leaves the count at 0 rather than -1.
		Assert.Equal(1f, parameters.tpc.staminaParam);
		Assert.Equal(0, parameters.InventarEnergetics);
	}

	[Fact]
	public void MoneyBundleWalkedOverPaysOnceAndTheGoldKeyAddsGold()
	{
		var hero = Scene.Hero();
		var money = new GameObject("Money");
		money.transform.position = new Vector3(0, 0, 0.5f);
		money.AddComponent<AudioSource>();
		money.AddComponent<MoneyPachka>();
		// The bundle lies 0.5 m along z, where the standing hero picks it up. The first 100 steps
		// pay 100, the next 100 pay nothing more, and the bundle is destroyed.
		Host.Step(100);
		Assert.Equal(100, CharParameters_Kostil.inst.Money);
		Host.Step(100);
		Assert.Equal(100, CharParameters_Kostil.inst.Money);
		Assert.False(money);

		Input.SetKey(KeyCode.M, true);
		Host.Step(3);
		// Holding M for three steps is expected to leave exactly 5000 gold.
		Assert.Equal(5000, AchievementsManager.CurrentGold);
	}
}
