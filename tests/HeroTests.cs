/*
 * Xunit scenarios for the hero on foot and getting into a car: walking and turning, jumping
 * against stamina, the E-key ragdoll, the following camera, and entering, driving and leaving.
 * Each starts from Scene.World, feeds input through CrossPlatformInputManager, Scene.Press or
 * Input.SetKey, and checks positions or component state after a given number of Host.Step calls.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class HeroTests
{
	[Fact]
	public void VerticalWalksForwardAndHorizontalTurns()
	{
		var hero = Scene.World(out _);
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Host.Step(50);
		// Fifty steps at full Vertical input should carry the hero about 3 m along +z (between 2.5
		// and 3.5), with under 0.1 of sideways drift.
		Assert.InRange(hero.transform.position.z, 2.5f, 3.5f);
		Assert.InRange(hero.transform.position.x, -0.1f, 0.1f);

		CrossPlatformInputManager.SetAxis("Vertical", 0);
		CrossPlatformInputManager.SetAxis("Horizontal", 1);
		Host.Step(10);
		Assert.InRange(hero.transform.eulerAngles.y, 20f, 180f);
	}

	[Fact]
	public void JumpNeedsStaminaAndLandsAgain()
	{
		var hero = Scene.World(out _);
		Scene.Press("Jump");
		Host.Step(10);
		Assert.True(hero.transform.position.y > 0.5f);
		Host.Step(60);
		Assert.Equal(0f, hero.transform.position.y, 3);

		// Stamina of 0.01 with zero recovery is expected to be too little for a jump, so y stays 0
		// to three decimals.
		hero.GetComponent<GTAThirdPersonCharacter>().staminaParam = 0.01f;
		hero.GetComponent<GTAThirdPersonCharacter>().staminaRecovery = 0;
		Scene.Press("Jump");
		Host.Step(10);
		Assert.Equal(0f, hero.transform.position.y, 3);
		// With no camera tagged as main the controls still answer.
		Camera.main.tag = "Untagged";
		hero.GetComponent<GTAThirdPersonCharacter>().staminaParam = 1;
		Scene.Press("Jump");
		Host.Step(10);
		Assert.True(hero.transform.position.y > 0.5f);
	}

	[Fact]
	public void EKeyRagdollsTheHeroWhoThenStopsMoving()
	{
		var hero = Scene.World(out _);
		Input.SetKey(KeyCode.E, true);
		Host.Step();
		Input.SetKey(KeyCode.E, false);
		Assert.True(hero.GetComponent<RagdollHelper>().ragdolled);
		Assert.False(hero.GetComponent<Animator>().enabled);
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Host.Step(30);
		// While ragdolled the hero ignores full Vertical input, and z is still 0 after 30 steps.
		Assert.Equal(0f, hero.transform.position.z, 3);

		Input.SetKey(KeyCode.E, true);
		Host.Step(30);
		Assert.False(hero.GetComponent<RagdollHelper>().ragdolled);
		// E is held down for all 30 steps. Vertical is still 1, so the hero is up and walking
		// again, past z = 1.
		Assert.True(hero.transform.position.z > 1);
	}

	[Fact]
	public void CameraFollowsTheHero()
	{
		var hero = Scene.World(out _);
		var rig = Camera.main.transform.root;
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Host.Step(150);
		// The rig is the root of the main camera. It must trail the hero by less than 4 m along z
		// and must itself have passed z = 3.
		Assert.True(rig.position.z > hero.transform.position.z - 4 && rig.position.z < hero.transform.position.z);
		Assert.True(rig.position.z > 3);
	}

	[Fact]
	public void SubmitSeatsTheHeroDrivesTheCarAndGetsOut()
	{
		var hero = Scene.World(out var car);
		var tpc = hero.GetComponent<GTAThirdPersonCharacter>();
		Assert.True(GTAUIManager.inst.IsCarEnterBtnActive);

		Scene.Press("Submit");
		Host.Step(200);
		Assert.Equal(CharSitInCarController.StateEnum.Siting, tpc.SitInCarController.CurState);
		Assert.True(RCC_Camera.Instance.enabled);
		Assert.False(RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled);
		Assert.Same(car.transform, RCC_Camera.Instance.playerCar);
		Assert.False(GTAUIManager.inst.UseCharControllerPanel);

		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Host.Step(100);
		CrossPlatformInputManager.SetAxis("Vertical", 0);
		Assert.True(car.transform.position.z > 2);
		// While seated, the hero is carried with the car and matches its z to one decimal.
		Assert.Equal(car.transform.position.z, hero.transform.position.z, 1);

		// The car runs 150 steps without throttle before Submit. In
		// HeroThrownFromAFastCarTumblesThenStands, Submit comes straight after driving and throws
		// the hero out instead.
		Host.Step(150);
		Scene.Press("Submit");
		Host.Step(200);
		Assert.Null(tpc.SitInCarController);
		Assert.False(hero.GetComponent<Rigidbody>().isKinematic);
		Assert.True(RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled);
		Assert.True(GTAUIManager.inst.UseCharControllerPanel);
		Assert.InRange(Vector3.Distance(hero.transform.position, car.transform.position), 1f, 2.5f);
	}
}
