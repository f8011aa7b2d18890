/*
 * Drives the client's lobby through a JobHarness against an in-process game server. Each test
 * seeds accounts, characters, rooms or relations in the server state under its lock, then enters
 * the world as alice through the GUI. It then clicks or types into lobby widgets reached by
 * private field name and steps the client until the expected text, row or server-side value
 * appears. Other players are RawPlayer sockets that speak the protocol with the client's own
 * request builders, stepping the client while they wait so both sides progress on the test's
 * thread. Setup that alice must see on entry has to happen before Enter or EnterWorld is called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The lobby jobs: room and player lists, chat, daily gift and quests, friends and blacklist.</summary>
public class LobbyTests
{
	/// <summary>Another player, on a raw socket speaking the protocol with the client's own builders.</summary>
	internal sealed class RawPlayer : IDisposable
	{
		/// <summary>
		/// One connection per player; the friend test relies on Dispose closing it to take bob
		/// offline on the server.
		/// </summary>
		readonly TcpClient m_Tcp = new TcpClient();
		/// <summary>
		/// Frames read while waiting for some other id, as (method id, payload) pairs in arrival
		/// order, so a later Wait can still find them; Wait takes the earliest match.
		/// </summary>
		readonly List<KeyValuePair<int, Packet>> m_Got = new List<KeyValuePair<int, Packet>>();
		/// <summary>
		/// Used only to step the client while this socket has nothing to read, so replies that
		/// depend on the client acting can still arrive.
		/// </summary>
		readonly JobHarness m_Run;

		/// <summary>Logs in and enters the world as the account's first character.</summary>
		public RawPlayer(JobHarness run, string account)
		{
			m_Run = run;
			// Looked up by name, so AddPlayer (or some other account setup) must have run first.
			Account a = run.Server.State.Accounts[account];
			// Sets a fresh token on the account under the state lock; it is then sent with the
			// account id and password in UserLogin.
			lock (run.Server.State) a.Token = ServerState.NewToken();
			// A blocking Read gives up after 5 seconds instead of hanging the test, the same bound
			// Wait uses.
			m_Tcp.ReceiveTimeout = 5000;
			m_Tcp.Connect("127.0.0.1", run.Server.GamePort);
			Send(ProtocolGame_SendRequest.UserLogin(a.Id.ToString(), new EUserType(0), new EClientType(1), a.Password, a.Token));
			Wait(ProtocolGame_METHOD.uMethodID_UserLoginOK);
			// Enters as the account's first character; waiting for the OK means the player is in
			// the world before the constructor returns.
			Send(ProtocolGame_SendRequest.UserSelectCharacter(a.Characters[0].Id));
			Wait(ProtocolGame_METHOD.uMethodID_UserSelectCharacterOK);
		}

		public void Send(Packet p)
		{
			// Writes only the first get_used_size bytes of the packet's array.
			m_Tcp.GetStream().Write(p.ToArray(), 0, p.get_used_size());
		}

		/// <summary>The payload of the next frame with this id (frames read past are kept); the client's frames
		/// are stepped meanwhile.</summary>
		public Packet Wait(int methodId)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (true)
			{
				// Buffered frames are searched first, so a frame read during an earlier wait for
				// another id is not lost.
				int i = m_Got.FindIndex(k => k.Key == methodId);
				if (i >= 0) { Packet p = m_Got[i].Value; m_Got.RemoveAt(i); return p; }
				// The bound is wall time, not client steps; the exception names the id that never
				// came.
				if (clock.Elapsed.TotalSeconds > 5) throw new TimeoutException("no frame " + methodId);
				// With nothing to read, one client step runs and the thread sleeps 2 ms before
				// trying again, so the client gets to send whatever this player is waiting on.
				if (!m_Tcp.GetStream().DataAvailable) { m_Run.Steps(1); System.Threading.Thread.Sleep(2); continue; }
				// Each frame starts with a 6-byte header whose first 4 bytes, read with
				// BitConverter in host byte order, give the body length.
				byte[] head = Read(6);
				Packet frame = new Packet(Read(BitConverter.ToInt32(head, 0)));
				// The body's first int is the method id; reading it leaves the packet positioned
				// at the payload, which is where callers start reading.
				m_Got.Add(new KeyValuePair<int, Packet>(frame.ReadInt(), frame));
			}
		}

		byte[] Read(int n)
		{
			byte[] b = new byte[n];
			// Loops until n bytes have arrived because a stream read may return fewer; a read of
			// zero or less means the peer closed and is reported as a TimeoutException.
			for (int r = 0, k; r < n; r += k) if ((k = m_Tcp.GetStream().Read(b, r, n - r)) <= 0) throw new TimeoutException("closed");
			return b;
		}

		public void Dispose() { m_Tcp.Close(); }
	}

	/// <summary>Adds an account whose one character (level, rank 1, tutorials done) is "Hero" + name.</summary>
	internal static Character AddPlayer(JobHarness run, string name, int level = 10)
	{
		// Account and character are created under the state lock, the same lock RawPlayer and the
		// tests take for server state.
		lock (run.Server.State)
		{
			run.Server.State.AddAccount(name, "secret");
			// The character is "Hero" + name, so AddPlayer(run, "bob", 20) gives Herobob at level
			// 20 on an account bob with password secret.
			Character c = run.Server.State.AddCharacter(run.Server.State.Accounts[name], "Hero" + name, 0, level);
			c.PvpRank = 1;
			c.Tutorial = 1 << 18;	// the new-control tutorial done: no tutorial offer on entering
			return c;
		}
	}

	/// <summary>alice (set up by AddPlayer) enters the world through the GUI; ends on Arena_Panel.</summary>
	internal static Character Enter(JobHarness run, int level = 10)
	{
		// Always alice; tests needing more setup before entering call AddPlayer and
		// AccountTests.EnterWorld themselves, as the daily-gift and blacklist tests do.
		Character me = AddPlayer(run, "alice", level);
		AccountTests.EnterWorld(run);
		return me;
	}

	/// <summary>
	/// These getters look the component up on every access rather than caching it.
	/// </summary>
	static GUI_Arena Arena { get { return PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"); } }
	static GUI_Chat Chat { get { return PanelManagerCtrl.GetDialogComponent<GUI_Chat>("Chat_Dlg"); } }
	/// <summary>
	/// The whole chat log as one label text, which is why tests search it with Contains.
	/// </summary>
	static string ChatText { get { return JobHarness.Field<NGUITextListScroll>(Chat, "m_MessageListNGUI").textLabel.text; } }

	static List<GUI_PlayerListItem> PlayerRows
	{
		// The arena's player list rows; a row with no player shows CharaID -1, as the player-list
		// test checks.
		get { return JobHarness.Field<List<GUI_PlayerListItem>>(Arena.GetComponentInChildren<GUI_PlayerList>(), "m_PlayersList"); }
	}

	/// <summary>
	/// Types into the chat input and taps its send button; a leading /name, /c or /b makes the line
	/// private, clan or broadcast, as the tests below show.
	/// </summary>
	static void Say(string text)
	{
		JobHarness.Field<NGUIInput>(Chat, "m_InputField").text = text;
		AccountTests.Tap(JobHarness.Field<UIButton>(Chat, "m_InputButton"));
	}

	/// <summary>Clicks the open context menu's entry with this localization key.</summary>
	static void Menu(JobHarness run, string key)
	{
		// One step first, so the context menu opened by the previous click is built before its
		// entries are read.
		run.Steps(1);
		NGUITable list = JobHarness.Field<NGUITable>(PanelManagerCtrl.GetDialogComponent<GUI_ContextMenu>("ContextMenu_Dlg"), "m_ButtonList");
		// Entries are matched by their shown text, so the key must localize to exactly what the
		// menu displays; no match throws.
		foreach (Transform t in list.children)
			if (t.GetComponentInChildren<NGUILabel>().text == Localization.instance.Get(key)) { JobHarness.Click(t.GetComponent<XUIButton>()); return; }
		throw new InvalidOperationException("no menu entry " + key);
	}

	static void OpenPlayerMenu(JobHarness run, string name)
	{
		// The list fills from server pushes, so the row is waited for; clicking it opens the
		// context menu that Menu reads.
		run.StepUntil(() => PlayerRows.Exists(r => r.PlayerName == name), name + " in the player list");
		JobHarness.Click(PlayerRows.Find(r => r.PlayerName == name).GetComponent<XUIButton>());
	}

	static Room AddRoom(JobHarness run, string name, int masterLevel, int mode = EGameMode.eGameMode_PvP)
	{
		// Every enum-like field gets its own instance so none is null; only the game mode is then
		// set.
		SRoomSettingInfo s = new SRoomSettingInfo { roomName = name, gameType = new EGameType(), gameMode = new EGameMode(), moneyType = new EMoneyType(), mapIDs = new vectorInt(), gameRules = new SGameRules() };
		s.gameMode.Set((byte)mode);
		// The master is a Connection without a socket whose character carries only a level, which
		// the room-list test uses to hide a room from alice.
		Connection master = new Connection(null) { Character = new Character { Level = masterLevel } };
		lock (run.Server.State)
		{
			// Ids come from NextRoomId, taken and incremented under the lock, so each room gets
			// its own.
			Room room = new Room { Id = run.Server.State.NextRoomId++, Settings = s, Master = master };
			run.Server.State.Rooms[room.Id] = room;
			return room;
		}
	}

	[Fact]
	public void RoomListPagesTheRoomsThePlayerMaySee()
	{
		using (JobHarness run = new JobHarness())
		{
			for (int i = 0; i < 5; i++) AddRoom(run, "Room" + i, 12);
			AddRoom(run, "Beginners", 3);	// a level-10 player doesn't see PvP rooms of masters below 9
			Enter(run);
			// Six rooms exist, so a count of 5 shows the Beginners room was left out of alice's
			// list.
			run.StepUntil(() => PlayerInfomation.Instance.RoomCount == 5, "the room list");
			// Two more steps let the panel draw the list after the count arrives.
			run.Steps(2);
			GUI_ArenaRoomItem[] items = JobHarness.Field<GUI_ArenaRoomItem[]>(Arena, "m_RoomItemList");
			// Five rooms at four rows a page make two pages, shown as "/ 2".
			Assert.Equal("/ 2", JobHarness.Field<SpriteText>(Arena, "m_RoomCount").Text);
			Assert.Equal("Room0", JobHarness.Field<NGUILabel>(items[0], "m_RoomNameText").text);

			AccountTests.Tap(JobHarness.Field<UIButton>(Arena, "m_RoomNextPageBtn"));
			// Page 2 holds only Room4; the second row is blank.
			Assert.Equal("2", JobHarness.Field<SpriteText>(Arena, "m_RoomIDX").Text);
			Assert.Equal("Room4", JobHarness.Field<NGUILabel>(items[0], "m_RoomNameText").text);
			Assert.Equal(string.Empty, JobHarness.Field<NGUILabel>(items[1], "m_RoomNameText").text);
		}
	}

	[Fact]
	public void PlayerListShowsTheWorldWithThePlayerFirst()
	{
		using (JobHarness run = new JobHarness())
		{
			AddPlayer(run, "bob", 20);
			using (RawPlayer bob = new RawPlayer(run, "bob"))
			{
				Enter(run);
				// alice's own row is first and bob's second; row 2 is empty since only two players
				// are in the world.
				run.StepUntil(() => PlayerRows[1].PlayerName == "Herobob", "bob in the player list");
				Assert.Equal("Heroalice", PlayerRows[0].PlayerName);
				Assert.Equal("Lv.20", JobHarness.Field<NGUILabel>(PlayerRows[1], "m_LevelText").text);
				Assert.Equal(-1, PlayerRows[2].CharaID);
			}
		}
	}

	[Fact]
	public void LobbyChatReachesThePlayersWithLobbyChatOn()
	{
		using (JobHarness run = new JobHarness())
		{
			AddPlayer(run, "bob");
			AddPlayer(run, "carol");
			using (RawPlayer bob = new RawPlayer(run, "bob"))
			using (RawPlayer carol = new RawPlayer(run, "carol"))
			{
				// bob turns lobby chat on before alice enters, so he is a listener when she
				// speaks.
				bob.Send(ProtocolGame_SendRequest.SetLobbyChat(true));
				Character me = Enter(run);
				// The client turns alice's lobby chat on after entering; the server's character
				// shows it before she speaks.
				run.StepUntil(() => me.LobbyChat, "lobby chat on");
				Say("hello all");
				Packet got = bob.Wait(ProtocolGame_METHOD.uMethodID_ChatResponse);
				// A chat frame carries the chat type, the sender's name and then the text, the
				// order ReadChat follows.
				Assert.Equal(EChatType.eChatType_Lobby, got.ReadInt());
				Assert.Equal("Heroalice", got.ReadString());
				Assert.Equal("hello all", got.ReadString());
				run.StepUntil(() => ChatText.Contains("[Lobby][ Heroalice ]: hello all"), "the line in the chat");

				carol.Send(ProtocolGame_SendRequest.SetLobbyChat(true));	// sent after alice's line: carol doesn't get it
				carol.Send(ProtocolGame_SendRequest.ChatRequest(new EChatType(EChatType.eChatType_Lobby), "", 0, "hi"));
				run.StepUntil(() => ChatText.Contains("[Lobby][ Herocarol ]: hi"), "carol's line");
				// Since carol missed alice's line, her first ChatResponse is her own "hi" echoed
				// back.
				Assert.Equal("hi", ReadChat(carol.Wait(ProtocolGame_METHOD.uMethodID_ChatResponse)));
			}
		}
	}

	static string ReadChat(Packet p)
	{
		// Skips the chat type and the sender and returns the text.
		p.ReadInt();
		p.ReadString();
		return p.ReadString();
	}

	[Fact]
	public void PrivateChatGoesToTheNamedPlayerOnly()
	{
		using (JobHarness run = new JobHarness())
		{
			AddPlayer(run, "bob");
			using (RawPlayer bob = new RawPlayer(run, "bob"))
			{
				Enter(run);
				// The name ends at the space, which stays in the text, so bob gets " psst" and
				// alice's line shows two spaces after the colon.
				Say("/Herobob psst");
				Packet got = bob.Wait(ProtocolGame_METHOD.uMethodID_ChatResponse);
				Assert.Equal(EChatType.eChatType_Private, got.ReadInt());
				Assert.Equal("Heroalice", got.ReadString());
				Assert.Equal(" psst", got.ReadString());
				run.StepUntil(() => ChatText.Contains("[Private][ to Herobob ]:  psst"), "the reply line");

				bob.Send(ProtocolGame_SendRequest.ChatRequest(new EChatType(EChatType.eChatType_Private), "Heroalice", 0, "yes?"));
				run.StepUntil(() => ChatText.Contains("[Private][ Herobob ]: yes?"), "bob's answer");
				// The last private sender becomes the client's chat target.
				Assert.Equal("Herobob", PlayerInfomation.Instance.ChatTargetLast);
			}
		}
	}

	[Fact]
	public void ChatToAPlayerWhoIsOfflineShowsTheErrorAndFallsBackToLobby()
	{
		using (JobHarness run = new JobHarness())
		{
			AddPlayer(run, "bob");
			Enter(run);
			Say("/Herobob are you there");
			// bob has an account but no connection, so the line is refused with the offline error.
			run.StepUntil(() => ChatText.Contains("[ERROR]: " + Localization.instance.Get("eFriendError_Offline")), "the error line");
			// After the error the chat type goes back to ALL.
			Assert.Equal(EChatType.ALL, JobHarness.Field<EChatType>(Chat, "m_CurrentChatType").Get());
		}
	}

	[Fact]
	public void GuildChatReachesTheGuildAndNeedsOne()
	{
		using (JobHarness run = new JobHarness())
		{
			Character bobs = AddPlayer(run, "bob");
			using (RawPlayer bob = new RawPlayer(run, "bob"))
			{
				Character me = Enter(run);
				Say("/c anyone?");
				// With no guild the /c line comes back as an error line, and nothing is sent to
				// bob.
				run.StepUntil(() => ChatText.Contains("[ERROR]: " + Localization.instance.Get("eGuildError_NoGuild")), "the no-guild error");

				// Both characters get the same Guild object, set under the state lock, so the next
				// /c line reaches bob.
				lock (run.Server.State) me.Guild = bobs.Guild = new Guild { Id = 1, Name = "G" };
				Say("/c anyone?");
				Assert.Equal("anyone?", ReadChat(bob.Wait(ProtocolGame_METHOD.uMethodID_ChatResponse)));
				run.StepUntil(() => ChatText.Contains("[Clan][ Heroalice ]: anyone?"), "the clan line");
			}
		}
	}

	[Fact]
	public void BroadcastIsSentOnlyAfterTheConfirmation()
	{
		using (JobHarness run = new JobHarness())
		{
			AddPlayer(run, "bob");
			using (RawPlayer bob = new RawPlayer(run, "bob"))
			{
				Enter(run);
				Say("/b big sale");
				// A /b line first raises a confirmation popup; bob receives nothing until it is
				// accepted.
				run.StepUntil(() => GUI_PopUpManager.Instance.HasActivePopup(), "the confirmation");
				AccountTests.ClosePopup(true);
				Packet got = bob.Wait(ProtocolGame_METHOD.uMethodID_ChatResponse);
				Assert.Equal(EChatType.BROADCAST, got.ReadInt());
				run.StepUntil(() => ChatText.Contains("[Broadcast][ Heroalice ]: big sale"), "the broadcast line");
			}
		}
	}

	[Fact]
	public void DailyGiftShowsTheRunOfDaysOncePerDay()
	{
		using (JobHarness run = new JobHarness())
		{
			Character me = AddPlayer(run, "alice");
			// With 50 coins a day, day 3 pays 3 × 50 = 150 coins.
			run.Server.GiftCoinPerDay = 50;
			// Unix seconds divided by 86400 give a day number, the unit GiftDay is kept in.
			long today = run.Server.State.UnixTime / 86400;
			// A two-day run ending yesterday, so entering today makes day 3.
			me.GiftDay = today - 1;
			me.GiftDays = 2;
			AccountTests.EnterWorld(run);
			GUI_DailyGift gift = PanelManagerCtrl.GetDialogComponent<GUI_DailyGift>("DailyGift_Dlg");
			run.StepUntil(() => JobHarness.Field<NGUILabel>(gift, "m_DayText").text == "3", "the daily gift of day 3");
			Assert.Equal(3u * run.Server.GiftCoinPerDay, me.Coin);

			AccountTests.Tap(JobHarness.Field<UIButton>(gift, "m_CloseButton"));
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.RequestDailyLoginReward());	// as the lobby asks again
			// Twenty steps give the server time to answer the second request; the asserts then
			// show neither the run nor the coins changed.
			run.Steps(20);
			Assert.Equal(3, me.GiftDays);
			Assert.Equal(3u * run.Server.GiftCoinPerDay, me.Coin);
		}
	}

	static List<GUI_DailyQuestItem> QuestRows(JobHarness run)
	{
		List<GUI_DailyQuestItem> rows = JobHarness.Field<List<GUI_DailyQuestItem>>(Arena.GetComponentInChildren<GUI_ArenaQuest>(), "m_Items");
		// Rows exist before the quests arrive, so this waits until the first row holds quest data.
		run.StepUntil(() => rows[0].ItemInfo != null, "today's quests");
		return rows;
	}

	[Fact]
	public void AWonMatchStepsTheQuestsAndAFinishedOneIsClaimedFromTheLobby()
	{
		using (JobHarness run = new JobHarness())
		using (RoomTests.RawPlayer bob = new RoomTests.RawPlayer(run, "bob"))
		{
			Character me;
			// StartBattle puts alice and bob in a match; me is alice's server-side character.
			BattleTests.StartBattle(run, bob, out me);
			bob.Send(ProtocolGame_SendRequest.LeaveRoom());	// bob runs away: the hero wins
			GUI_FloatingInfo notice = PanelManagerCtrl.GetDialogComponent<GUI_FloatingInfo>("FloatingInfo_Dlg");
			run.StepUntil(() => JobHarness.Field<NGUILabel>(notice, "m_Title").text == "Quest Complete", "the quest-complete notice");
			// The one won match stepped every mission once.
			Assert.True(me.Missions.TrueForAll(m => m.nowcount == 1));
			int id = me.Missions.Find(m => m.finish).id;	// a quest of Count 1
			// The winner's reward item id reaches the client and is found in the server's bag 2.
			run.StepUntil(() => PlayerInfomation.Instance.MatchEndRewardID != 0, "the winner's reward item");
			Assert.Contains(me.Bag(2).Values, i => i.ID == PlayerInfomation.Instance.MatchEndRewardID);
			// After the match the client is back in the room panel and MainGame is gone before the
			// exit button is clicked.
			run.StepUntil(() => JobHarness.CurrentPanelName == "Room_Panel" && MainGame.Instance == null, "back in the room");
			run.Steps(5);
			JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_InRoomPanel>("Room_Panel"), "m_ExitButton"));
			run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel", "the lobby");
			List<GUI_DailyQuestItem> rows = QuestRows(run);
			run.StepUntil(() => rows[0].ItemInfo.id == id, "the finished quest on top");	// finished quests come first
			// Coins before the claim, so the reward can be checked as a difference.
			uint coin = me.Coin;

			JobHarness.Click(rows[0].GetComponent<XUIButton>());
			GUI_DailyQuestFinish done = PanelManagerCtrl.GetDialogComponent<GUI_DailyQuestFinish>("QuestSuccess_Dlg");
			// The claim is done when the finish dialog shows this quest's reward and the quest has
			// left the client's list.
			run.StepUntil(() => done.m_GetRewardID == id && !PlayerInfomation.Instance.QuestList.Exists(q => q.id == id), "the reward");
			// Claiming pays MissionRewardCoin and marks the mission's reward taken on the server.
			Assert.Equal(coin + (uint)StandInServer.MissionRewardCoin, me.Coin);
			Assert.True(me.Missions.Find(m => m.id == id).reward);
			// The notice has left the screen; a later one shows again.
			Assert.False(notice.gameObject.activeInHierarchy);
			GUI_FloatingInfo.Add("Quest Complete", "again");
			run.StepUntil(() => notice.gameObject.activeInHierarchy && JobHarness.Field<NGUILabel>(notice, "m_Desc").text == "again", "the next notice");
			// Any exception the engine host caught during the run fails the test, listed in the
			// message.
			Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
		}
	}

	[Fact]
	public void AnUnfinishedQuestCanBeChangedInTheQuestDialog()
	{
		using (JobHarness run = new JobHarness())
		{
			Character me = Enter(run);
			List<GUI_DailyQuestItem> rows = QuestRows(run);
			int id = rows[0].ItemInfo.id;
			JobHarness.Click(rows[0].GetComponent<XUIButton>());
			GUI_DailyQuest dialog = PanelManagerCtrl.GetDialogComponent<GUI_DailyQuest>("DailyQuest_Dlg");
			// Opening the quest clears its new flag on the server.
			run.StepUntil(() => !me.Missions.Find(m => m.id == id).newmission, "the quest marked seen");

			JobHarness.Click(JobHarness.Field<XUIButton>(dialog, "m_ChangeButton"));
			// Changing the quest removes its id from the server's missions; the replacement is
			// taken as Missions[0] and must then show by name in the dialog.
			run.StepUntil(() => me.Missions.Find(m => m.id == id) == null, "the quest changed");
			int fresh = me.Missions[0].id;
			run.StepUntil(() => JobHarness.Field<NGUILabel>(dialog, "m_NameText").text == DataManager.Instance.QuestData[fresh].Name, "the new quest picked");
			Assert.Equal(fresh, PlayerInfomation.Instance.QuestList.Find(q => q.id == fresh).id);
		}
	}

	static bool Lists(string name, bool friend, bool online = false)
	{
		// friend picks the friends list and also checks the online flag; for the blacklist the
		// online argument is ignored.
		List<SFriendInfo> list = friend ? RelationsManager.Instance.FriendsList : RelationsManager.Instance.BlackList;
		return list.Exists(f => f.nickname == name && (!friend || f.onlineflag == online));
	}

	[Fact]
	public void AFriendAddedFromThePlayerListFollowsOnlineAndOffline()
	{
		using (JobHarness run = new JobHarness())
		{
			Character bobs = AddPlayer(run, "bob");
			// Not in a using block: it is disposed partway through to take bob offline.
			RawPlayer bob = new RawPlayer(run, "bob");
			Character me = Enter(run);
			OpenPlayerMenu(run, "Herobob");
			Menu(run, "Context_AddFriend");
			run.StepUntil(() => Lists("Herobob", true, true), "bob a friend, online");
			// The friendship is stored on the server as a relation to bob's character id.
			Assert.Equal(bobs.Id, me.Friends[0].Id);
			GUI_PlayerList players = Arena.GetComponentInChildren<GUI_PlayerList>();
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(players, "m_FriendsButton"));	// the friends tab lists bob first
			Assert.Equal("Herobob", PlayerRows[0].PlayerName);
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(players, "m_LobbyButton"));
			Assert.Equal("Heroalice", PlayerRows[0].PlayerName);
			// The two tabs are exclusive: choosing Lobby unchecks Friends.
			Assert.False(JobHarness.Field<NGUICheckbox>(players, "m_FriendsButton").isChecked);

			bob.Dispose();
			run.StepUntil(() => Lists("Herobob", true, false), "bob offline");
			// A new RawPlayer logs bob in again, and the same friend entry turns online.
			using (new RawPlayer(run, "bob"))
				run.StepUntil(() => Lists("Herobob", true, true), "bob online again");
		}
	}

	[Fact]
	public void AddingAFriendTwiceShowsTheServersReason()
	{
		using (JobHarness run = new JobHarness())
		{
			AddPlayer(run, "bob");
			using (new RawPlayer(run, "bob"))
			{
				Enter(run);
				OpenPlayerMenu(run, "Herobob");
				Menu(run, "Context_AddFriend");
				run.StepUntil(() => Lists("Herobob", true, true), "bob a friend");
				OpenPlayerMenu(run, "Herobob");
				Menu(run, "Context_AddFriend");
				// The second request is refused by the server and shown as a popup with the
				// localized reason; the friends list keeps one entry.
				run.StepUntil(() => AccountTests.PopupText == Localization.instance.Get("eFriendError_AlreadyFriend"), "the refusal");
				Assert.Single(RelationsManager.Instance.FriendsList);
			}
		}
	}

	static void OpenFriendMenu(JobHarness run, GUI_FriendItem row)
	{
		// Waits until the row holds friend data, then presses its radio button to select it before
		// the click that opens the context menu.
		run.StepUntil(() => row.FriendInfo != null, "the row filled");
		row.GetComponent<UIRadioBtn>().OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS });
		JobHarness.Click(row.GetComponent<XUIButton>());
	}

	[Fact]
	public void AFriendMovesToTheBlacklistAndIsRemovedFromIt()
	{
		using (JobHarness run = new JobHarness())
		{
			Character bobs = AddPlayer(run, "bob");
			Character me = AddPlayer(run, "alice");
			// bob is made alice's friend in server state before she enters, so the list arrives
			// with him in it.
			me.Friends.Add(new Relation { Id = bobs.Id });
			AccountTests.EnterWorld(run);
			run.StepUntil(() => Lists("Herobob", true), "the friends list");
			PanelManagerCtrl.ShowDialog("Friends_Dlg");
			GUI_Friends friends = PanelManagerCtrl.GetDialogComponent<GUI_Friends>("Friends_Dlg");
			List<GUI_FriendItem> rows = JobHarness.Field<List<GUI_FriendItem>>(friends, "m_Items");

			OpenFriendMenu(run, rows[0]);
			Menu(run, "Context_AddBlack");
			// Blacklisting moves bob: he is in the blacklist and the friends list is empty.
			run.StepUntil(() => Lists("Herobob", false) && RelationsManager.Instance.FriendsList.Count == 0, "bob blacklisted");
			Assert.Equal(bobs.Id, me.Blacks[0].Id);

			JobHarness.Click(JobHarness.Field<NGUICheckbox>(friends, "m_BlackListButton"));
			Assert.False(JobHarness.Field<NGUICheckbox>(friends, "m_FriendsButton").isChecked);
			// rows[0] is reused: after the switch to the blacklist tab the same first row shows
			// bob.
			OpenFriendMenu(run, rows[0]);
			Menu(run, "Context_RemoveBlack");
			run.StepUntil(() => RelationsManager.Instance.BlackList.Count == 0, "bob off the blacklist");
			Assert.Empty(me.Blacks);
		}
	}
}
