/*
 * Xunit scenarios for NPC behaviour: wandering, reacting to being shot or seeing a shot, fleeing,
 * pulling the driver out of a car, joining fights, bodyguards spawned by an escorted character,
 * agent following, fraction relations, foot placement and event-listener cleanup. Ai builds an
 * active AICharacter of a given fraction. The other tests use Scene.Npc or SceneKit.Body directly
 * and usually keep objects inactive until their parts are in place. Checks read state, attack
 * targets and distances after a number of Host.Step calls.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class NpcTests
{
	/// <summary>
	/// Writes the private fraction field before SetActive(true), so the AICharacter wakes with that
	/// fraction already set. The default fraction is StandartNPC.
	/// </summary>
	static AICharacter Ai(Vector3 position, NPCFraction fraction = NPCFraction.StandartNPC)
	{
		var npc = SceneKit.Body("Npc", position, typeof(AICharacter));
		SceneKit.Set(npc.GetComponent<AICharacter>(), "fraction", fraction);
		npc.SetActive(true);
		return npc.GetComponent<AICharacter>();
	}

	[Fact]
	public void NeutralNpcWalksToFreePointsOnTheTerrain()
	{
		Scene.Hero();
		var npc = Ai(new Vector3(20, 0, 20));
		Host.Step(150);
		Assert.Equal(AICharacterState.Neutral, npc.CurrentState);
		// Moving more than 1.5 m from its start while staying at y = 0 shows the NPC wandered
		// along the ground rather than standing or falling.
		Assert.True(Vector3.Distance(npc.transform.position, new Vector3(20, 0, 20)) > 1.5f);
		Assert.Equal(0f, npc.transform.position.y, 2);
	}

	[Fact]
	public void ShotNpcAndThoseWhoSeeItTurnOnTheShooter()
	{
		var hero = Scene.Hero();
		Scene.Arm(SceneKit.Weapon<Fist>(Weapon.WeaponID.noWeapon), SceneKit.Weapon<Knife>(Weapon.WeaponID.knife),
			SceneKit.Weapon<Pistol>(Weapon.WeaponID.pistol, (go, w) => { w.damage = 10; w.range = 50; w.maxWeaponAmmo = 5; }));
		CharParameters_Kostil.inst.InventarDEgal = 1;
		CharParameters_Kostil.inst.InventarPatronsPistol = 5;
		// The victim is 8 m along z. The near NPC at (-8, 0, 5) is about 8.5 m from the victim,
		// and the far one at (-40, 0, 0) is about 41 m away. Only the near one is expected to join
		// the attack on the hero.
		var victim = Ai(new Vector3(0, 0, 8), NPCFraction.Bandit);
		var near = Ai(new Vector3(-8, 0, 5));
		var far = Ai(new Vector3(-40, 0, 0));
		Host.Step();
		Scene.Press("NextWeapon");
		Scene.Press("Fire1");
		Assert.Equal(AICharacterState.Attack, victim.CurrentState);
		Assert.Same(hero.transform, victim.AttackTarget);
		Assert.Equal(AICharacterState.Attack, near.CurrentState);
		Assert.Same(hero.transform, near.AttackTarget);
		Assert.Equal(AICharacterState.Neutral, far.CurrentState);
		Host.Step(150);
		// In 150 steps the attacking victim is expected to close to within 2 m of the hero.
		Assert.True(Vector3.Distance(victim.transform.position, hero.transform.position) < 2);

		// Seed 14 draws 0.04: the hit standard NPC takes the one-in-ten flee branch.
		var runner = Ai(hero.transform.position + new Vector3(0, 0, -3));
		Host.Step();
		// The seed is set after the Step and directly before TakeDamage, so no frame update draws
		// from it before the flee roll.
		Random.InitState(14);
		runner.GetComponent<CharLife>().TakeDamage(1, hero);
		Assert.Equal(AICharacterState.Escape, runner.CurrentState);
		Host.Step(150);
		// The runner starts 3 m behind the hero and must end more than 8 m away.
		Assert.True(Vector3.Distance(runner.transform.position, hero.transform.position) > 8);
	}

	[Fact]
	public void NpcPullsTheDriverOutOfASlowCarAfterThreeSeconds()
	{
		var hero = Scene.World(out var car);
		var tpc = hero.GetComponent<GTAThirdPersonCharacter>();
		Scene.Press("Submit");
		Host.Step(200);
		var npc = Ai(new Vector3(5, 0, 0));
		Host.Step();
		npc.GetOutFromCar(car.GetComponent<RCC_CarControllerV3>());
		Host.Step(100);
		// 100 steps after the order the hero is still seated. By step 160 the NPC is attacking
		// him, and by step 260 he is out of the car.
		Assert.Equal(CharSitInCarController.StateEnum.Siting, tpc.SitInCarController.CurState);
		Host.Step(60);
		Assert.Equal(AICharacterState.Attack, npc.CurrentState);
		Assert.Same(hero.transform, npc.AttackTarget);
		Host.Step(100);
		Assert.Null(tpc.SitInCarController);
	}

	[Fact]
	public void AICharsNearAFightJoinItAndAttackTheNearest()
	{
		Scene.New();
		SceneKit.Ground();
		var fighter = Scene.Npc(Vector3.zero, typeof(AIChar)).GetComponent<AIChar>();
		var near = Scene.Npc(new Vector3(10, 0, 0), typeof(AIChar)).GetComponent<AIChar>();
		var other = Scene.Npc(new Vector3(-10, 0, 0), typeof(AIChar)).GetComponent<AIChar>();
		var far = Scene.Npc(new Vector3(80, 0, 0), typeof(AIChar)).GetComponent<AIChar>();
		fighter.FigthingOn();
		Host.Step(110);
		Assert.True(near.Fighting_mode_ai);
		Assert.True(other.Fighting_mode_ai);
		Assert.False(far.Fighting_mode_ai);
		// Near and other, each 10 m from the fighter, join the fight, while far at 80 m does not.
		// Near targets the fighter and moves toward it, below x = 10.
		Assert.Same(fighter.transform, near.target_for_attake);
		Assert.True(near.transform.position.x < 10);
	}

	[Fact]
	public void EscortedCharacterSendsBodyguardsAndFleesFromTheHero()
	{
		var hero = Scene.Hero();
		var defender = SceneKit.Body("Guard", Vector3.zero, typeof(AICharacter));
		// The guard body is never activated here and serves only as the resource and prefab.
		// FindObjectsOfType skips inactive objects, so it counts just the two spawned guards.
		Resources.Add("Prefabs/Guard", defender);
		var president = SceneKit.Body("President", new Vector3(0, 0, 10), typeof(AIPresidentController)).GetComponent<AIPresidentController>();
		president.defenderPrefab = defender;
		president.numberOfDefenders = 2;
		president.scareDistance = 15;
		president.gameObject.SetActive(true);
		Host.Step(100);
		var guards = Object.FindObjectsOfType<AICharacter>();
		Assert.Equal(2, guards.Length);
		foreach (var guard in guards)
			Assert.Same(hero.transform, guard.AttackTarget);
		// The president starts 10 m along z, inside the 15 m scare distance, and is expected to
		// end more than 11 m from the hero.
		Assert.True(Vector3.Distance(president.transform.position, hero.transform.position) > 11);
	}

	[Fact]
	public void EscapeKeepsTheNpcFleeingFromThePlayer()
	{
		var hero = Scene.Hero();
		var npc = SceneKit.Body("Npc", new Vector3(0, 0, 5), typeof(AICharacter), typeof(Escape));
		npc.SetActive(true);
		Host.Step(100);
		Assert.Equal(AICharacterState.Escape, npc.GetComponent<AICharacter>().CurrentState);
		Assert.Same(hero.transform, npc.GetComponent<AICharacter>().AttackTarget);
		// Adding Escape next to AICharacter puts the NPC into the Escape state against the hero
		// with no damage dealt. It starts 5 m off and ends more than 6 m away.
		Assert.True(Vector3.Distance(npc.transform.position, hero.transform.position) > 6);
	}

	[Fact]
	public void AICharacterControlFollowsItsTargetThroughTheAgent()
	{
		Scene.New();
		SceneKit.Ground();
		var target = new GameObject("Target").transform;
		target.position = new Vector3(0, 0, 10);
		var npc = Scene.Npc(Vector3.zero, typeof(AICharacterControl));
		npc.GetComponent<AICharacterControl>().SetTarget(target);
		Host.Step(150);
		Assert.True(Vector3.Distance(npc.transform.position, target.position) < 2);
		// The agent's destination must equal the target's position exactly, and 150 steps must
		// bring the NPC within 2 m of a target 10 m ahead.
		Assert.Equal(target.position, npc.GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void FractionMapKeepsRelationsSizedToTheFractions()
	{
		Scene.New();
		var map = ScriptableObject.CreateInstance<FractionMap>();
		Resources.Add("FractionMap", map);
		// FractionMap.Instance is expected to resolve to the map registered under "FractionMap" in
		// Resources.
		Assert.Same(map, FractionMap.Instance);
		FractionMap.Instance.SetRelation(NPCFraction.StandartNPC, NPCFraction.Bandit, -1);
		Assert.Equal(-1, FractionMap.Instance.GetRelation(NPCFraction.StandartNPC, NPCFraction.Bandit));
		// Relations are directed: setting StandartNPC toward Bandit to -1 leaves Bandit toward
		// StandartNPC at 0.
		Assert.Equal(0, FractionMap.Instance.GetRelation(NPCFraction.Bandit, NPCFraction.StandartNPC));
		Assert.Equal(4, map.fractions.Length);
		// A serialized copy, as the asset in Resources is, keeps the relations.
		Assert.Equal(-1, Object.Instantiate(map).GetRelation(NPCFraction.StandartNPC, NPCFraction.Bandit));
	}

	[Fact]
	public void FootContactHoldsTheBodyAndSunkenFeetLiftIt()
	{
		Scene.New();
		SceneKit.Ground();
		var body = new GameObject("Body");
		// The body stays inactive until both feet (FootPlacementData children at x = ±0.2) and
		// DZCharController are added, so the controller wakes with its feet in place.
		body.SetActive(false);
		body.AddComponent<Rigidbody>();
		body.AddComponent<Animator>();
		var left = SceneKit.Child(body, "LeftFoot", new Vector3(-0.2f, 0, 0)).AddComponent<FootPlacementData>();
		var right = SceneKit.Child(body, "RightFoot", new Vector3(0.2f, 0, 0)).AddComponent<FootPlacementData>();
		body.AddComponent<DZCharController>();
		body.SetActive(true);
		Host.Step(2);
		Assert.Equal(FOOT_GRAUND_OPTION.graund, left.onGraund);
		Assert.False(body.GetComponent<Rigidbody>().useGravity);
		// With feet on the ground, gravity is off and the body is held still.
		Assert.Equal(Vector3.zero, body.GetComponent<Rigidbody>().velocity);
		// Sinking the body 0.3 m is expected to put the right foot in the disputes state and push
		// the body up at 0.1 along y.
		body.transform.position = new Vector3(0, -0.3f, 0);
		Host.Step(2);
		Assert.Equal(FOOT_GRAUND_OPTION.disputes, right.onGraund);
		Assert.Equal(0.1f, body.GetComponent<Rigidbody>().velocity.y, 3);
		// At y = 3 the feet touch nothing, the foot weight drops to 0 and gravity comes back on.
		body.transform.position = new Vector3(0, 3, 0);
		Host.Step(2);
		Assert.Equal(FOOT_GRAUND_OPTION.nothing, left.onGraund);
		Assert.Equal(0f, left.GetCurrentFootWeight());
		Assert.True(body.GetComponent<Rigidbody>().useGravity);
	}

	[Fact]
	public void NpcEventListenerHearsEventsUntilDestroyed()
	{
		Scene.New();
		var master = new GameObject("NPCEventMaster").AddComponent<NPCEventMaster>();
		var listener = new GameObject("Listener").AddComponent<NPCEventListener>();
		Host.Step();
		Assert.Single(master.OnNPCDied.GetInvocationList());
		Object.Destroy(listener.gameObject);
		// Unity defers Destroy until the frame ends, hence the Step before checking that the
		// listener has removed its handler and OnNPCDied is null.
		Host.Step();
		Assert.Null(master.OnNPCDied);
	}
}
