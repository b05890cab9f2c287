/*
 * Xunit scenarios that build a small scene, advance it with Host.Step and check car behaviour:
 * swapping a parked car for a drivable copy, entering, driving and leaving, being thrown out at
 * speed, when the enter button shows, the door swing and the on-screen driving buttons. Some start
 * from Scene.World, which hands back the hero and a car, and the rest assemble objects by hand
 * with SceneKit. Input goes in through Scene.Press, Input.SetKey and
 * CrossPlatformInputManager.SetAxis, and the checks read component state after a given number of
 * steps.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class CarTests
{
	[Fact]
	public void ParkedCarIsSwappedForADrivableOneThatTheHeroDrivesAndLeaves()
	{
		Scene.New();
		SceneKit.Ground();
		var hero = SceneKit.Hero(Vector3.zero);
		SceneKit.CameraRig();
		SceneKit.UI();
		// The drivable car built here is both the "Prefabs/Car" resource and the only entry in
		// SwitchCar.cars. The parked car stands 2.5 m along x and carries StayCar ID 0.
		var drivable = SceneKit.Car(Vector3.zero);
		Resources.Add("Prefabs/Car", drivable);
		new GameObject("SwitchCar").AddComponent<SwitchCar>().cars.Add(drivable.transform);
		var parked = SceneKit.Car(new Vector3(2.5f, 0, 0));
		parked.AddComponent<StayCar>().ID = 0;
		Host.Step(2);

		Scene.Press("Submit");
		Host.Step(200);
		// Assert.False on a Unity object passes once the object is destroyed, through its implicit
		// bool conversion. The player's car afterwards is a different object that has no StayCar.
		Assert.False(parked);
		var car = RCC_Camera.Instance.playerCar.gameObject;
		Assert.NotNull(car);
		Assert.Null(car.GetComponent<StayCar>());
		var tpc = hero.GetComponent<GTAThirdPersonCharacter>();
		Assert.Equal(CharSitInCarController.StateEnum.Siting, tpc.SitInCarController.CurState);

		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Host.Step(100);
		CrossPlatformInputManager.SetAxis("Vertical", 0);
		Assert.True(car.transform.position.z > 2);
		Host.Step(150);
		Scene.Press("Submit");
		Host.Step(200);
		Assert.Null(tpc.SitInCarController);
		// Leaving puts the hero between 1 and 2.5 m from the car.
		Assert.InRange(Vector3.Distance(hero.transform.position, car.transform.position), 1f, 2.5f);
	}

	[Fact]
	public void HeroThrownFromAFastCarTumblesThenStands()
	{
		var hero = Scene.World(out var car);
		var tpc = hero.GetComponent<GTAThirdPersonCharacter>();
		Scene.Press("Submit");
		Host.Step(200);
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Host.Step(100);
		// Unlike the drive-and-leave tests, Submit comes right after 100 steps at full throttle,
		// with no coasting steps in between, so the car is still fast when the hero leaves.
		Scene.Press("Submit");
		Host.Step(40);
		Assert.Null(tpc.SitInCarController);
		Assert.True(hero.GetComponent<RagdollHelper>().ragdolled);
		Host.Step(100);
		Assert.False(hero.GetComponent<RagdollHelper>().ragdolled);
		Host.Step(50);
		Assert.True(Vector3.Distance(Camera.main.transform.position, hero.transform.position) < 5);
	}

	[Fact]
	public void CarDetectingShowsTheEnterButtonOnlyNearASlowFreeCar()
	{
		var hero = Scene.World(out var car);
		Assert.True(GTAUIManager.inst.IsCarEnterBtnActive);
		// The car is made both moving, at 2 m/s along z, and not under control. canControl stays
		// false through the two checks that follow.
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 2);
		car.GetComponent<RCC_CarControllerV3>().canControl = false;
		Host.Step();
		Assert.False(GTAUIManager.inst.IsCarEnterBtnActive);
		car.GetComponent<Rigidbody>().velocity = Vector3.zero;
		car.AddComponent<Quest.Racing.CarRacing>();
		Host.Step();
		Assert.False(GTAUIManager.inst.IsCarEnterBtnActive);
		hero.transform.position = new Vector3(-10, 0, 0);
		Host.Step();
		Assert.False(GTAUIManager.inst.IsCarEnterBtnActive);
	}

	[Fact]
	public void DoorSwingsOutwardAndBack()
	{
		Scene.New();
		var car = new GameObject("Car");
		var door = SceneKit.Child(car, "Door", new Vector3(-1, 0, 0)).AddComponent<CarInteractiveDoor>();
		Host.Step();
		door.IsOpened = true;
		Host.Step(30);
		// The door sits 1 m along -x. It is expected to reach 90° of local yaw within 30 steps and
		// return to 0° in the next 30, each checked to one decimal.
		Assert.Equal(90f, door.transform.localEulerAngles.y, 1);
		door.IsOpened = false;
		Host.Step(30);
		Assert.Equal(0f, door.transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void OnScreenButtonsDriveTheVirtualAxesAndPanels()
	{
		Scene.New();
		var go = new GameObject("Buttons");
		// The object stays inactive while SceneKit.Set wires the buttons and panels, so its
		// components wake only once every field is filled.
		go.SetActive(false);
		var manager = go.AddComponent<GTAButtonsManager>();
		RCC_UIController gas = go.AddComponent<RCC_UIController>(), brake = go.AddComponent<RCC_UIController>();
		RCC_UIController left = go.AddComponent<RCC_UIController>(), right = go.AddComponent<RCC_UIController>();
		SceneKit.Set(manager, "_gasButton", gas);
		SceneKit.Set(manager, "_brakeButton", brake);
		SceneKit.Set(manager, "_leftButton", left);
		SceneKit.Set(manager, "_rightButton", right);
		var types = go.AddComponent<GTACarInputTypesMeneger>();
		var panels = new[] { SceneKit.Child(go, "Buttons", Vector3.zero).transform, SceneKit.Child(go, "Wheel", Vector3.zero).transform };
		SceneKit.Set(types, "inputPaneles", panels);
		go.SetActive(true);
		Host.Step();
		Assert.True(panels[0].gameObject.activeSelf);
		Assert.False(panels[1].gameObject.activeSelf);

		// On the next step, gas is expected to give Vertical +1 and left to give Horizontal -1.
		// Brake shows up as a Jump button-down one step after that.
		gas.pressing = left.pressing = brake.pressing = true;
		Host.Step();
		Assert.Equal(1f, CrossPlatformInputManager.GetAxis("Vertical"));
		Assert.Equal(-1f, CrossPlatformInputManager.GetAxis("Horizontal"));
		Host.Step();
		Assert.True(CrossPlatformInputManager.GetButtonDown("Jump"));

		// Fire3 swaps which of the two panels is active, from the buttons to the wheel.
		Scene.Press("Fire3");
		Host.Step();
		Assert.False(panels[0].gameObject.activeSelf);
		Assert.True(panels[1].gameObject.activeSelf);
	}
}
