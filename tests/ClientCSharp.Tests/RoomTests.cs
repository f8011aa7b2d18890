/*
 * Runs the game client through room and matchmaking flows against a server whose state the test
 * can reach directly. Each test builds a JobHarness and enters the world as alice with Enter, then
 * acts through the client's panels. When a second player is needed, a RawPlayer speaks the
 * protocol over its own socket. Waits step the harness until a condition holds. The server's State
 * is shared with the server's thread, so it is changed under a lock on it. RawPlayer.WaitFor drops
 * every frame before the one it takes, so a player's frames must be awaited in arrival order.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;
using M = ProtocolGame_METHOD;

/// <summary>Rooms and matchmaking: create, join from the list, quick game, inside a room.</summary>
public class RoomTests
{
	/// <summary>
	/// Item id put into slot 0 of bag 1 for every test character through ServerState.NewItem.
	/// </summary>
	const int Weapon = 201101;

	/// <summary>A second player on a raw socket: logged in, character chosen (with a weapon); keeps every frame it gets.</summary>
	internal sealed class RawPlayer : IDisposable
	{
		readonly Socket m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		/// <summary>
		/// Every frame received, in arrival order, as the method id and the packet positioned after
		/// that id; the reader thread and WaitFor both use it, so each access locks the list.
		/// </summary>
		readonly List<KeyValuePair<int, Packet>> m_Frames = new List<KeyValuePair<int, Packet>>();
		readonly JobHarness m_Run;
		public readonly Character Character;

		public RawPlayer(JobHarness run, string name, int level = 10)
		{
			m_Run = run;
			Account account;
			// The server thread uses the same State, so the account and character are added under
			// its lock; the fresh token is what the login below presents instead of a password.
			lock (run.Server.State)
			{
				run.Server.State.AddAccount(name, "pw");
				account = run.Server.State.Accounts[name];
				account.Token = ServerState.NewToken();
				Character = run.Server.State.AddCharacter(account, name, 1, level);
				Character.Bag(1)[0] = run.Server.State.NewItem(Weapon, 1, 0);
			}
			m_Socket.Connect("127.0.0.1", run.Server.GamePort);
			// The reader starts before the first send so no reply can arrive unread; as a
			// background thread it does not keep the test process alive.
			new Thread(ReadLoop) { IsBackground = true }.Start();
			Send(ProtocolGame_SendRequest.UserLogin(account.Id.ToString(), new EUserType(), new EClientType(), string.Empty, account.Token));
			Send(ProtocolGame_SendRequest.UserSelectCharacter(Character.Id));
			// Blocks, stepping the harness, until selection is confirmed, so the player is in the
			// world when the constructor returns.
			WaitFor(M.uMethodID_UserSelectCharacterOK);
		}

		/// <summary>
		/// Frame layout read here: a six-byte header whose first four bytes, read by
		/// BitConverter.ToInt32, give the body length, then the body, whose first int is the method
		/// id; the other two header bytes are not used. A socket error, including the one that
		/// closing the socket causes, ends the thread through the empty catch.
		/// </summary>
		void ReadLoop()
		{
			try
			{
				byte[] header = new byte[6];
				while (Read(header))
				{
					byte[] body = new byte[BitConverter.ToInt32(header, 0)];
					// A body cut short means the connection closed mid-frame; the partial frame is
					// dropped and the loop ends.
					if (!Read(body)) return;
					Packet p = new Packet(body);
					// Reading the id advances the packet, so the stored packet starts at the
					// payload callers parse.
					int id = p.ReadInt();
					lock (m_Frames) m_Frames.Add(new KeyValuePair<int, Packet>(id, p));
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Loops because Receive may return fewer bytes than asked; returns false as soon as
		/// Receive returns 0, the peer having closed before the buffer is full.
		/// </summary>
		bool Read(byte[] b)
		{
			for (int n = 0, r; n < b.Length; n += r)
				if ((r = m_Socket.Receive(b, n, b.Length - n, SocketFlags.None)) <= 0) return false;
			return true;
		}

		public void Send(Packet p) { m_Socket.Send(p.ToArray()); }

		/// <summary>Steps the program until this player gets the method, and takes that frame (payload after the id).</summary>
		public Packet WaitFor(int methodId)
		{
			Packet found = null;
			m_Run.StepUntil(() =>
			{
				lock (m_Frames)
				{
					int i = m_Frames.FindIndex(f => f.Key == methodId);
					if (i < 0) return false;
					found = m_Frames[i].Value;
					// Removing through i also discards older frames of other methods: with frames
					// [A, B, A], WaitFor(B) returns B and leaves only the last A.
					m_Frames.RemoveRange(0, i + 1);
					return true;
				}
			}, "method " + methodId + " at " + Character.Name);
			return found;
		}

		/// <summary>
		/// Closing the socket makes the blocked Receive in ReadLoop throw, which ends the reader
		/// thread.
		/// </summary>
		public void Dispose() { m_Socket.Close(); }
	}

	/// <summary>Like AccountTests.EnterWorld, with a weapon in the equipment bag (rooms and quick games need one).</summary>
	internal static Character Enter(JobHarness run, int level = 10)
	{
		Character hero;
		lock (run.Server.State)
		{
			// The local player is always account alice with password secret and character
			// Heroalice; LoginTests.LogIn and ChooseAndPlay(run, 0) then drive the client's own
			// login and character screens.
			run.Server.State.AddAccount("alice", "secret");
			hero = run.Server.State.AddCharacter(run.Server.State.Accounts["alice"], "Heroalice", 0, level);
			hero.Bag(1)[0] = run.Server.State.NewItem(Weapon, 1, 0);
		}
		LoginTests.LogIn(run, "alice", "secret");
		AccountTests.ChooseAndPlay(run, 0);
		// Returns only once the client reports the weapon equipped, the state the room and
		// quick-game flows rely on.
		run.StepUntil(() => PlayerInfomation.Instance.HasWeaponsEquipped(), "the equipped weapon");
		return hero;
	}

	/// <summary>
	/// Both getters look the panel up on each use rather than caching a component.
	/// </summary>
	static GUI_Arena Arena { get { return PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"); } }
	static GUI_InRoomPanel RoomPanel { get { return PanelManagerCtrl.GetPanelComponent<GUI_InRoomPanel>("Room_Panel"); } }

	static T OpenDialog<T>(JobHarness run, string arenaButton, string dialog) where T : Component
	{
		JobHarness.Click(JobHarness.Field<XUIButton>(Arena, arenaButton));
		T d = null;
		// Waits for an active instance of T anywhere in the scene; the dialog text only labels the
		// wait.
		run.StepUntil(() => (d = (T)UnityEngine.Object.FindObjectOfType(typeof(T))) != null && d.gameObject.activeInHierarchy, dialog);
		run.Steps(2);
		return d;
	}

	/// <summary>Fills the create-room dialog (PvP unless pve) and presses Start.</summary>
	static GUI_CreateRoom CreateRoom(JobHarness run, string name, string password, bool pve = false)
	{
		GUI_CreateRoom dlg = OpenDialog<GUI_CreateRoom>(run, "m_CreateGame", "CreateRoom_Dlg");
		// The dialog opens in PvP; ticking the PVE checkbox and stepping once switches the mode
		// before the name and password are set.
		if (pve)
		{
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(dlg, "m_GameModePVE"));
			run.Steps(1);
		}
		JobHarness.Field<NGUIInput>(dlg, "m_RoomName").text = name;
		JobHarness.Field<NGUIInput>(dlg, "m_RoomPassword").text = password;
		JobHarness.Click(JobHarness.Field<XUIButton>(dlg, "m_startButton"));
		// Returns without waiting for the server; callers wait with InRoomWith or for a popup, and
		// reuse the dialog after a refusal.
		return dlg;
	}

	static void InRoomWith(JobHarness run, int players)
	{
		// The count must match exactly, not at least, and the room panel must be the current one.
		run.StepUntil(() => JobHarness.CurrentPanelName == "Room_Panel" && PlayerInfomation.Instance.RoomPlayerCount == players, "the room with " + players);
		run.Steps(2);
	}

	[Fact]
	public void CreatingARoomOpensItWithThePlayerAsMaster()
	{
		using (JobHarness run = new JobHarness())
		{
			Character hero = Enter(run);
			CreateRoom(run, "Duel", "pw");
			InRoomWith(run, 1);

			// The server's Room is reached through the character and compared with the client's
			// view; 8 is the player limit the room gets when no other setting is changed.
			Room room = hero.Room;
			Assert.Equal("Duel", room.Name);
			Assert.Equal("pw", room.Password);
			Assert.Equal(room.Id, PlayerInfomation.Instance.RoomID);
			Assert.True(PlayerInfomation.Instance.IsRoomMaster);
			Assert.Equal(8, room.Settings.maxNum);
			Assert.Equal(room.Id.ToString(), JobHarness.Field<SpriteText>(RoomPanel, "m_myRoomRoomID").Text);
		}
	}

	static void SwitchMap(GUI_VisualOneStateSwitch maps, string showName)
	{
		// SwitchTo is called for every matching entry, so with duplicate names the last match wins
		// and an unknown name changes nothing.
		for (int i = 0; i < maps.m_CircularList.Count; i++)
			if (maps.m_CircularList[i] == showName) maps.SwitchTo(i);
	}

	static Packet RoomSetting(int mode, int mapId, string name, string password)
	{
		// Builds the raw CreateRoom request a RawPlayer sends: a team room on a single map, mode
		// given as an EGameMode constant, moneyType 1 and default SGameRules.
		SRoomSettingInfo s = new SRoomSettingInfo();
		s.gameType = new EGameType(EGameType.eGameType_Team);
		s.gameMode = new EGameMode(mode);
		s.mapIDs = new vectorInt();
		s.mapIDs.Add(mapId);
		s.roomName = name;
		s.password = password;
		s.moneyType = new EMoneyType(1);
		s.gameRules = new SGameRules();
		return ProtocolGame_SendRequest.CreateRoom(s);
	}

	/// <summary>
	/// Null while no popup is shown, so tests wait for it to turn non-null.
	/// </summary>
	static string Popup { get { return AccountTests.PopupText; } }

	[Fact]
	public void JoiningAPasswordRoomFromTheListNeedsItsPassword()
	{
		using (JobHarness run = new JobHarness())
		using (RawPlayer bob = new RawPlayer(run, "bob"))
		{
			// Bob's room is confirmed before the local player enters, so the list the client gets
			// already holds it.
			bob.Send(RoomSetting(EGameMode.eGameMode_PvP, 1, "Bob's", "open"));
			bob.WaitFor(M.uMethodID_CreateRoomOK);
			Character hero = Enter(run);
			// With one room listed, item 0 below is bob's.
			run.StepUntil(() => PlayerInfomation.Instance.RoomCount == 1, "the room list");
			run.Steps(2);
			GUI_ArenaRoomItem item = JobHarness.Field<GUI_ArenaRoomItem[]>(Arena, "m_RoomItemList")[0];
			GUI_RoomPassword pwd = null;
			// The same item is clicked twice: first with the wrong password, which must be refused
			// without seating the player, then with the right one.
			foreach (string typed in new[] { "wrong", "open" })
			{
				JobHarness.Click(item);
				// Each click opens the password dialog again, so it is found afresh on every
				// round.
				run.StepUntil(() => (pwd = (GUI_RoomPassword)UnityEngine.Object.FindObjectOfType(typeof(GUI_RoomPassword))) != null && pwd.gameObject.activeInHierarchy, "the password dialog");
				run.Steps(2);
				JobHarness.Field<NGUIInput>(pwd, "m_PasswordField").text = typed;
				JobHarness.Click(JobHarness.Field<XUIButton>(pwd, "m_SubmitButton"));
				if (typed == "wrong")
				{
					run.StepUntil(() => Popup != null, "the refusal");
					Assert.Equal(Localization.instance.Get("eGS_PasswordError"), Popup);
					Assert.Null(hero.Room);
					AccountTests.ClosePopup(true);
					run.Steps(2);
				}
			}
			InRoomWith(run, 2);
			Assert.Same(bob.Character.Room, hero.Room);
			Assert.False(PlayerInfomation.Instance.IsRoomMaster);
			// Bob's remaining frames are searched for the seat update announcing the local player;
			// its payload is one SRoomPlayerInfo.
			Packet joined = bob.WaitFor(M.uMethodID_UpdateRoomPlayerInfo);
			SRoomPlayerInfo info;
			SRoomPlayerInfo.Read(joined, out info);
			Assert.Equal(hero.Name, info.nickname);
			Assert.Equal(2, info.roomSeat);	// the other team of a 4-seat team room
		}
	}

	[Fact]
	public void PvERoomsCheckEnergyLevelAndMapLock()
	{
		using (JobHarness run = new JobHarness())
		{
			// Level 5 is below the level Dark Castle needs, which the popup names as 10.
			Character hero = Enter(run, 5);
			lock (run.Server.State)
			{
				// A cooldown on map 101 with 3600 left, last played now, is what makes the client
				// offer an unlock instead of creating the room; the first popup shows the dialog
				// starts on that map.
				hero.MapCDTimes[101] = new SMapCDTimeInfo { mapID = 101, lefttime = 3600, lastplaytime = run.Server.State.UnixTime };
			}
			GUI_CreateRoom dlg = CreateRoom(run, "Cave", string.Empty, true);
			run.StepUntil(() => Popup != null, "the map lock");	// 166: offers to unlock the map
			Assert.Contains("unlock this map", Popup);
			// ClosePopup(false) declines the unlock, leaving the dialog open for the next
			// attempts.
			AccountTests.ClosePopup(false);
			run.Steps(2);
			GUI_VisualOneStateSwitch maps = JobHarness.Field<GUI_VisualOneStateSwitch>(dlg, "m_RoomMapSwitch");
			SwitchMap(maps, "Dark Castle");
			JobHarness.Click(JobHarness.Field<XUIButton>(dlg, "m_startButton"));
			run.StepUntil(() => Popup != null, "the level limit");	// 165 names the level the map needs
			Assert.Equal(string.Format(Localization.instance.Get("eMapError_MapLevelLimit"), 10), Popup);
			AccountTests.ClosePopup(true);
			run.Steps(2);

			// Goblin Cave costs 5 energy: short of it, the client offers the energy item instead of sending.
			PlayerInfomation.Instance.Energy = 2;
			// Energy is changed on the client only, so the check that stops this attempt is the
			// client's own.
			SwitchMap(maps, "Goblin Cave");
			JobHarness.Click(JobHarness.Field<XUIButton>(dlg, "m_startButton"));
			run.StepUntil(() => Popup != null, "the energy offer");
			Assert.Equal(Localization.instance.Get("ePvEMapCDTimeError_NotEnoughEnergy"), Popup);
			AccountTests.ClosePopup(true);
			run.StepUntil(() => UnityEngine.Object.FindObjectOfType(typeof(GUI_Buy)) != null, "the buy dialog");
			Assert.Equal(830001, JobHarness.Field<ShopItem>(UnityEngine.Object.FindObjectOfType(typeof(GUI_Buy)), "m_ShopItem").Id);
			// None of the three attempts left a room on the server.
			Assert.Empty(run.Server.State.Rooms);
		}
	}

	static GUI_QuickGame QuickGame(JobHarness run)
	{
		return OpenDialog<GUI_QuickGame>(run, "m_QuickGame", "QuickGameSearch_Dlg");
	}

	static void Press(GUI_QuickGame quick, string button)
	{
		JobHarness.Click(JobHarness.Field<XUIButton>(quick, button));
	}

	[Fact]
	public void QuickSingleGamePairsTwoPlayersAndTheMasterStarts()
	{
		using (JobHarness run = new JobHarness())
		using (RawPlayer bob = new RawPlayer(run, "bob"))
		{
			Character hero = Enter(run);
			Press(QuickGame(run), "m_SearchSingleBtn");
			// One queued entry shows the local search reached the server before bob's request, so
			// bob is paired with it rather than queued.
			run.StepUntil(() => run.Server.State.QuickWaiting.Count == 1, "the waiting player");
			bob.Send(ProtocolGame_SendRequest.QuickJoinRoom(new EQuickType(EQuickType.QUICK_SINGLE), 0));
			SRoomPlayerInfo master;
			// QuickJoinRoomOK carries the room settings first and then the master's seat info;
			// SkipSetting reads past the settings.
			SRoomPlayerInfo.Read(SkipSetting(bob.WaitFor(M.uMethodID_QuickJoinRoomOK)), out master);
			Assert.Equal(hero.Name, master.nickname);
			// The master flag is a bit in playerBool; the player who searched first is master.
			Assert.NotEqual(0, master.playerBool & ERoomPlayerBool.eRoomPlayerBool_isMaster);
			// The master's client starts the match itself five seconds after the pairing.
			int map = bob.WaitFor(M.uMethodID_OnCombatStart).ReadInt();
			// The map id is the first int of OnCombatStart and is looked up in the client's level
			// data.
			Assert.Equal(0, DataManager.Instance.LevelData[map].Mode);
			Assert.Equal(ERoomState.eRoomState_InGame, hero.Room.State);
			// The local client also holds bob's equipment, keyed by his character name.
			Assert.True(PlayerInfomation.Instance.AllPlayerEquipment.ContainsKey("bob"));
			run.StepUntil(() => UnityEngine.Object.FindObjectOfType(typeof(GameLoading)) != null, "the loading screen");
		}
	}

	/// <summary>
	/// Reads one SRoomSettingInfo only to move the packet's read position past it, discards it, and
	/// returns the same packet for the next read.
	/// </summary>
	static Packet SkipSetting(Packet p)
	{
		SRoomSettingInfo s;
		SRoomSettingInfo.Read(p, out s);
		return p;
	}

	[Fact]
	public void NoOpponentOffersAnAIMatch()
	{
		using (JobHarness run = new JobHarness())
		{
			// A 0.2-second wait lets the search expire quickly with nobody else queued, which
			// brings the offer of an AI match.
			run.Server.State.QuickWaitSeconds = 0.2;
			Character hero = Enter(run);
			Press(QuickGame(run), "m_SearchSingleBtn");
			run.StepUntil(() => Popup != null, "the AI offer");	// code 33
			// Accepting the offer starts a match against one robot, which the client lists under
			// the name Robot.
			AccountTests.ClosePopup(true);
			run.StepUntil(() => hero.Room != null && hero.Room.State == ERoomState.eRoomState_InGame, "the AI match");
			Assert.Equal(1, hero.Room.Robots);
			Assert.True(PlayerInfomation.Instance.PlayerPositionInfoList.ContainsKey("Robot"));
		}
	}

	[Fact]
	public void AFinishedQuickMatchLeavesThePlayerFreeToCreateARoom()
	{
		using (JobHarness run = new JobHarness())
		{
			run.Server.State.QuickWaitSeconds = 0.2;
			// One-second turns let the hero's turn run out quickly once the robot is down.
			run.Server.State.TurnSeconds = 1;
			Character hero = Enter(run);
			Press(QuickGame(run), "m_SearchSingleBtn");
			run.StepUntil(() => Popup != null, "the AI offer");
			AccountTests.ClosePopup(true);
			// The match is running when MainGame exists, has started and has a current player;
			// only then are the robot's hit points changed.
			run.StepUntil(() => MainGame.Instance != null && MainGame.Instance.GameStart && MainGame.Instance.cur_player != null, "the first turn");
			lock (run.Server.State) hero.Battle.Fighters[1].Hp = 0;	// the robot falls; the hero's turn runs out
			GUI_MatchEnd end = null;
			run.StepUntil(() => (end = (GUI_MatchEnd)UnityEngine.Object.FindObjectOfType(typeof(GUI_MatchEnd))) != null && end.gameObject.activeInHierarchy, "the match-end dialog");
			JobHarness.Click(JobHarness.Field<XUIButton>(end, "m_ContinueButton"));
			// The lobby counts as reached only once MainGame is gone, so the match has been torn
			// down before the room is created.
			run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel" && MainGame.Instance == null, "back in the lobby");
			run.Steps(5);
			CreateRoom(run, "Next", string.Empty);
			InRoomWith(run, 1);
			Assert.Equal("Next", hero.Room.Name);
		}
	}

	[Fact]
	public void CancelledSearchLeavesTheQueueAndTeamSearchFallsBackToANewRoom()
	{
		using (JobHarness run = new JobHarness())
		{
			Character hero = Enter(run);
			GUI_QuickGame quick = QuickGame(run);
			Press(quick, "m_SearchSingleBtn");
			// The search is confirmed in the server queue before cancelling, so the cancel has an
			// entry to remove.
			run.StepUntil(() => run.Server.State.QuickWaiting.Count == 1, "the waiting player");
			Press(quick, "m_CancelSearchButton");
			run.StepUntil(() => run.Server.State.QuickWaiting.Count == 0, "the cancel");
			// No open team room: the server answers 26 and the client opens one for others to join.
			Press(quick, "m_SearchTeamBtn");
			// The fallback room is found through InRoomWith, the player alone in it.
			InRoomWith(run, 1);
			Assert.Equal("JOIN NOW!", hero.Room.Name);
			Assert.Equal(-1, hero.Room.MapId);
		}
	}

	[Fact]
	public void QuickPvEJoinsAnOpenRoomAndTrainingStartsAtOnce()
	{
		using (JobHarness run = new JobHarness())
		using (RawPlayer bob = new RawPlayer(run, "bob"))
		{
			// Bob's open PvE room on map 101 with no password is the room the quick PvE search is
			// expected to find.
			bob.Send(RoomSetting(EGameMode.eGameMode_PvE, 101, "Cave", string.Empty));
			bob.WaitFor(M.uMethodID_CreateRoomOK);
			Character hero = Enter(run);
			Press(QuickGame(run), "m_SearchPVEBtn");
			InRoomWith(run, 2);
			Assert.Same(bob.Character.Room, hero.Room);
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(GUI_QuickGame)));

			// Leaving through the exit button, then waiting for hero.Room to clear, frees the
			// player for the training search.
			JobHarness.Click(JobHarness.Field<XUIButton>(RoomPanel, "m_ExitButton"));
			run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel" && hero.Room == null, "leaving the room");
			run.Steps(5);
			Press(QuickGame(run), "m_TrainingBtn");
			// Training needs no second player, so the room goes straight into a match.
			run.StepUntil(() => hero.Room != null && hero.Room.State == ERoomState.eRoomState_InGame, "the training match");
			Assert.Equal(0, hero.Room.CombatMap);
		}
	}

	[Fact]
	public void InsideARoomPlayersReadySwitchChangeMapAndTheMasterStarts()
	{
		using (JobHarness run = new JobHarness())
		using (RawPlayer bob = new RawPlayer(run, "bob"))
		{
			Character hero = Enter(run);
			CreateRoom(run, "Team", string.Empty);
			InRoomWith(run, 1);
			Room room = hero.Room;
			// Bob joins by the id read from the server and is confirmed before the local client
			// counts two.
			bob.Send(ProtocolGame_SendRequest.JoinRoom(room.Id, string.Empty));
			bob.WaitFor(M.uMethodID_JoinRoomOK);
			InRoomWith(run, 2);
			XUIButton go = JobHarness.Field<XUIButton>(RoomPanel, "m_GoButton");
			JobHarness.Click(go);	// not everyone is ready: nothing is sent
			bob.Send(ProtocolGame_SendRequest.RoomReady());
			// RoomStatus is the client's view; its turning true shows bob's ready push reached the
			// client.
			run.StepUntil(() => PlayerInfomation.Instance.RoomStatus.AllPlayersAreReady, "bob ready");

			// The master changes the map: everyone's ready mark is reset.
			SwitchMap(JobHarness.Field<GUI_VisualOneStateSwitch>(RoomPanel, "m_MapSwitch"), "Sand Dunes");
			// Bob's ChangeMapNotify payload is a vectorInt of map ids; Sand Dunes is id 2.
			vectorInt maps;
			vectorInt.Read(bob.WaitFor(M.uMethodID_ChangeMapNotify), out maps);
			Assert.Equal(2, (int)maps[0]);
			// The map change clears ready marks, so bob must ready again before a start can pass.
			run.StepUntil(() => !PlayerInfomation.Instance.RoomStatus.AllPlayersAreReady, "the ready reset");
			Assert.Equal(2, room.MapId);

			// Teams are 1 against 1 after bob's join (seats 0 and 4); the master switches and unbalances them.
			JobHarness.Click(JobHarness.Field<XUIButton>(RoomPanel, "m_SwitchTeamButton"));
			// Seats 0 to 3 and 4 to 7 are the two teams, so the master moving from 0 to 5 puts
			// both players on one side.
			run.StepUntil(() => room.Member(room.Master).Seat == 5, "the team switch");
			bob.Send(ProtocolGame_SendRequest.RoomReady());
			run.StepUntil(() => PlayerInfomation.Instance.RoomStatus.AllPlayersAreReady, "bob ready again");
			JobHarness.Click(go);
			run.StepUntil(() => Popup != null, "the refusal");	// 48: the teams are not equal
			Assert.Equal(ERoomState.eRoomState_Idle, room.State);
			AccountTests.ClosePopup(true);
			JobHarness.Click(JobHarness.Field<XUIButton>(RoomPanel, "m_SwitchTeamButton"));
			// Switching again puts the master back in seat 0, restoring one against one.
			run.StepUntil(() => room.Member(room.Master).Seat == 0, "the switch back");
			// With teams even and bob still ready, the start goes through and bob is told the map
			// chosen above.
			JobHarness.Click(go);
			int map = bob.WaitFor(M.uMethodID_OnCombatStart).ReadInt();
			Assert.Equal(2, map);
			Assert.Equal(ERoomState.eRoomState_InGame, room.State);
			run.StepUntil(() => UnityEngine.Object.FindObjectOfType(typeof(GameLoading)) != null, "the loading screen");
		}
	}

	[Fact]
	public void HoveringASeatShowsThatPlayersDetails()
	{
		using (JobHarness run = new JobHarness())
		using (RawPlayer bob = new RawPlayer(run, "bob"))
		{
			// Bob's record is set on the server before the local player enters, so his seat
			// details carry it.
			lock (run.Server.State) { bob.Character.Win = 3; bob.Character.Lose = 1; }
			Character hero = Enter(run);
			CreateRoom(run, "Look", string.Empty);
			InRoomWith(run, 1);
			bob.Send(ProtocolGame_SendRequest.JoinRoom(hero.Room.Id, string.Empty));
			InRoomWith(run, 2);
			// Seat 4, the first seat of the other team, is bob's; its model holder receives the
			// hover.
			GameObject holder = JobHarness.Field<List<GUI_RoomPlayerItem>>(RoomPanel, "m_RoomPlayerItemsList")[4].m_ModelHolder.gameObject;
			// Details load after the seat appears, so the hover waits for Info.
			run.StepUntil(() => holder.GetComponent<GUI_ModelHolder>().Info != null, "bob's details on his seat");
			holder.SendMessage("OnHover", true);	// the pointer over bob's seat
			// The hover message shows the tooltip at once, with no step between.
			GUI_ToolTipItemChar tip = (GUI_ToolTipItemChar)UnityEngine.Object.FindObjectOfType(typeof(GUI_ToolTipItemChar));
			Assert.True(tip.gameObject.activeInHierarchy);
			Assert.Contains("75.00%", JobHarness.Field<NGUILabel>(tip, "m_Values").text);	// 3 wins in 4
			run.Steps(2);
			holder.SendMessage("OnHover", false);
			Assert.False(tip.gameObject.activeInHierarchy);
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	[Fact]
	public void TheMasterKicksAndPlayersVoteTheMasterOut()
	{
		using (JobHarness run = new JobHarness())
		using (RawPlayer bob = new RawPlayer(run, "bob"))
		{
			Character hero = Enter(run);
			GUI_CreateRoom dlg = CreateRoom(run, string.Empty, string.Empty);	// no name: the room takes the map's
			InRoomWith(run, 1);
			Room room = hero.Room;
			Assert.Equal(JobHarness.Field<GUI_VisualOneStateSwitch>(dlg, "m_RoomMapSwitch").CurrentString, room.Name);
			Assert.NotEmpty(room.Name);
			bob.Send(ProtocolGame_SendRequest.JoinRoom(room.Id, string.Empty));
			InRoomWith(run, 2);
			// Opening the bag marks the player busy for the room.
			JobHarness.Click(JobHarness.Field<XUIButton>(RoomPanel, "m_MyHomeButton"));
			// The busy mark is kept on the server's member record for the master.
			run.StepUntil(() => room.Member(room.Master).Busy, "the busy mark");
			run.Steps(5);
			JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Home>("PlayerHome_Panel"), "m_BackBtn"));
			run.StepUntil(() => JobHarness.CurrentPanelName == "Room_Panel" && !room.Member(room.Master).Busy, "back in the room");

			GUI_RoomPlayerItem seat = JobHarness.Field<List<GUI_RoomPlayerItem>>(RoomPanel, "m_RoomPlayerItemsList")[4];
			run.StepUntil(() => seat.m_ModelHolder.GetComponent<GUI_ModelHolder>().Info != null, "bob's details on his seat");
			// With the kick checkbox on, clicking a seat's model holder kicks that seat's player.
			JobHarness.Field<NGUICheckbox>(RoomPanel, "m_KickButton").isChecked = true;
			JobHarness.Click(seat.m_ModelHolder);
			// The kick notice comes before the leave result; awaiting them in this order matters
			// because WaitFor drops earlier frames.
			bob.WaitFor(M.uMethodID_PlayerBeKicked);
			bob.WaitFor(M.uMethodID_LeaveRoomResult);
			run.StepUntil(() => PlayerInfomation.Instance.RoomPlayerCount == 1, "the kick");
			Assert.Null(bob.Character.Room);

			// Rejoining right after the kick is accepted, so a kick does not bar the player from
			// the room.
			bob.Send(ProtocolGame_SendRequest.JoinRoom(room.Id, string.Empty));
			run.StepUntil(() => PlayerInfomation.Instance.RoomPlayerCount == 2, "bob back");
			// In this two-player room a single vote from bob removes the master.
			bob.Send(ProtocolGame_SendRequest.VotekickMaster());
			run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel" && !PlayerInfomation.Instance.InRoom, "the master voted out");
			Assert.Equal(Localization.instance.Get("Warn_BeKicked"), Popup);
			// Bob still has a room after the vote, while the local player has none.
			Assert.Same(bob.Character.Room.Master, room.Master);
			Assert.Null(hero.Room);
		}
	}
}
