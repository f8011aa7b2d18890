using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Battles against the map's monsters (PvE) and training matches.</summary>
public class PveBattleTests
{
	/// <summary>The hero (in the lobby) makes a PvE room (the map, Goblin Cave by default) and starts; ends on the first
	/// turn. Turns run out after a second where turnSeconds says so.</summary>
	internal static Battle PlayCave(JobHarness run, Character hero, string map = null, int mapId = 101, int turnSeconds = 1)
	{
		if (turnSeconds > 0) lock (run.Server.State) run.Server.State.TurnSeconds = turnSeconds;
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_CreateGame"));
		GUI_CreateRoom dlg = null;
		run.StepUntil(() => (dlg = (GUI_CreateRoom)Object.FindObjectOfType(typeof(GUI_CreateRoom))) != null && dlg.gameObject.activeInHierarchy, "the create-room dialog");
		run.Steps(2);
		JobHarness.Click(JobHarness.Field<NGUICheckbox>(dlg, "m_GameModePVE"));
		run.Steps(1);
		GUI_VisualOneStateSwitch maps = JobHarness.Field<GUI_VisualOneStateSwitch>(dlg, "m_RoomMapSwitch");
		for (int i = 0; map != null && i < maps.m_CircularList.Count; i++)
			if (maps.m_CircularList[i] == map) maps.SwitchTo(i);
		JobHarness.Field<NGUIInput>(dlg, "m_RoomName").text = "Cave";
		JobHarness.Click(JobHarness.Field<XUIButton>(dlg, "m_startButton"));
		run.StepUntil(() => JobHarness.CurrentPanelName == "Room_Panel" && hero.Room != null, "the room");
		run.Steps(2);
		Assert.Equal(mapId, hero.Room.MapId);
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_InRoomPanel>("Room_Panel"), "m_GoButton"));
		run.StepUntil(() => MainGame.Instance != null && MainGame.Instance.GameStart && MainGame.Instance.cur_player != null, "the first turn");
		return hero.Battle;
	}

	[Fact]
	public void TheCavesGoblinsSpeakOnTheirTurnAndShoot()
	{
		using (JobHarness run = new JobHarness())
		{
			Character hero = RoomTests.Enter(run);
			List<string> chat = new List<string>();
			MenuObject.Instance.onChatResponse += (type, sender, text) => { if (type.Get() == 10) chat.Add(text); };
			Battle battle = PlayCave(run, hero);
			Assert.Equal(3, MainGame.Instance.targets.Count);
			Fighter goblin = battle.Fighters[1];
			Agent npc = MainGame.Instance.targets.Find(a => a.id == goblin.Id);
			Assert.True(npc is NPC);
			Assert.Equal(0, npc.avatarType);
			Assert.Equal(1, npc.teamId);
			Assert.Equal(130, (int)npc.health);	// 100 + 10 a level of the cave (3)

			// The hero's turn runs out; the goblin says one of its first lines and throws.
			run.StepUntil(() => chat.Count > 0, "the goblin's speech");
			List<string> lines = new List<string>();
			foreach (string text in DataManager.Instance.PVETextData[11].Text) lines.AddRange(text.Split('+'));
			Assert.Contains(chat[0], lines);
			Assert.Same(npc, MainGame.Instance.cur_player);
			run.StepUntil(() => goblin.Shot && battle.Current != goblin, "the goblin's shot");
		}
	}

	[Fact]
	public void WinningAPvEMapOffersItsPostToTheHostPage()
	{
		using (JobHarness run = new JobHarness())
		{
			Character hero = RoomTests.Enter(run);
			Battle battle = PlayCave(run, hero);
			lock (run.Server.State) foreach (Fighter f in battle.Fighters) if (f.Monster >= 0) f.Hp = 0;	// the goblins fall; the hero's turn runs out
			GUI_MatchEnd end = null;
			run.StepUntil(() => (end = (GUI_MatchEnd)Object.FindObjectOfType(typeof(GUI_MatchEnd))) != null && end.gameObject.activeInHierarchy, "the match-end dialog");
			run.Steps(2);
			Assert.Equal(Vector3.one, JobHarness.Field<Transform>(end, "m_PostButtonTransform").localScale);	// the post button shows on a PvE win
			JobHarness.Click(JobHarness.Field<List<XUIButton>>(end, "m_PostPVEButton")[0]);
			Assert.Contains("get_state(3, Heroalice, Goblin Cave, 1)", EngineHost.PageCalls);
		}
	}

	/// <summary>The hero (in the lobby) starts a training match from the quick game; ends on the first turn.</summary>
	static void StartTraining(JobHarness run)
	{
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_QuickGame"));
		GUI_QuickGame quick = null;
		run.StepUntil(() => (quick = (GUI_QuickGame)Object.FindObjectOfType(typeof(GUI_QuickGame))) != null && quick.gameObject.activeInHierarchy, "the quick game");
		run.Steps(2);
		JobHarness.Click(JobHarness.Field<XUIButton>(quick, "m_TrainingBtn"));
		run.StepUntil(() => MainGame.Instance != null && MainGame.Instance.GameStart && MainGame.Instance.cur_player != null, "the first turn");
		run.Steps(2);
	}

	[Fact]
	public void ATrainingMatchStartsAtOnceWithTheTenPracticeWeapons()
	{
		using (JobHarness run = new JobHarness())
		{
			Character hero = RoomTests.Enter(run);
			StartTraining(run);
			Agent mine = MainGame.Instance.minePlayer;
			Fighter me = hero.Battle.Fighters[0];
			Assert.Equal(10, mine.wm.EquipWeapons.Count);
			Assert.Equal(200101, mine.wm.GetCurrentWeapon().WeaponData.Id);
			AccountTests.Tap(JobHarness.Field<UIButton>(GameUI.Instance, "m_ChangeWeaponLeftButton"));	// from the first round to the last
			run.StepUntil(() => mine.wm.GetCurrentWeapon().WeaponData.Id == 201001, "the tenth practice weapon");
			Assert.Equal(9, me.Weapon);
			Assert.Equal(201001, me.Gun.Id);
		}
	}

	[Fact]
	public void TheTrainingRobotShootsOnItsTurn()
	{
		using (JobHarness run = new JobHarness())
		{
			Character hero = RoomTests.Enter(run, 1);
			lock (run.Server.State) run.Server.State.TurnSeconds = 1;
			StartTraining(run);
			Fighter robot = hero.Battle.Fighters[1];
			Agent its = MainGame.Instance.targets.Find(a => a.id == robot.Id);
			run.StepUntil(() => MainGame.Instance.cur_player == its && MainGame.Instance.bullets.Count > 0, "the robot's bullet");	// the hero's turn runs out
			Assert.Equal(200101, its.wm.GetCurrentWeapon().WeaponData.Id);
		}
	}
}
