using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests
{
	static Button Button(GameObject parent, string name)
	{
		var go = SceneKit.Child(parent, name, Vector3.zero);
		go.AddComponent<Image>();
		return go.AddComponent<Button>();
	}

	static Text Text(GameObject parent, string name)
	{
		return SceneKit.Child(parent, name, Vector3.zero).AddComponent<Text>();
	}

	/// <summary>The quest system with one quest, the quest HUD, the dialog prefab and the ads service.</summary>
	static QuestUI Hud(out BaseQuest quest, float time = 0)
	{
		var dialog = SceneKit.Prefab<GTADialogWindow>("GTADialogWindow", (go, d) => {
			go.AddComponent<Canvas>();
			d.acceptButton = Button(go, "Accept");
			d.discardButton = Button(go, "Discard");
			d.titleText = Text(go, "Title");
			d.descrText = Text(go, "Descr");
			d.goldText = Text(go, "Gold");
			d.expText = Text(go, "Exp");
		});
		new GameObject("Ads").AddComponent<AdsManager>();
		var system = new GameObject("Quests");
		system.SetActive(false);
		quest = SceneKit.Child(system, "Quest", Vector3.zero).AddComponent<BaseQuest>();
		quest.questName = "Delivery";
		quest.description = "Bring the car";
		quest.beginText = "Go!";
		quest.endingText = "Well done";
		quest.goldAward = 300;
		quest.xpAward = 20;
		quest.time = time;
		quest.gameObject.SetActive(false);
		var questSystem = system.AddComponent<GTAQuestSystem>();
		questSystem.waitTime = 3;
		questSystem.quests.Add(quest);
		system.SetActive(true);
		var hud = new GameObject("HUD");
		hud.SetActive(false);
		var ui = hud.AddComponent<QuestUI>();
		ui.questButton = Button(hud, "Quest");
		SceneKit.Set(ui, "_subQuestButton", Button(hud, "SubQuest"));
		ui.infoButton = Button(hud, "Info");
		SceneKit.Set(ui, "_subInfoButton", Button(hud, "SubInfo"));
		ui.waitButton = Button(hud, "Wait");
		ui.waitTimerText = Text(hud, "WaitTimer");
		ui.enemyText = Text(hud, "Enemies");
		ui.timeText = Text(hud, "Time");
		ui.doneText = Text(hud, "Done");
		hud.SetActive(true);
		return ui;
	}

	static string[] Notifications()
	{
		return Object.FindObjectsOfType<UINotification>().Select(n => n.text.text).ToArray();
	}

	[Fact]
	public void OfferedQuestIsAcceptedInItsDialogAndCompletionPays()
	{
		Scene.New();
		var ui = Hud(out var quest);
		Host.Step(10);
		Assert.Equal("00 : 02", ui.waitTimerText.text);
		Assert.False(ui.questButton.gameObject.activeSelf);
		Host.Step(150);
		Assert.True(ui.questButton.gameObject.activeSelf);

		ui.QuestButton_OnClick();
		var dialog = Object.FindObjectOfType<GTADialogWindow>();
		Assert.Equal("Delivery", dialog.titleText.text);
		Assert.Equal("Bring the car", dialog.descrText.text);
		Assert.Equal("300", dialog.goldText.text);
		Assert.Equal("20", dialog.expText.text);
		Assert.Equal(0f, Time.timeScale);
		dialog.acceptButton.onClick.Invoke();
		Host.Step();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(dialog);
		Assert.True(quest.gameObject.activeSelf);
		Assert.True(ui.infoButton.gameObject.activeSelf);
		Assert.False(ui.questButton.gameObject.activeSelf);
		Assert.Equal("Go!", ui.doneText.text);

		new GameObject("Complete").AddComponent<CompleteBaseQuest>().Complete(true);
		Assert.Contains("Quest completed", Notifications());
		var shown = Object.FindObjectsOfType<UINotification>().Select(n => n.GetComponent<Canvas>()).ToList();
		Assert.Equal("Well done", ui.doneText.text);
		Assert.Equal(1, AdsManager.Instance.interstitialsShown);
		Assert.Equal(300, AchievementsManager.CurrentGold);
		Assert.False(quest.gameObject.activeSelf);
		Assert.False(ui.infoButton.gameObject.activeSelf);
		Host.Step(200);
		Assert.Empty(Notifications());
		var listed = (System.Collections.IList)typeof(UIManager).GetField("_canvases", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		Assert.DoesNotContain(listed.Cast<object>(), c => shown.Any(n => ReferenceEquals(n, c)));
		Assert.False(ui.doneText.gameObject.activeSelf);
		Assert.False(ui.questButton.gameObject.activeSelf);
	}

	[Fact]
	public void DeclinedOfferHidesUntilTheNextOne()
	{
		Scene.New();
		var ui = Hud(out var quest);
		Host.Step(160);
		ui.QuestButton_OnClick();
		Object.FindObjectOfType<GTADialogWindow>().discardButton.onClick.Invoke();
		Host.Step();
		Assert.False(ui.questButton.gameObject.activeSelf);
		Assert.False(quest.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Host.Step(160);
		Assert.True(ui.questButton.gameObject.activeSelf);
	}

	[Fact]
	public void TimedQuestFailsWhenItsTimeRunsOut()
	{
		Scene.New();
		var ui = Hud(out var quest, 2);
		new GameObject("Notice").AddComponent<IsQuestCompleteShowNotification>();
		Host.Step(160);
		ui.QuestButton_OnClick();
		Object.FindObjectOfType<GTADialogWindow>().acceptButton.onClick.Invoke();
		Host.Step(2);
		Assert.True(ui.timeText.gameObject.activeSelf);
		Assert.Equal("Time left : 00 : 01", ui.timeText.text);
		Host.Step(100);
		Assert.Contains("Quest failed", Notifications());
		Assert.Contains("quest_main_04_bomb", Notifications());
		Assert.Equal(0, AchievementsManager.CurrentGold);
		Assert.False(ui.timeText.gameObject.activeSelf);
		Host.Step(160);
		Assert.True(ui.questButton.gameObject.activeSelf);
	}

	[Fact]
	public void EnemiesOfAQuestCountDownAndTheLastOneCompletesIt()
	{
		Scene.New();
		var ui = Hud(out var quest);
		var enemy = Scene.Npc(new Vector3(5, 0, 5));
		quest.enemies.Add(enemy.GetComponent<CharLife>());
		Host.Step(160);
		ui.QuestButton_OnClick();
		Object.FindObjectOfType<GTADialogWindow>().acceptButton.onClick.Invoke();
		Host.Step(2);
		Assert.Equal("Enemies left : 1", ui.enemyText.text);
		enemy.GetComponent<CharLife>().TakeDamage(100);
		Host.Step();
		Assert.Contains("Quest completed", Notifications());
	}
}
