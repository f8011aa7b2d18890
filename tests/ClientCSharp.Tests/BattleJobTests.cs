using GameServer;
using UnityEngine;
using Xunit;
using B = ProtocolBattle_METHOD;
using M = ProtocolGame_METHOD;

/// <summary>Battles, the rest: the teleport and revive cards, weather, ground objects (the coins of the fallen),
/// team experience, achievements, ghosts.</summary>
public class BattleJobTests
{
	static Agent Mine { get { return MainGame.Instance.minePlayer; } }

	/// <summary>As BattleTests.StartBattle with four: the hero (level 2, the given slot/item pairs) makes a team room (HeroInRoom),
	/// bob joins the other team, carol the hero's, dave bob's (all level 1); the match begins on the hero's turn.</summary>
	static Battle StartParty(JobHarness run, RoomTests.RawPlayer[] raws, out Character hero, params int[] items)
	{
		lock (run.Server.State)
		{
			run.Server.State.ShotDelaySeconds = 0.05;
			run.Server.State.ShotStepSeconds = 0.005;
		}
		hero = BattleTests.HeroInRoom(run, 2, "Trio", items);
		foreach (RoomTests.RawPlayer p in raws)
		{
			p.Send(ProtocolGame_SendRequest.JoinRoom(hero.Room.Id, string.Empty));
			p.WaitFor(M.uMethodID_JoinRoomOK);	// one at a time, so the seats (and fighters) follow this order
			p.Send(ProtocolGame_SendRequest.RoomReady());
		}
		run.StepUntil(() => PlayerInfomation.Instance.RoomPlayerCount == 4 && PlayerInfomation.Instance.RoomStatus.AllPlayersAreReady, "all ready");
		run.Steps(2);
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_InRoomPanel>("Room_Panel"), "m_GoButton"));
		foreach (RoomTests.RawPlayer p in raws)
		{
			p.WaitFor(M.uMethodID_OnCombatStart);
			p.Send(ProtocolBattle_SendRequest.ImReady());
		}
		run.StepUntil(() => MainGame.Instance != null && MainGame.Instance.GameStart && MainGame.Instance.cur_player != null, "the first turn");
		run.Steps(2);
		return hero.Battle;
	}

	/// <summary>Turns pass until the target falls: the hero and those not shooting skip, the shooter throws at the
	/// target with the power that lands nearest it on the server's own flight. Returns the rounds that had fog.</summary>
	static int PlayUntilFallen(JobHarness run, Battle battle, Fighter shooter, RoomTests.RawPlayer raw, Fighter target, RoomTests.RawPlayer[] others)
	{
		int foggy = 0, round = 0;
		while (target.Hp > 0)
		{
			int turn = battle.Turn;
			Fighter now = battle.Current;
			if (now == shooter)
			{
				Vector2 from = shooter.Pos + new Vector2(0.5f * System.Math.Sign(target.Pos.x - shooter.Pos.x), 1f);
				Vector2 dir = new Vector2(System.Math.Sign(target.Pos.x - shooter.Pos.x), 1f).normalized;
				raw.Send(ProtocolBattle_SendRequest.AgentTryShoot(from, dir, BattleTests.BestPower(run, battle, shooter, target, from, dir)));
			}
			else if (now.Client.Character == battle.Fighters[0].Character)
			{
				run.StepUntil(() => Mine.IsControllable(), "the hero's turn");
				BattleTests.Hold(run, KeyCode.F2, 1);
			}
			else System.Array.Find(others, o => o.Character == now.Character).Send(ProtocolBattle_SendRequest.AgentSkip());
			run.StepUntil(() => battle.Turn != turn || battle.Over, "the turn");
			run.StepUntil(() => MainGame.Instance == null || MainGame.Instance.Fog == battle.Fog, "the weather");
			if (battle.Fog && battle.Round != round) foggy++;
			round = battle.Round;
		}
		return foggy;
	}

	static Agent AgentOf(Fighter f) { return MainGame.Instance.targets.Find(a => a.id == f.Id); }

	[Fact]
	public void AFallenHeroComesBackWithHisReviveCard()
	{
		using (JobHarness run = new JobHarness())
		using (RoomTests.RawPlayer bob = new RoomTests.RawPlayer(run, "bob", 1))
		using (RoomTests.RawPlayer carol = new RoomTests.RawPlayer(run, "carol", 1))
		using (RoomTests.RawPlayer dave = new RoomTests.RawPlayer(run, "dave", 1))
		{
			RoomTests.RawPlayer[] raws = { bob, carol, dave };
			Character hero;
			Battle battle = StartParty(run, raws, out hero, 11, 700012);	// a revive card in card slot 0
			Fighter me = battle.Fighters[0], him = battle.Fighters[1];
			Assert.Equal(me.Team, battle.Fighters[2].Team);
			int foggy = PlayUntilFallen(run, battle, him, bob, me, raws);
			Assert.True(foggy > 0);	// every third round
			Assert.False(battle.Over);	// carol stands
			// The fall: bob's kill achievement, a field shake, and a coin for the ghosts where the hero fell.
			run.StepUntil(() => (AgentOf(him).AchExpFlag & 1 << 6) != 0, "bob's achievement");
			run.StepUntil(() => MainGame.Instance.groundObj.Exists(g => g is Coin), "the coin");
			Packet weather;
			while ((weather = bob.WaitFor(B.uMethodID_WeatherChange)).ReadInt8() != 4) { }	// past the fog; 4 shakes the field
			Assert.Equal(me.Pos.x, MainGame.Instance.groundObj.Find(g => g is Coin).mTrans.position.x, 2);

			run.StepUntil(() => AccountTests.PopupText == Localization.instance.Get("Confirm_Revive"), "the revive question");
			AccountTests.ClosePopup(true);
			Packet used = bob.WaitFor(B.uMethodID_AgentUseCard);
			Assert.Equal(me.Id, used.ReadUshort());
			used.ReadInt8();
			Assert.Equal(12, used.ReadInt8());
			run.StepUntil(() => me.Hp == (int)System.Math.Round(me.MaxHp * 0.5f), "half his health back");	// set on the server just after the card's broadcast
			run.StepUntil(() => (int)Mine.health == me.Hp, "the hero back on his feet");
			run.StepUntil(() => !MenuObject.Instance.GetCurrentEquipmentList().Exists(i => i.slot == 11), "the used-up card gone");
			Assert.False(Mine.GetComponent<Player>().MyGhost.gameObject.activeSelf);
			bob.Send(ProtocolBattle_SendRequest.AgentTryUseCard(0));	// bob has no card: nothing happens
			run.Steps(5);
			Assert.Equal((int)System.Math.Round(me.MaxHp * 0.5f), me.Hp);
		}
	}

	[Fact]
	public void TheFallenHerosGhostActsAndPicksUpTheCoinAndHisTeamGetsTheExperience()
	{
		using (JobHarness run = new JobHarness())
		using (RoomTests.RawPlayer bob = new RoomTests.RawPlayer(run, "bob", 1))
		using (RoomTests.RawPlayer carol = new RoomTests.RawPlayer(run, "carol", 1))
		using (RoomTests.RawPlayer dave = new RoomTests.RawPlayer(run, "dave", 1))
		{
			RoomTests.RawPlayer[] raws = { bob, carol, dave };
			Character hero;
			Battle battle = StartParty(run, raws, out hero);
			Fighter me = battle.Fighters[0], him = battle.Fighters[1], her = battle.Fighters[2];
			PlayUntilFallen(run, battle, him, bob, me, raws);
			Ghost ghost = Mine.GetComponent<Player>().MyGhost;
			run.StepUntil(() => ghost.gameObject.activeSelf && MainGame.Instance.groundObj.Exists(g => g is Coin && g.gameObject.activeSelf), "the ghost and its coin");
			run.Steps(5);

			BattleTests.Hold(run, KeyCode.None, 1, "Jump");	// an emote the others see
			Packet acted = bob.WaitFor(B.uMethodID_AgentGhostAction);
			Assert.Equal(me.Id, acted.ReadUshort());
			uint coins = hero.Coin;
			run.Steps(80);	// the emote holds the ghost still
			BattleTests.Hold(run, KeyCode.D, 3);	// the ghost drifts over the coin and takes it
			run.StepUntil(() => hero.Coin == coins + 10, "the coin taken");
			Packet gone = bob.WaitFor(B.uMethodID_GroundObjectDestroy);
			run.StepUntil(() => MainGame.Instance.groundObj.Count == 0 && PlayerInfomation.Instance.MoneyInfo.coin == hero.Coin, "the coin gone");
			Assert.Empty(battle.Coins);
			bob.Send(ProtocolBattle_SendRequest.TryGhostAction(new Vector3(me.Pos.x, 0.9f, 0f), 180f, 10));	// bob stands: no ghost
			run.Steps(5);
			Assert.Equal(coins + 10, hero.Coin);

			// Carol brings bob down: the hero's team shares the experience (10 for a level-1 fall, halved for two).
			PlayUntilFallen(run, battle, her, carol, him, raws);
			run.StepUntil(() => System.Array.Exists(Object.FindObjectsOfType(typeof(FloatNum)), f => ((FloatNum)f).Text == "Exp +5"), "the team's experience");
			run.StepUntil(() => (AgentOf(her).AchExpFlag & 1 << 6) != 0, "carol's achievement");
		}
	}

	[Fact]
	public void ATeleportCardMovesTheHeroToTheSpotHeAimsAt()
	{
		using (JobHarness run = new JobHarness())
		using (RoomTests.RawPlayer bob = new RoomTests.RawPlayer(run, "bob"))
		{
			Character hero;
			Battle battle = BattleTests.StartBattle(run, bob, out hero, 11, 700001);	// a teleport card in card slot 0
			Fighter me = battle.Fighters[0];
			BattleTests.Hold(run, (KeyCode)'1', 1);
			Assert.True(((Player)Mine).teleportControl);
			Vector3 spot = new Vector3(me.Pos.x + 8f, 1f, 0f);
			Input.SetMousePosition(GameCamera.main.WorldToScreenPoint(new Vector3(spot.x, spot.y, 0f)));
			BattleTests.Hold(run, KeyCode.None, 1, "Fire1");
			Packet used = bob.WaitFor(B.uMethodID_AgentUseCard);
			Assert.Equal(me.Id, used.ReadUshort());
			used.ReadInt8();
			Assert.Equal(5, used.ReadInt8());
			Vector3 aimed = JobHarness.Field<Vector3>(Mine, "teleportPosition");	// where the cursor pointed on the ground's plane
			Assert.Equal(aimed.x, me.Pos.x, 2);
			run.StepUntil(() => Mathf.Abs(Mine.transform.position.x - aimed.x) < 0.05f, "the hero at the spot");
			run.StepUntil(() => battle.Current == battle.Fighters[1], "bob's turn");	// a teleport ends the turn
			Assert.False(hero.Bag(1).ContainsKey(11));
		}
	}
}
