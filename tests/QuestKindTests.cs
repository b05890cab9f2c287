/*
 * Xunit scenarios that run single quests through GTAQuestSystem and check gold and quest state: a
 * car chase won or lost, a race whose rival spawns at the start point and drives to the finish, a
 * drive-to-point quest, burning a target, and a gun shop that pauses the game. Started builds and
 * accepts a quest with a 100 gold award. The tests read a completed quest as
 * AchievementsManager.CurrentGold reaching 100 and a failed one as it staying 0. Chase adds a
 * MostSitInCarCarEscape to such a quest.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class QuestKindTests
{
	/// <summary>A started quest whose object holds the quest's pieces, built by the caller before it wakes.</summary>
	static BaseQuest Started(System.Action<GameObject> build)
	{
		var go = new GameObject("Quests");
		// The quest system stays inactive while waitTime is zeroed, so it wakes with no wait
		// already set.
		go.SetActive(false);
		var system = go.AddComponent<GTAQuestSystem>();
		system.waitTime = 0;
		go.SetActive(true);
		var quest = new GameObject("Quest").AddComponent<BaseQuest>();
		quest.goldAward = 100;
		// The quest stays inactive while build adds its pieces. It is then registered, and one
		// step runs before AcceptQuest and one after it.
		quest.gameObject.SetActive(false);
		build(quest.gameObject);
		system.quests.Add(quest);
		Host.Step();
		GTAQuestSystem.AcceptQuest();
		Host.Step();
		return quest;
	}

	static MostSitInCarCarEscape Chase(GameObject car, out GameObject pursuer)
	{
		MostSitInCarCarEscape chase = null;
		var p = SceneKit.Child(car, "Pursuer", Vector3.zero);
		// The pursuer is unparented so it no longer moves with the car, then placed at (20, 0,
		// -10) and deactivated until the chase turns it on.
		p.transform.SetParent(null);
		p.transform.position = new Vector3(20, 0, -10);
		p.SetActive(false);
		Started(q => {
			chase = q.AddComponent<MostSitInCarCarEscape>();
			chase.needCar = car.transform;
			// The target is 20 m along z and 2.5 m along x from the quest object.
			chase.targetPosition = SceneKit.Child(q, "Target", new Vector3(2.5f, 0, 20)).transform;
			chase.carPersuit = p;
		});
		pursuer = p;
		return chase;
	}

	[Fact]
	public void EscapeChaseCompletesWhenTheHeroDrivesNeedCarToTheTarget()
	{
		Scene.World(out var car);
		var chase = Chase(car, out var pursuer);
		// Starting the chase is expected to put a TargetArrowCar on the car.
		Assert.True(car.GetComponent<TargetArrowCar>());
		Scene.Press("Submit");
		Host.Step(200);
		Assert.True(chase.stateInTheCar);
		Assert.True(chase.targetPosition.gameObject.activeSelf);
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		// Once the hero is in the car the target is shown. 250 steps at full throttle must reach
		// it, activating the pursuer on the way and paying the 100 award.
		Host.Step(250);
		Assert.True(pursuer.activeSelf);
		Assert.Equal(100, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void EscapeChaseFailsWhenThePursuerReachesTheCar()
	{
		Scene.World(out var car);
		var chase = Chase(car, out var pursuer);
		chase.stateInTheCar = true;
		// Marking the hero as in the car and moving the car 10 m along z is enough for the pursuer
		// to appear after one step.
		car.transform.position = new Vector3(2.5f, 0, 10);
		Host.Step();
		Assert.True(pursuer.activeSelf);
		// A pursuer 3 m to the car's side counts as reaching it: no gold is paid and the system
		// has no current quest.
		pursuer.transform.position = car.transform.position + Vector3.right * 3;
		Host.Step();
		Assert.Equal(0, AchievementsManager.CurrentGold);
		Assert.Null(GTAQuestSystem.inst.CurrentQuest);
	}

	[Fact]
	public void PlayerCarEnteringTheRaceStartSpawnsTheRivalThatDrivesToTheFinish()
	{
		Scene.World(out var car);
		var rival = SceneKit.Car(Vector3.zero);
		rival.name = "Rival";
		Resources.Add("Prefabs/Rival", rival);
		var start = new GameObject("RaceStart");
		start.SetActive(false);
		start.transform.position = new Vector3(2.5f, 0, 10);
		start.AddComponent<BoxCollider>().isTrigger = true;
		start.AddComponent<IndicateObjOnMap>();
		var race = start.AddComponent<QuestRaceStartPoint>();
		race.enemieCarPref = rival.transform;
		var finish = new GameObject("Finish");
		finish.transform.position = new Vector3(2.5f, 0, 50);
		finish.AddComponent<IndicateObjOnMap>().enabled = false;
		finish.AddComponent<BoxCollider>().enabled = false;
		race.finish_point = finish.transform;
		start.SetActive(true);
		RCC_Camera.Instance.SetPlayerCar(car);
		RCC_Camera.Instance.enabled = true;
		// Five steps with the car away from the trigger leave carEnemInst null.
		Host.Step(5);
		Assert.Null(QuestRaceStartPoint.carEnemInst);
		car.transform.position = new Vector3(2.5f, 0, 9);
		// Putting the car 1 m short of the start at z = 10 is expected to spawn the rival and move
		// the map marker from the start to the finish.
		Host.Step();
		var spawned = QuestRaceStartPoint.carEnemInst;
		Assert.NotNull(spawned);
		Assert.True(finish.GetComponent<IndicateObjOnMap>().enabled);
		Assert.False(start.GetComponent<IndicateObjOnMap>().enabled);
		// The rival should cover the 40 m to the finish at z = 50 within 400 steps and stop there,
		// ending within 6 m of it at under 1 m/s.
		Host.Step(400);
		Assert.True(Vector3.Distance(spawned.position, finish.transform.position) < 6);
		Assert.True(spawned.GetComponent<Rigidbody>().velocity.magnitude < 1);
	}

	[Fact]
	public void DriveToQuestPointsTheMarkerOnwardAndCompletesAtTheNextPoint()
	{
		Scene.World(out var car);
		Transform next = null;
		Started(q => next = SceneKit.Child(q, "Next", new Vector3(2.5f, 0, 40)).transform);
		car.AddComponent<IndicateObjOnMap>();
		car.AddComponent<SitInCar>().nextPoint = next;
		Host.Step();
		// The marker first points at the car itself. Once the car is the player's car, it points
		// at next, 40 m along z.
		Assert.Same(car.transform, car.GetComponent<IndicateObjOnMap>().Mark.target);
		RCC_Camera.Instance.SetPlayerCar(car);
		RCC_Camera.Instance.enabled = true;
		Host.Step();
		Assert.Same(next, car.GetComponent<IndicateObjOnMap>().Mark.target);
		car.transform.position = new Vector3(2.5f, 0, 37);
		// At z = 37 the car is 3 m from next, which is close enough to complete the quest, pay 100
		// and remove SitInCar.
		Host.Step(2);
		Assert.Equal(100, AchievementsManager.CurrentGold);
		Assert.Null(car.GetComponent<SitInCar>());
	}

	[Fact]
	public void BurningTheTargetCompletesItsQuest()
	{
		Scene.New();
		FlameObject flame = null;
		Started(q => {
			flame = SceneKit.Child(q, "Target", Vector3.zero).AddComponent<FlameObject>();
			SceneKit.Set(flame, "health", 10f);
			SceneKit.Set(flame, "maxFireResistance", 5f);
		});
		// With health 10 and maxFireResistance 5, the first 5 points of fire damage leave the
		// quest open and the second 5 complete it.
		flame.DealFireDamage(5);
		Assert.Equal(0, AchievementsManager.CurrentGold);
		flame.DealFireDamage(5);
		Assert.Equal(100, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void GunShopOpensPausedInItsTriggerAndCloses()
	{
		var hero = Scene.Hero();
		var shop = new GameObject("Shop");
		shop.SetActive(false);
		shop.transform.position = new Vector3(0, 1, 3);
		shop.AddComponent<BoxCollider>().isTrigger = true;
		var panel = new GameObject("Panel");
		panel.AddComponent<SetPause>();
		shop.AddComponent<ShowPanelByTrigger>().panel = panel.transform;
		shop.SetActive(true);
		var close = new GameObject("Close").AddComponent<CloseMagazeBtn>();
		close.magaz = panel.transform;
		Host.Step();
		Assert.False(panel.activeSelf);
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Host.Step(50);
		// Within 50 steps the hero walks into the trigger 3 m along z, and the panel opens with
		// Time.timeScale at 0.
		Assert.True(panel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Host.Step(10);
		float z = hero.transform.position.z;
		close.ClickBtn();
		Assert.Equal(1f, Time.timeScale);
		Host.Step(60);
		// After ClickBtn restores time scale 1, the hero walks on more than 2 m and the panel is
		// expected to stay closed.
		Assert.True(hero.transform.position.z > z + 2);
		Assert.False(panel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}
}
