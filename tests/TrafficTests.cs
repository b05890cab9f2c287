using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TrafficTests
{
	[Fact]
	public void WaypointCloneExtendsTheChainAndGetNextFollowsIt()
	{
		Scene.New();
		var first = new GameObject("Waypoint").AddComponent<CarWayPoint>();
		Assert.Same(first, first.GetNext());
		typeof(CarWayPoint).GetMethod("CloneWaypoint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(first, null);
		var second = first.GetNext();
		Assert.NotSame(first, second);
		Assert.Empty(second.list_otm);
		Assert.Same(second, second.GetNext());
	}

	[Fact]
	public void CarTriggerDetectsObstaclesAhead()
	{
		Scene.New();
		var trigger = new GameObject("Trigger").AddComponent<AICarTrigger>();
		trigger.mask = ~0;
		var obstacle = new GameObject("Obstacle");
		obstacle.AddComponent<BoxCollider>();
		obstacle.transform.position = new Vector3(0, 0, 20);
		Host.Step();
		Assert.False(trigger.Detect);
		obstacle.transform.position = new Vector3(0, 0, 6);
		Host.Step();
		Assert.True(trigger.Detect);
	}

	[Fact]
	public void EmptyCarsGeneratorSpawnsParkedCarsThatTrafficHears()
	{
		Scene.New();
		var master = new GameObject("TrafficEventMaster").AddComponent<TrafficEventMaster>();
		var spawned = new List<CarLife>();
		master.OnCarSpawned += spawned.Add;
		var prefab = SceneKit.Car(Vector3.zero);
		prefab.AddComponent<StayCar>();
		Resources.Add("Prefabs/Parked", prefab);
		var generator = new GameObject("Generator");
		generator.SetActive(false);
		var cars = generator.AddComponent<EmptyCarsGenerator>();
		cars.prefabs = new[] { prefab.transform };
		cars.spawnPoints = new[] { SceneKit.Child(generator, "A", new Vector3(10, 0, 0)).transform, SceneKit.Child(generator, "B", new Vector3(-10, 0, 0)).transform };
		generator.SetActive(true);
		Host.Step(3);
		Assert.Equal(2, spawned.Count);
		Assert.Equal(2, Object.FindObjectsOfType<StayCar>().Length);
		Assert.Equal(10f, spawned[0].transform.position.x, 3);
		Object.Destroy(spawned[0].gameObject);
		cars.StopGenerate();
		Host.Step(100);
		Assert.Equal(2, spawned.Count);
		cars.StartGenerate();
		Host.Step(2);
		Assert.Equal(3, spawned.Count);
	}

	[Fact]
	public void CarLifeReportsDamageDestructionAndCollisions()
	{
		Scene.New();
		var master = new GameObject("TrafficEventMaster").AddComponent<TrafficEventMaster>();
		var events = new List<string>();
		master.OnCarDamaged += (car, source) => events.Add("damaged " + source.name);
		master.OnCarDestroyed += car => events.Add("destroyed " + car.name);
		master.OnCarCollision += (a, b) => events.Add("collision " + a.name + " " + b.name);
		var first = SceneKit.Car(Vector3.zero);
		var second = SceneKit.Car(new Vector3(0, 0, 6));
		second.name = "Other";
		Host.Step();
		first.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
		Host.Step(20);
		Assert.Contains("collision Car Other", events);
		Assert.Contains("collision Other Car", events);
		second.GetComponent<CarLife>().TakeDamage(600, first);
		Assert.Contains("damaged Car", events);
		Assert.Contains("destroyed Other", events);
	}

	[Fact]
	public void HydrantBrokenOffByAShotStartsItsHose()
	{
		var hero = Scene.Hero();
		Scene.Arm(SceneKit.Weapon<Fist>(Weapon.WeaponID.noWeapon), SceneKit.Weapon<Pistol>(Weapon.WeaponID.pistol, (go, w) => { w.range = 50; w.maxWeaponAmmo = 5; }));
		CharParameters_Kostil.inst.InventarDEgal = 1;
		CharParameters_Kostil.inst.InventarPatronsPistol = 5;
		var hydrant = new GameObject("Hydrant");
		hydrant.SetActive(false);
		hydrant.AddComponent<GidrantLife>();
		var model = SceneKit.Child(hydrant, "Model", new Vector3(0, 1, 5));
		model.AddComponent<BoxCollider>();
		model.AddComponent<Rigidbody>().mass = 20;
		model.AddComponent<FixedJoint>().breakForce = 5000;
		var hose = SceneKit.Child(hydrant, "Hose", new Vector3(0, 0, 5));
		hose.AddComponent<ParticleSystem>();
		hose.SetActive(false);
		hydrant.SetActive(true);
		Scene.Press("NextWeapon");
		Host.Step(10);
		Assert.False(hose.activeSelf);
		Scene.Press("Fire1");
		Host.Step();
		Assert.True(hose.activeSelf);
		Assert.True(model.GetComponent<Rigidbody>().velocity.z > 0);
		Host.Step(260);
		Assert.False(model);
	}
}
