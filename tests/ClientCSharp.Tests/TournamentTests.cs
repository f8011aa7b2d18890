/*
 * Runs the client's tournament screens against the server. Each test adds tournaments to the
 * server's state, enters the world as alice and joins from the arena's tournament dialog, then
 * acts in the lobby. When a second player is needed, a Peer connection plays it. The server uses
 * its State on its own thread, so tests touch it only through Locked or an explicit lock. Lobby,
 * TeamRow and Seat look their components up on every call, and waits step the harness until the
 * client shows the expected result.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Tournament jobs: browse and join, teams (create, join, leave, kick, list, pushes), leave.</summary>
public class TournamentTests
{
	/// <summary>
	/// Item id passed as every tournament's reward.
	/// </summary>
	const int Reward = 201101;

	/// <summary>Another player on the server: a raw connection sending the client's own requests.</summary>
	internal sealed class Peer : IDisposable
	{
		readonly Socket m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		public readonly Character Character;

		/// <summary>
		/// Unlike RoomTests.RawPlayer, this peer keeps no frames and does not wait for the
		/// selection reply; tests wait on what the local client shows instead. Its character gets
		/// no item.
		/// </summary>
		public Peer(JobHarness run, string name)
		{
			Account account;
			lock (run.Server.State)
			{
				run.Server.State.AddAccount(name, "pw");
				account = run.Server.State.Accounts[name];
				account.Token = ServerState.NewToken();
				Character = run.Server.State.AddCharacter(account, name, 1, 10);
			}
			m_Socket.Connect("127.0.0.1", run.Server.GamePort);
			// Reads and discards everything the server sends until the socket closes or fails;
			// nothing is parsed.
			new Thread(() => { byte[] b = new byte[4096]; try { while (m_Socket.Receive(b) > 0) { } } catch (Exception) { } }) { IsBackground = true }.Start();
			Send(ProtocolGame_SendRequest.UserLogin(account.Id.ToString(), new EUserType(), new EClientType(), string.Empty, account.Token));
			Send(ProtocolGame_SendRequest.UserSelectCharacter(Character.Id));
		}

		public void Send(Packet p) { m_Socket.Send(p.ToArray()); }

		public void Dispose() { m_Socket.Close(); }
	}

	static GUI_TournamentLobby Lobby { get { return PanelManagerCtrl.GetPanelComponent<GUI_TournamentLobby>("TornamentLobby_Panel"); } }

	/// <summary>
	/// Runs read under the server state's lock and returns its result.
	/// </summary>
	static T Locked<T>(JobHarness run, Func<T> read)
	{
		lock (run.Server.State) return read();
	}

	/// <summary>A tournament of teams of two starting on the server's clock startsIn from now.</summary>
	static Tournament Add(JobHarness run, string title, double startsInMinutes)
	{
		// DemonRush mode, open for one hour from its start, with teams of two and the shared
		// reward.
		return Locked(run, () => run.Server.State.AddTournament(title, ETournamentMode.eTournamentMode_DemonRush,
			TimeSpan.FromMinutes(startsInMinutes), TimeSpan.FromHours(1), 2, Reward));
	}

	/// <summary>From the arena: opens Tournament_Dlg and waits until it lists the activities.</summary>
	static GUI_Tournament Browse(JobHarness run, int count)
	{
		// The wait holds until the item count matches, so the whole list has arrived, not just the
		// dialog.
		GUI_Arena arena = PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel");
		JobHarness.Click(JobHarness.Field<XUIButton>(arena, "m_TournamentInfo"));
		GUI_Tournament dlg = null;
		run.StepUntil(() => (dlg = PanelManagerCtrl.GetDialogComponent<GUI_Tournament>("Tournament_Dlg")) != null && dlg.ItemCount == count, "the tournament list");
		run.Steps(2);
		return dlg;
	}

	/// <summary>Enters the world, joins the first listed tournament and waits for its team list.</summary>
	internal static void JoinTournament(JobHarness run)
	{
		// The count is read from the server so the wait matches every tournament added; the join
		// button takes the entry selected when the list opens, the first one.
		AccountTests.EnterWorld(run);
		GUI_Tournament dlg = Browse(run, Locked(run, () => run.Server.State.Tournaments.Count));
		JobHarness.Click(JobHarness.Field<XUIButton>(dlg, "m_JoinButton"));
		run.StepUntil(() => JobHarness.CurrentPanelName == "TornamentLobby_Panel" && TeamPages() == 1, "the lobby's team list");
	}

	/// <summary>
	/// Page count of the lobby's team list; the waits read 1 as a loaded list.
	/// </summary>
	static int TeamPages()
	{
		return JobHarness.Field<int>(Lobby.GetComponentInChildren<GUI_TournamentTeamList>(), "m_AllPage");
	}

	static GUI_TournamentTeamItem TeamRow(int i)
	{
		return JobHarness.Field<System.Collections.Generic.List<GUI_TournamentTeamItem>>(Lobby.GetComponentInChildren<GUI_TournamentTeamList>(), "m_Items")[i];
	}

	static GUI_RoomPlayerItem Seat(int i)
	{
		return JobHarness.Field<System.Collections.Generic.List<GUI_RoomPlayerItem>>(Lobby, "m_PlayerItem")[i];
	}

	/// <summary>
	/// The first character of account alice; call it under the state lock when the server may
	/// change it.
	/// </summary>
	static Character Me(JobHarness run)
	{
		return run.Server.State.Accounts["alice"].Characters[0];
	}

	/// <summary>Fills in the lobby's create-team form and presses OK; waits for the own team's seats.</summary>
	static void CreateTeam(JobHarness run, string name, string password)
	{
		JobHarness.Click(JobHarness.Field<XUIButton>(Lobby, "m_CreateTeamBtn"));
		// The form is found as a child of the lobby right after the click, with no step between.
		GUI_CreateTeam form = Lobby.GetComponentInChildren<GUI_CreateTeam>();
		JobHarness.Field<NGUIInput>(form, "m_TeamName").text = name;
		JobHarness.Field<NGUIInput>(form, "m_Password").text = password;
		JobHarness.Click(JobHarness.Field<XUIButton>(form, "m_OKBtn"));
		// Seat 0 holding player info means the client shows the new team with its creator.
		run.StepUntil(() => Seat(0).PlayerInfo != null, "the own team");
	}

	[Fact]
	public void BrowsingShowsTheEntryWindowAndJoiningOpensTheLobby()
	{
		using (JobHarness run = new JobHarness())
		{
			// Start offsets run on the server clock from now: Rush in 10 minutes, Later in 60, and
			// Season, a normal tournament, in two hours lasting seven days.
			Tournament open = Add(run, "Rush", 10), later = Add(run, "Later", 60);
			Locked(run, () => run.Server.State.AddTournament("Season", ETournamentMode.eTournamentMode_Normal, TimeSpan.FromHours(2), TimeSpan.FromDays(7), 2, Reward));
			AccountTests.EnterWorld(run);
			GUI_Tournament dlg = Browse(run, 3);
			XUIButton join = JobHarness.Field<XUIButton>(dlg, "m_JoinButton");
			NGUILabel closed = JobHarness.Field<NGUILabel>(dlg, "m_JoinText");

			// Sorted by start: the open one first, shown in detail with the join button.
			Assert.Equal("Rush", MenuObject.Instance.CurrentActivityInfos[open.Info.ID].title);
			Assert.True(join.gameObject.activeSelf);
			// Later, an hour away, is not open for entry: the join button hides and the closed
			// text shows.
			JobHarness.Click(JobHarness.Field<System.Collections.Generic.List<GUI_TournamentItem>>(dlg, "m_Items")[1]);
			Assert.False(join.gameObject.activeSelf);
			Assert.True(closed.gameObject.activeSelf);
			// A normal tournament takes entries at any time.
			JobHarness.Click(JobHarness.Field<System.Collections.Generic.List<GUI_TournamentItem>>(dlg, "m_Items")[2]);
			Assert.True(join.gameObject.activeSelf);
			// Rush is selected again so the join goes to it.
			JobHarness.Click(JobHarness.Field<System.Collections.Generic.List<GUI_TournamentItem>>(dlg, "m_Items")[0]);
			JobHarness.Click(join);
			run.StepUntil(() => JobHarness.CurrentPanelName == "TornamentLobby_Panel" && TeamPages() == 1, "the lobby's team list");

			Assert.True(PlayerInfomation.Instance.InTournament);
			Assert.Equal("Rush", JobHarness.Field<NGUILabel>(Lobby, "m_TitleText").text);
			// Only Rush gained the player on the server.
			Assert.Same(open, Locked(run, () => Me(run).Tournament));
			Assert.Empty(later.Players);
			// A destroyed Unity object converts to false, so the wait accepts a destroyed dialog
			// as well as a hidden one.
			run.StepUntil(() => !dlg || !dlg.gameObject.activeInHierarchy, "the dialog to close");
			Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
		}
	}

	[Fact]
	public void CreatingATeamSeatsTheCreatorAsMasterAndLeavingItReturnsToTheList()
	{
		using (JobHarness run = new JobHarness())
		{
			Tournament t = Add(run, "Rush", 10);
			JoinTournament(run);
			CreateTeam(run, "Reds", string.Empty);

			TournamentTeam team = Locked(run, () => Me(run).TournamentTeam);
			Assert.Equal("Reds", team.Name);
			Assert.True(Seat(0).PlayerInfo.isTeamMaster);
			Assert.Equal("Reds", PlayerInfomation.Instance.RoomTeamName);
			Assert.True(PlayerInfomation.Instance.InTeam);
			// The team count comes by a separate push, so it is waited for rather than asserted.
			run.StepUntil(() => PlayerInfomation.Instance.TournamentTeamNum == 1, "the team count push");

			JobHarness.Click(JobHarness.Field<XUIButton>(Lobby, "m_LeaveTeamBtn"));
			// An empty row 0 shows the team list again; the team is removed from the tournament
			// once its only member leaves.
			run.StepUntil(() => !PlayerInfomation.Instance.InTeam && TeamRow(0).TeamInfo == null, "the team list again");
			Assert.Empty(t.Teams);
			Assert.Empty(PlayerInfomation.Instance.PlayerTeamPositionInfoList);
		}
	}

	[Fact]
	public void ATeamNeedsANameAndTheLobbyShowsItInWords()
	{
		using (JobHarness run = new JobHarness())
		{
			Add(run, "Rush", 10);
			JoinTournament(run);
			JobHarness.Click(JobHarness.Field<XUIButton>(Lobby, "m_CreateTeamBtn"));
			// OK is pressed on the empty form, and the refusal popup is asserted with no step in
			// between, so it appears during the click.
			JobHarness.Click(JobHarness.Field<XUIButton>(Lobby.GetComponentInChildren<GUI_CreateTeam>(), "m_OKBtn"));
			Assert.Equal("Please enter a team name.", AccountTests.PopupText);
			AccountTests.ClosePopup(true);

			CreateTeam(run, "Reds", string.Empty);
			Assert.Equal("Team:Reds", JobHarness.Field<NGUILabel>(Lobby, "m_TeamNameText").text);
			// The state line is waited for because its counts arrive after the team is created.
			run.StepUntil(() => JobHarness.Field<NGUILabel>(Lobby, "m_StateText").text == "Teams: 1   Matches: 0", "the team count in words");
			Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
		}
	}

	[Fact]
	public void TheListPollShowsAnotherPlayersTeamAndARowClickJoinsIt()
	{
		using (JobHarness run = new JobHarness())
		{
			Tournament t = Add(run, "Rush", 10);
			JoinTournament(run);
			using (Peer bob = new Peer(run, "bob"))
			{
				// Bob joins and creates Blues by raw requests; the local client learns of the team
				// only from the team-list poll.
				bob.Send(ProtocolGame_SendRequest.JoinTournament(t.Info.ID));
				bob.Send(ProtocolGame_SendRequest.CreateTeam(new STeamSettingInfo { TeamName = "Blues" }));
				run.StepUntil(() => TeamRow(0).TeamInfo != null, "the polled team list", 6);
				Assert.Equal("Blues", TeamRow(0).TeamInfo.TeamName);
				Assert.Equal(1, TeamRow(0).TeamInfo.TeamChangeInfo.curNum);

				// Clicking the row of a team without a password joins it directly.
				JobHarness.Click(TeamRow(0));
				run.StepUntil(() => PlayerInfomation.Instance.InTeam, "the joined team");
				Assert.Equal(new[] { "bob", "Heroalice" }, new[] { Seat(0).PlayerInfo.nickname, Seat(1).PlayerInfo.nickname });
				Assert.Equal(2, Locked(run, () => bob.Character.TournamentTeam.Seats.Count));
				Assert.Equal("Blues", PlayerInfomation.Instance.RoomTeamName);

				// The master's connection drops: the team passes to the one left.
				bob.Dispose();
				run.StepUntil(() => PlayerInfomation.Instance.PlayerTeamPositionInfoList.Count == 1
					&& PlayerInfomation.Instance.PlayerTeamPositionInfoList["Heroalice"].isTeamMaster, "the hand-over");
				// The dropped player is also gone from the tournament's player list on the server.
				Assert.Empty(Locked(run, () => t.Players.FindAll(c => c.Character == bob.Character)));
			}
		}
	}

	[Fact]
	public void AWrongTeamPasswordIsRefusedAndTheRightOneJoins()
	{
		using (JobHarness run = new JobHarness())
		{
			Tournament t = Add(run, "Rush", 10);
			JoinTournament(run);
			using (Peer bob = new Peer(run, "bob"))
			{
				bob.Send(ProtocolGame_SendRequest.JoinTournament(t.Info.ID));
				bob.Send(ProtocolGame_SendRequest.CreateTeam(new STeamSettingInfo { TeamName = "Blues", password = "kiwi" }));
				run.StepUntil(() => TeamRow(0).TeamInfo != null, "the polled team list", 6);
				// The team password does not reach other clients' team rows.
				Assert.NotEqual("kiwi", TeamRow(0).TeamInfo.password);

				// The row is clicked once per password; a locked team opens RoomPassword_Dlg,
				// which is fetched right after the click.
				foreach (string password in new[] { "apple", "kiwi" })
				{
					JobHarness.Click(TeamRow(0));
					GUI_RoomPassword dlg = PanelManagerCtrl.GetDialogComponent<GUI_RoomPassword>("RoomPassword_Dlg");
					run.Steps(2);
					JobHarness.Field<NGUIInput>(dlg, "m_PasswordField").text = password;
					JobHarness.Click(JobHarness.Field<XUIButton>(dlg, "m_SubmitButton"));
					if (password == "apple")
					{
						// The wrong password gets the same error text as a room password, and the
						// player stays out of the team.
						run.StepUntil(() => AccountTests.PopupText != null, "the error popup");
						Assert.Equal(Localization.instance.Get("eGS_PasswordError"), AccountTests.PopupText);
						Assert.False(PlayerInfomation.Instance.InTeam);
						AccountTests.ClosePopup(true);
						run.Steps(2);
					}
				}
				run.StepUntil(() => PlayerInfomation.Instance.InTeam, "the joined team");
				Assert.Equal(2, Locked(run, () => bob.Character.TournamentTeam.Seats.Count));
			}
		}
	}

	[Fact]
	public void TheMasterSeesAJoinerPushedAndKicksThem()
	{
		using (JobHarness run = new JobHarness())
		{
			Tournament t = Add(run, "Rush", 10);
			JoinTournament(run);
			CreateTeam(run, "Reds", string.Empty);
			using (Peer bob = new Peer(run, "bob"))
			{
				bob.Send(ProtocolGame_SendRequest.JoinTournament(t.Info.ID));
				// Bob joins by the team's server index with no password.
				bob.Send(ProtocolGame_SendRequest.JoinTeam(Locked(run, () => Me(run).TournamentTeam.Index), string.Empty));
				run.StepUntil(() => Seat(1).PlayerInfo != null, "the joiner's seat");
				Assert.Equal("bob", Seat(1).PlayerInfo.nickname);

				// Kicking needs the kick toggle on; the seat's model holder carries its team seat.
				JobHarness.Click(Seat(1).m_ModelHolder.GetComponent<XUIButton>());
				run.Steps(5);
				Assert.NotNull(Locked(run, () => bob.Character.TournamentTeam));
				JobHarness.Field<NGUICheckbox>(Lobby, "m_KickButton").isChecked = true;
				JobHarness.Click(Seat(1).m_ModelHolder.GetComponent<XUIButton>());
				// After the kick the server clears bob's team and the client unticks the kick
				// toggle.
				run.StepUntil(() => Seat(1).PlayerInfo == null, "the emptied seat");

				Assert.Null(Locked(run, () => bob.Character.TournamentTeam));
				Assert.Single(PlayerInfomation.Instance.PlayerTeamPositionInfoList);
				Assert.False(JobHarness.Field<NGUICheckbox>(Lobby, "m_KickButton").isChecked);
			}
		}
	}

	[Fact]
	public void TheStartOnTheServersClockAnnouncesRoundOne()
	{
		using (JobHarness run = new JobHarness())
		{
			Add(run, "Rush", 10);
			JoinTournament(run);
			CreateTeam(run, "Reds", string.Empty);
			// Moving the server clock ten minutes ahead reaches Rush's start, so the server
			// announces round one.
			lock (run.Server.State) run.Server.State.ClockOffset = TimeSpan.FromMinutes(10);
			run.StepUntil(() => PlayerInfomation.Instance.TournamentRound == 1, "the round announcement");

			Assert.Equal("Round 1\nstart in:", JobHarness.Field<NGUILabel>(Lobby, "m_CountTitleText").text);
			Assert.False(JobHarness.Field<XUIButton>(Lobby, "m_LeaveTeamBtn").isEnabled);
			// The announced round start lies about half a minute after the test's real clock.
			Assert.InRange((PlayerInfomation.Instance.TournamentInfo.startTime - DateTimeOffset.UtcNow.ToUnixTimeSeconds()), 25, 31);
		}
	}

	[Fact]
	public void LeavingTheTournamentAfterConfirmingPaysTheScoreAndReturnsToTheArena()
	{
		using (JobHarness run = new JobHarness())
		{
			Tournament t = Add(run, "Rush", 10);
			JoinTournament(run);
			CreateTeam(run, "Reds", string.Empty);
			// A score of 40 is set on the server for the local character before leaving.
			lock (run.Server.State) t.Scores[Me(run).Id] = 40;

			JobHarness.Click(JobHarness.Field<XUIButton>(Lobby, "m_BackBtn"));
			run.StepUntil(() => AccountTests.PopupText != null, "the confirmation");
			// Declining keeps the player in the tournament; only the confirmed leave below takes
			// effect.
			AccountTests.ClosePopup(false);
			run.Steps(5);
			Assert.True(PlayerInfomation.Instance.InTournament);

			JobHarness.Click(JobHarness.Field<XUIButton>(Lobby, "m_BackBtn"));
			run.StepUntil(() => AccountTests.PopupText != null, "the confirmation");
			AccountTests.ClosePopup(true);
			run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel" && !PlayerInfomation.Instance.InTournament, "the arena");

			// Leaving pays out the score: client and server both show 40, and the player's team
			// and tournament entry are gone.
			Assert.Equal(40, PlayerInfomation.Instance.TournamentScore);
			Assert.False(PlayerInfomation.Instance.InTeam);
			Assert.Empty(t.Players);
			Assert.Empty(t.Teams);
			Assert.Equal(40, Locked(run, () => Me(run).TournamentScore));
		}
	}
}
