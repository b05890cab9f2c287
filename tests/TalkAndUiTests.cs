using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class TalkAndUiTests
{
	static TalkingWithNPC.TalkingStep Step(string message, bool player)
	{
		return new TalkingWithNPC.TalkingStep { message = message, actorIsPlayer = player };
	}

	[Fact]
	public void HeroWalkingIntoATalkTriggerTalksStepByStepAndGetsTheCameraBack()
	{
		var hero = Scene.Hero();
		new GameObject("Menu", typeof(Canvas)).AddComponent<GameMenu>();
		var ui = SceneKit.Prefab<TalkingUI>("TalkingUI", (go, t) => {
			go.AddComponent<Canvas>();
			SceneKit.Set(t, "_talkingText", SceneKit.Child(go, "Text", Vector3.zero).AddComponent<Text>());
		});
		var npc = Scene.Npc(new Vector3(0, 0, 6));
		// Another talk elsewhere, and a second collider on the hero.
		SceneKit.Set(new GameObject("OtherTalk").AddComponent<TalkingWithNPC>(), "_steps", new List<TalkingWithNPC.TalkingStep> { Step("Bye", false) });
		SceneKit.Child(hero, "Hand", new Vector3(0, 1, 0.15f)).AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		var trigger = new GameObject("Talk");
		trigger.SetActive(false);
		trigger.transform.position = new Vector3(0, 1, 3);
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		var talk = trigger.AddComponent<TalkingWithNPC>();
		SceneKit.Set(talk, "_steps", new List<TalkingWithNPC.TalkingStep> { Step("Hello", false), Step("Hi", true) });
		SceneKit.Set(talk, "_actors", new List<Animator> { npc.GetComponent<Animator>() });
		trigger.SetActive(true);
		var rig = Camera.main.transform.parent;
		var expired = UINotification.ShowNotification(null, "a", 0.1f, false, null, UINotificationParameters.TopSmall);
		var open = UINotification.ShowNotification(null, "b", 60, false, null, UINotificationParameters.TopSmall);
		Host.Step(10);
		Assert.False(expired);

		CrossPlatformInputManager.SetAxis("Vertical", 1);
		TalkingUI panel = null;
		for (int i = 0; i < 60 && panel == null; i++) {
			Host.Step();
			panel = Object.FindObjectOfType<TalkingUI>();
		}
		CrossPlatformInputManager.SetAxis("Vertical", 0);
		Assert.NotNull(panel);
		Assert.True(panel.GetComponent<Canvas>().sortingOrder > open.GetComponent<Canvas>().sortingOrder);
		Assert.Null(Camera.main.transform.parent);
		Assert.False(GameMenu.Instance.GetComponent<Canvas>().enabled);
		Assert.True(hero.GetComponent<Rigidbody>().isKinematic);
		var text = Scene.Get<Text>(panel, "_talkingText");
		Host.Step(6);
		Assert.Equal("He", text.text);
		Host.Step(20);
		Assert.Equal("Hello", text.text);

		panel.NextStepButton();
		Assert.Equal("H", text.text);
		Host.Step(10);
		Assert.Equal("Hi", text.text);
		panel.NextStepButton();
		Host.Step();
		Assert.False(panel);
		Assert.Same(rig, Camera.main.transform.parent);
		Assert.Equal(Vector3.zero, Camera.main.transform.localPosition);
		Assert.True(GameMenu.Instance.GetComponent<Canvas>().enabled);
		Assert.False(hero.GetComponent<Rigidbody>().isKinematic);
	}

	static ComixScript Comic(AudioSource music)
	{
		var go = new GameObject("Comix");
		go.SetActive(false);
		var comic = go.AddComponent<ComixScript>();
		comic.comixImage = Scene.Image("Panel");
		comic.comixText = SceneKit.Child(go, "Text", Vector3.zero).AddComponent<Text>();
		comic.comixSprites = new[] { new Sprite(), new Sprite() };
		comic.comixTexts = new[] { "comix_1", "comix_2" };
		new GameObject("ComixShower").AddComponent<ComixShower>().comix = go;
		return comic;
	}

	static void Click()
	{
		Input.SetMouseButton(0, true);
		Host.Step();
		Input.SetMouseButton(0, false);
		Host.Step();
	}

	[Fact]
	public void ComicShowsOncePanelByPanelWithTimeAndMusicPaused()
	{
		Scene.New();
		var music = new GameObject("MMusic").AddComponent<AudioSource>();
		music.Play();
		var comic = Comic(music);
		Host.Step(2);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(music.isPlaying);
		Assert.Same(comic.comixSprites[0], comic.comixImage.sprite);
		Click();
		Assert.Same(comic.comixSprites[1], comic.comixImage.sprite);
		Assert.Equal("comix_2", comic.comixText.text);
		Click();
		Assert.False(comic);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(music.isPlaying);

		var again = Comic(music);
		Host.Step(2);
		Assert.False(again);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void SwapButtonMakesTheOtherHeroActiveInPlaceWithTheCameraOnHim()
	{
		var hero = Scene.Hero();
		var super = SceneKit.Body("SuperHero", Vector3.zero, typeof(Inventory), typeof(GTAThirdPersonUserControl), typeof(CharacterLifeRefference));
		super.tag = "Player";
		super.GetComponent<CharacterLifeRefference>().targetCharacterLife = hero.GetComponent<CharLife>();
		super.GetComponent<CharacterLifeRefference>().targetGTAThirdPersonCharacter = hero.GetComponent<GTAThirdPersonCharacter>();
		var button = new GameObject("Swap", typeof(Button));
		button.SetActive(false);
		var swap = button.AddComponent<ChangePlayer>();
		swap.goHero = hero;
		swap.goSuperHero = super;
		swap.spineHero = hero.transform.Find("Spine").GetComponent<Rigidbody>();
		swap.spineSuperHero = super.transform.Find("Spine").GetComponent<Rigidbody>();
		swap.imageLeft = Scene.Image("Left");
		swap.imageRight = Scene.Image("Right");
		swap.charPanelImage = Scene.Image("Panel");
		swap.superHero = new Sprite();
		swap.cameraFollowChar = CameraFollowChar.inst;
		button.SetActive(true);
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Host.Step(50);
		button.GetComponent<Button>().onClick.Invoke();
		Assert.False(hero.activeSelf);
		Assert.True(super.activeSelf);
		Assert.True(Vector3.Distance(hero.transform.position, super.transform.position) < 0.01f);
		Assert.Same(swap.superHero, swap.imageLeft.sprite);
		Assert.Same(swap.spineSuperHero, CameraFollowChar.inst.target);
		Host.Step(50);
		Assert.True(super.transform.position.z > hero.transform.position.z + 2);
		Assert.True(Camera.main.transform.root.position.z > hero.transform.position.z);

		super.GetComponent<CharLife>().TakeDamage(30);
		Host.Step();
		Assert.Equal(70f, hero.GetComponent<CharLife>().CurrentHealth);
	}

	[Fact]
	public void BackslashWritesAScreenshot()
	{
		Scene.New();
		System.IO.File.Delete("Screenshot_0.png");
		new GameObject("Shot").AddComponent<TakeScreenshot>();
		Input.SetKey(KeyCode.Backslash, true);
		Host.Step(3);
		Assert.True(System.IO.File.Exists("Screenshot_0.png"));
		Assert.False(System.IO.File.Exists("Screenshot_1.png"));
		System.IO.File.Delete("Screenshot_0.png");
	}

	[Fact]
	public void SmallUiPiecesMoveColourTooltipAndFlicker()
	{
		Scene.New();
		var watched = new GameObject("Watched");
		var box = new GameObject("Box", typeof(RectTransform));
		box.SetActive(false);
		var mover = box.AddComponent<ChangePositionTargetGameObject>();
		SceneKit.Set(mover, "targets", new[] { watched });
		SceneKit.Set(mover, "targetsImages", new Image[0]);
		mover.test_anchoredPosition_up = new Vector3(0, 100, 0);
		mover.test_anchoredPosition_down = new Vector3(0, 15, 0);
		box.SetActive(true);
		Host.Step();
		Assert.Equal(100f, box.GetComponent<RectTransform>().anchoredPosition.y);
		watched.SetActive(false);
		Host.Step();
		Assert.Equal(15f, box.GetComponent<RectTransform>().anchoredPosition.y);

		var colours = box.AddComponent<UISetTextColor>();
		var text = SceneKit.Child(box, "Label", Vector3.zero).AddComponent<Text>();
		colours.colorText = Color.red;
		colours.SetColorAnyText();
		Assert.Equal(Color.red, text.color);

		var tip = new GameObject("Tip").AddComponent<BoundTooltipItem>();
		Assert.False(tip.IsActive);
		SceneKit.Child(tip.gameObject, "Text", Vector3.zero).AddComponent<Text>();
		tip.TooltipText = tip.GetComponentInChildren<Text>(true);
		tip.ShowTooltip("Ammo", new Vector3(1, 2, 0));
		Assert.True(tip.IsActive);
		Assert.Equal("Ammo", tip.TooltipText.text);
		Assert.Same(tip, BoundTooltipItem.Instance);

		var accordion = new GameObject("Accordion").AddComponent<Accordion>();
		Assert.NotNull(accordion.GetComponent<ToggleGroup>());

		var lamp = new GameObject("Lamp");
		lamp.AddComponent<Light>().intensity = 2;
		lamp.AddComponent<LightFlicker>();
		var seen = new HashSet<float>();
		for (int i = 0; i < 20; i++) {
			Host.Step();
			Assert.InRange(lamp.GetComponent<Light>().intensity, 1.5f, 2f);
			seen.Add(lamp.GetComponent<Light>().intensity);
		}
		Assert.True(seen.Count > 5);
	}
}
