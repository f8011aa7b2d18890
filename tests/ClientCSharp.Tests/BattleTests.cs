/*
 * Plays two-player matches from start to finish. The hero is seeded in the server's state, logged
 * in and sent through the GUI to create a room, and a raw protocol player, bob, joins before the
 * tests press keys or send raw requests. Results are checked on three sides: the server's Battle
 * and Fighter objects, the packets bob receives, and the client's MainGame agents. HeroInRoom must
 * run before StartBattle, which depends on the room it leaves open. BestPower searches launch
 * powers with StandInServer.Fly, the flight the server itself computes, so throws can be aimed at
 * a fighter.
 */
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;
using B = ProtocolBattle_METHOD;
using M = ProtocolGame_METHOD;

/// <summary>Battles: a room's match from loading to the end, on the stand-in server's battle replies.</summary>
public class BattleTests
{
	/// <summary>The hero (this program, of the level, a bazooka and the given slot/item pairs in his equipment bag, the PC
	/// controls) makes a team room of the name through the GUI; ends in the room.</summary>
	internal static Character HeroInRoom(JobHarness run, int level, string room, int[] items)
	{
		Character hero;
		// The account, the character and the bag are all written inside the state's lock.
		lock (run.Server.State)
		{
			run.Server.State.AddAccount("alice", "secret");
			hero = run.Server.State.AddCharacter(run.Server.State.Accounts["alice"], "Heroalice", 0, level);
			// Bag 1, slot 0 always gets item 201101, and the first test checks that it is the
			// current weapon; a caller can replace it by passing slot 0 in items.
			hero.Bag(1)[0] = run.Server.State.NewItem(201101, 1, 0);
			// Items are flat slot/item pairs, so an even count is needed: { 11, 700009 } puts item
			// 700009 in slot 11, and NewItem is also given the slot.
			for (int i = 0; i < items.Length; i += 2) hero.Bag(1)[items[i]] = run.Server.State.NewItem(items[i + 1], 1, items[i]);
		}
		LoginTests.LogIn(run, "alice", "secret");
		AccountTests.ChooseAndPlay(run, 0);
		// The weapon must be equipped on the client before the control choice and the arena panel
		// are used.
		run.StepUntil(() => PlayerInfomation.Instance.HasWeaponsEquipped(), "the equipped weapon");
		MiscTests.ChoosePcControls(run);	// a character's first entry sets the touch controls
		// ClosePopup(false) turns down the tutorial offer, which only appears on some entries.
		if (AccountTests.PopupText != null) AccountTests.ClosePopup(false);	// the control tutorial's offer
		Assert.Equal(InputController.ControllerType.PC, InputController.controlType);
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_CreateGame"));
		GUI_CreateRoom dlg = null;
		// The lambda assigns dlg as it tests, so the loop ends with the dialog found and active.
		run.StepUntil(() => (dlg = (GUI_CreateRoom)Object.FindObjectOfType(typeof(GUI_CreateRoom))) != null && dlg.gameObject.activeInHierarchy, "the create-room dialog");
		run.Steps(2);
		JobHarness.Field<NGUIInput>(dlg, "m_RoomName").text = room;
		JobHarness.Click(JobHarness.Field<XUIButton>(dlg, "m_startButton"));
		// Both sides must agree: the client shows Room_Panel and the server has given the hero a
		// room.
		run.StepUntil(() => JobHarness.CurrentPanelName == "Room_Panel" && hero.Room != null, "the room");
		return hero;
	}

	/// <summary>The hero (level 10, HeroInRoom) makes a team room, bob (a raw player) joins and is ready, the hero starts;
	/// both load the map and the match begins. Ends on the hero's first turn.</summary>
	internal static Battle StartBattle(JobHarness run, RoomTests.RawPlayer bob, out Character hero, params int[] items)
	{
		// The hero is level 10 here, which is the level the duel tests depend on.
		hero = HeroInRoom(run, 10, "Duel", items);
		// Bob sends join and ready back to back without waiting for JoinRoomOK, since he is the
		// only other seat.
		bob.Send(ProtocolGame_SendRequest.JoinRoom(hero.Room.Id, string.Empty));
		bob.Send(ProtocolGame_SendRequest.RoomReady());
		run.StepUntil(() => PlayerInfomation.Instance.RoomPlayerCount == 2 && PlayerInfomation.Instance.RoomStatus.AllPlayersAreReady, "bob ready");
		run.Steps(2);
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_InRoomPanel>("Room_Panel"), "m_GoButton"));
		// Bob must see OnCombatStart before ImReady; the match starts only after every player has
		// loaded.
		bob.WaitFor(M.uMethodID_OnCombatStart);
		bob.Send(ProtocolBattle_SendRequest.ImReady());
		// Returns once the client has started the game and has a current player, so each test
		// begins on the hero's turn.
		run.StepUntil(() => MainGame.Instance != null && MainGame.Instance.GameStart && MainGame.Instance.cur_player != null, "the first turn");
		run.Steps(2);
		return hero.Battle;
	}

	static Agent Mine { get { return MainGame.Instance.minePlayer; } }

	[Fact]
	public void TheMatchBeginsWhenEveryoneHasLoadedTheMap()
	{
		using (JobHarness run = new JobHarness())
		using (RoomTests.RawPlayer bob = new RoomTests.RawPlayer(run, "bob"))
		{
			Character hero;
			Battle battle = StartBattle(run, bob, out hero);
			Assert.Equal(2, MainGame.Instance.targets.Count);
			Assert.Same(Mine, MainGame.Instance.cur_player);	// seat 0 has the least delay
			Assert.True(Mine.IsControllable());
			Fighter me = battle.Fighters[0];
			Assert.Equal(me.Id, Mine.id);
			Assert.Equal(me.MaxHp, (int)Mine.health);
			Assert.Equal(1, MainGame.Instance.CurRound);
			Assert.Equal(battle.Wind, (int)MainGame.Instance.wind);
			// If the hero is on team 0, bob's teamId must be 1; otherwise the expected value
			// becomes -1 and the assert fails, so this checks both teams at once.
			Assert.Equal(1, Mine.teamId == 0 ? MainGame.Instance.targets.Find(a => a != Mine).teamId : -1);
			Assert.Equal(201101, Mine.wm.GetCurrentWeapon().WeaponData.Id);
		}
	}

	/// <summary>Holds a key (or the fire button) for some frames, then lets go.</summary>
	internal static void Hold(JobHarness run, KeyCode key, int frames, string button = null)
	{
		// A button name takes precedence over the key, so callers pass KeyCode.None when they
		// press a button.
		if (button != null) Input.SetButton(button, true); else Input.SetKey(key, true);
		run.Steps(frames);
		if (button != null) Input.SetButton(button, false); else Input.SetKey(key, false);
		// Two more frames pass after release so the client can act on the key-up before the caller
		// checks anything.
		run.Steps(2);
	}

	[Fact]
	public void ATurnMovesAimsAndFiresAShotThatCutsTheGround()
	{
		using (JobHarness run = new JobHarness())
		using (RoomTests.RawPlayer bob = new RoomTests.RawPlayer(run, "bob"))
		{
			Character hero;
			Battle battle = StartBattle(run, bob, out hero, 0, 203101);	// the crafted epic cannon as main weapon
			Assert.Equal(203101, Mine.wm.GetCurrentWeapon().WeaponData.Id);
			Fighter me = battle.Fighters[0];
			float startX = Mine.transform.position.x;
			// The terrain's point count is saved so the crater can later be detected as a change
			// in the polygon.
			int points = MainGame.Instance.terrains[0].GetPoly().getNumPoints();

			Hold(run, KeyCode.D, 10);	// walk right: the server takes the position and charges the AP
			Packet moved = bob.WaitFor(B.uMethodID_AgentPosition);
			Assert.Equal(me.Id, moved.ReadUshort());
			// Action points start at 100, so a value below that shows the server has charged for
			// the walk.
			run.StepUntil(() => me.Ap < 100 && !me.Moving, "the move");
			Assert.True(Mine.transform.position.x > startX + 1f);
			// Client and server positions must agree to two decimals once the move has settled.
			Assert.Equal(Mine.transform.position.x, me.Pos.x, 2);
			Assert.InRange(Mine.ActionPoint, me.Ap - 1f, me.Ap + 1f);

			Hold(run, KeyCode.W, 6);	// aim up
			Assert.Equal(me.Id, bob.WaitFor(B.uMethodID_AgentSetShootAngle).ReadUshort());
			// Several angle packets can be sent while the key is held, so the test waits until the
			// server holds the client's last angle.
			run.StepUntil(() => me.Angle == ((Player)Mine).CurAimAngle, "the last angle");
			Assert.True(me.Angle > 0f);

			Hold(run, KeyCode.None, 20, "Jump");	// charge, then release to fire
			bob.WaitFor(B.uMethodID_AgentStartCharging);
			Packet shot = bob.WaitFor(B.uMethodID_AgentShoot);
			Assert.Equal(me.Id, shot.ReadUshort());
			Packet burst = bob.WaitFor(B.uMethodID_BulletExplode);
			burst.ReadUshort();
			// The explosion packet carries the bullet id first, then x and y; the server's single
			// crater must have this x.
			Vector2 at = new Vector2(burst.ReadFloat(), burst.ReadFloat());
			Assert.Single(battle.Craters);
			Assert.Equal(at.x, battle.Craters[0][0]);
			run.StepUntil(() => MainGame.Instance.cur_player != null && MainGame.Instance.cur_player != Mine, "bob's turn");
			Assert.Empty(MainGame.Instance.bullets);
			Assert.NotEqual(points, MainGame.Instance.terrains[0].GetPoly().getNumPoints());
			Assert.Same(battle.Fighters[1], battle.Current);
			// Acting raises the hero's delay above bob's, and the least delay plays next, which is
			// why bob now has the turn.
			Assert.True(me.Delay > battle.Fighters[1].Delay);
		}
	}

	/// <summary>The shot power whose flight (the server's own) lands nearest the target.</summary>
	internal static float BestPower(JobHarness run, Battle battle, Fighter shooter, Fighter target, Vector2 from, Vector2 dir)
	{
		// A brute-force search runs powers from 0.3 to 1.0 in steps of 0.002, about 350 simulated
		// flights. The first flight always beats float.MaxValue, so the initial 1f is replaced.
		float best = 1f, miss = float.MaxValue;
		// The state is locked for the whole search because Fly reads the live battle.
		lock (run.Server.State)
			for (float power = 0.3f; power <= 1f; power += 0.002f)
			{
				List<Vector2> path = new List<Vector2>();
				StandInServer.Fly(battle, shooter, from, dir * (shooter.Gun.Speed * power), shooter.Gun.BulletTime, path);
				// Each flight's last point is measured against one unit above the target's
				// position.
				float d = (path[path.Count - 1] - target.Pos - new Vector2(0f, 1f)).magnitude;
				if (d < miss) { miss = d; best = power; }
			}
		return best;
	}

	/// <summary>Bob, on his turn, throws at the hero: the power that lands nearest the hero on the server's own flight.</summary>
	static void BobThrowsAtTheHero(JobHarness run, RoomTests.RawPlayer bob, Battle battle)
	{
		Fighter me = battle.Fighters[0], him = battle.Fighters[1];
		run.StepUntil(() => battle.Current == him, "bob's turn");
		// Bob fires from half a unit left of and one unit above his position, at 45 degrees up and
		// to the left, so this only works while the hero stands to his left.
		Vector2 from = him.Pos + new Vector2(-0.5f, 1f), dir = new Vector2(-1f, 1f).normalized;
		float best = BestPower(run, battle, him, me, from, dir);
		int turn = battle.Turn;
		bob.Send(ProtocolBattle_SendRequest.AgentTryShoot(from, dir, best));
		// The throw counts as done when the turn advances, or when the hit ends the match.
		run.StepUntil(() => battle.Turn != turn || battle.Over, "bob's shot");
	}

	[Fact]
	public void HitsCostHealthAndTheLastHitEndsTheMatchWithRewards()
	{
		using (JobHarness run = new JobHarness())
		using (RoomTests.RawPlayer bob = new RoomTests.RawPlayer(run, "bob"))
		{
			Character hero;
			Battle battle = StartBattle(run, bob, out hero);
			// Shorter simulation steps make the flights resolve quickly enough for a full match to
			// fit in one test.
			run.Server.State.ShotStepSeconds = 0.005;
			Fighter me = battle.Fighters[0];
			uint coins = hero.Coin;
			int hits = 0;
			while (!battle.Over)
			{
				if (battle.Current == me)
				{
					int turn = battle.Turn;
					run.StepUntil(() => Mine.IsControllable(), "the hero's turn");
					// The hero never attacks, so bob's throws are the only damage in this match.
					Hold(run, KeyCode.F2, 1);	// the hero skips his turn (the least delay plays next)
					run.StepUntil(() => battle.Turn != turn, "the skip");
					continue;
				}
				int hp = me.Hp;
				BobThrowsAtTheHero(run, bob, battle);
				Assert.True(me.Hp < hp);
				run.StepUntil(() => (int)Mine.health == me.Hp, "the hit on the hero");
				hits++;
			}
			// Ceiling division of MaxHp by 30: MaxHp 100 gives (100+29)/30 = 4, the fewest hits
			// that can bring down the hero.
			Assert.True(hits >= (me.MaxHp + 29) / 30);	// the bazooka's 30 at most (a direct hit)
			GUI_MatchEnd dlg = null;
			run.StepUntil(() => (dlg = (GUI_MatchEnd)Object.FindObjectOfType(typeof(GUI_MatchEnd))) != null && dlg.gameObject.activeInHierarchy, "the match-end dialog");
			Assert.Contains(Mine, PlayerInfomation.Instance.MatchEndLosers);
			Assert.Equal(15, PlayerInfomation.Instance.GainExp);
			// The loser still gains 15 experience and 30 coins, and the client's money must match
			// the server's.
			Assert.Equal(hero.Coin, coins + 30);
			Assert.Equal(1, hero.Lose);
			run.StepUntil(() => JobHarness.CurrentPanelName == "Room_Panel" && MainGame.Instance == null, "back in the room");
			Assert.Equal(ERoomState.eRoomState_Idle, hero.Room.State);
			Assert.Equal(hero.Coin, PlayerInfomation.Instance.MoneyInfo.coin);
		}
	}

	[Fact]
	public void QuittingARunningMatchLeavesTheRoomAndTheOtherTeamWins()
	{
		using (JobHarness run = new JobHarness())
		using (RoomTests.RawPlayer bob = new RoomTests.RawPlayer(run, "bob"))
		{
			Character hero;
			Battle battle = StartBattle(run, bob, out hero);
			Hold(run, KeyCode.Escape, 1);
			GUI_GamePopupMenu menu = null;
			run.StepUntil(() => (menu = (GUI_GamePopupMenu)Object.FindObjectOfType(typeof(GUI_GamePopupMenu))) != null && MainGame.Instance.GamePaused, "the in-game menu");
			JobHarness.Click(JobHarness.Field<XUIButton>(menu, "m_QuitButton"));
			run.StepUntil(() => AccountTests.PopupText != null, "the quit question");
			AccountTests.ClosePopup(true);
			// The quitter is announced as inactive by id before GameFinish names the winning team.
			Packet gone = bob.WaitFor(B.uMethodID_AgentSetActive);
			Assert.Equal(battle.Fighters[0].Id, gone.ReadUshort());
			Packet end = bob.WaitFor(B.uMethodID_GameFinish);
			Assert.Equal(1, end.ReadByte());	// bob's team
			Assert.Equal(1, end.ReadInt8());	// bob won
			run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel" && MainGame.Instance == null, "back in the lobby");
			Assert.Null(hero.Room);
			Assert.Equal(1, hero.Runaway);
			Assert.True(battle.Over);
		}
	}

	[Fact]
	public void TheHeroSwitchesWeaponAndPlaysADelayCard()
	{
		using (JobHarness run = new JobHarness())
		using (RoomTests.RawPlayer bob = new RoomTests.RawPlayer(run, "bob"))
		{
			Character hero;
			Battle battle = StartBattle(run, bob, out hero, 1, 202101, 11, 700009);	// a crossbow, a delay card in card slot 0
			Fighter me = battle.Fighters[0], him = battle.Fighters[1];
			Hold(run, KeyCode.Tab, 1);
			Packet chosen;
			// Weapon picks from the match start arrive first. The || operator skips the index read
			// when the id differs, so only the hero's pick of index 1 ends the loop.
			while ((chosen = bob.WaitFor(B.uMethodID_AgentSelectWeapon)).ReadUshort() != me.Id || chosen.ReadInt8() != 1) { }	// past the start's picks
			run.StepUntil(() => Mine.wm.CurrentWeaponIndex == 1, "the crossbow in hand");
			Assert.Equal(202101, Mine.wm.GetCurrentWeapon().WeaponData.Id);

			float delay = him.Delay;
			Hold(run, (KeyCode)'1', 1);	// card slot 0
			Packet used = bob.WaitFor(B.uMethodID_AgentUseCard);
			Assert.Equal(me.Id, used.ReadUshort());
			Assert.Equal(0, used.ReadInt8());
			Assert.Equal(9, used.ReadInt8());
			// The delay card adds 30 to bob's delay, 0.3 of a 100-point turn.
			Assert.Equal(delay + 30f, him.Delay, 3);	// Param 0.3 of a turn
			run.StepUntil(() => !MenuObject.Instance.GetCurrentEquipmentList().Exists(i => i.slot == 11), "the used-up card gone");
			Assert.False(hero.Bag(1).ContainsKey(11));
			Assert.True(((Player)Mine).itemUsed);
			// The card is used up and itemUsed is set, so the second press sends nothing and the
			// turn stays with the hero.
			Hold(run, (KeyCode)'1', 1);	// no second card this turn (and none left): nothing is sent
			Assert.Same(me, battle.Current);
		}
	}

	[Fact]
	public void OutOfTurnRequestsAreIgnoredAndAMoveBeyondTheActionPointsIsCutShort()
	{
		using (JobHarness run = new JobHarness())
		using (RoomTests.RawPlayer bob = new RoomTests.RawPlayer(run, "bob"))
		{
			Character hero;
			Battle battle = StartBattle(run, bob, out hero);
			Fighter me = battle.Fighters[0], him = battle.Fighters[1];
			Vector2 at = him.Pos;
			// All three of bob's requests arrive on the hero's turn. His position, the current
			// fighter and NextBullet (still 1, so no bullet was made) prove they were dropped.
			bob.Send(ProtocolBattle_SendRequest.AgentTryMove(at - new Vector2(5f, 0f), 2));
			bob.Send(ProtocolBattle_SendRequest.AgentTryShoot(at + new Vector2(0f, 1f), new Vector2(-1f, 1f), 1f));
			bob.Send(ProtocolBattle_SendRequest.AgentSkip());
			run.Steps(10);
			Assert.Equal(at, him.Pos);
			Assert.Same(me, battle.Current);
			Assert.Equal(1, battle.NextBullet);

			Hold(run, KeyCode.F2, 1);
			run.StepUntil(() => battle.Current == him, "bob's turn");
			// At 10 AP per unit, 100 AP covers 10 of the 25 units asked, so the server stops bob
			// at at.x - 10.
			bob.Send(ProtocolBattle_SendRequest.AgentTryMove(at - new Vector2(25f, 0f), 2));	// 250 AP of walking with 100
			Packet back;
			// Position packets for other fighters are skipped until one carries bob's id.
			while ((back = bob.WaitFor(B.uMethodID_AgentPosition)).ReadUshort() != him.Id) { }	// bob is put back where his AP ran out
			Assert.Equal(at.x - 10f, back.ReadFloat(), 3);
			Agent bobs = MainGame.Instance.targets.Find(a => a.id == him.Id);
			run.StepUntil(() => Mathf.Abs(bobs.transform.position.x - (at.x - 10f)) < 0.01f && bobs.ActionPoint == 0f, "bob at the cut point");
		}
	}

	[Fact]
	public void TheWindCarriesABulletAlongItsLaunchDirection()
	{
		// Fly is called directly on bare Battle objects with no shooter. Both shots start at (-30,
		// 1), fly at speed 20 at 45 degrees for 5 seconds, and differ only in wind 4.
		Battle calm = new Battle(), windy = new Battle { Wind = 4 };
		Vector2 from = new Vector2(-30f, 1f), vel = new Vector2(1f, 1f).normalized * 20f;
		List<Vector2> still = new List<Vector2>(), blown = new List<Vector2>();
		StandInServer.Fly(calm, null, from, vel, 5f, still);
		StandInServer.Fly(windy, null, from, vel, 5f, blown);
		Assert.Equal(0f, still[still.Count - 1].y, 1);	// both land on the ground
		Assert.True(blown[blown.Count - 1].x > still[still.Count - 1].x + 1f);
	}
}
