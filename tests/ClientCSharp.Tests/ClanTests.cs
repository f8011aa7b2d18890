/*
 * Tests the clan screens. Each test seeds accounts, characters and guilds straight into
 * run.Server.State, logs one account in through Play, opens the clan panel from the lobby and
 * clicks widgets it reaches by field name. Assertions compare the client's PlayerInfomation and
 * widget text with the server's Guild and Character objects; popups are read and closed through
 * AccountTests helpers. AddPlayer must run before Play for the same account, and OpenClan expects
 * the lobby's Arena_Panel to be showing. LobbyTests raw players act as other members who are
 * online, so that server pushes to them can be read.
 */
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The clan jobs: create, list and apply, the home page, members and applicants, shop, talents, leaderboards.</summary>
public class ClanTests
{
	/// <summary>A character of the level on a new account (not logged in).</summary>
	internal static Character AddPlayer(JobHarness run, string account, int level)
	{
		// Every account gets the password "secret", which Play relies on; the character is named
		// "Hero" plus the account.
		run.Server.State.AddAccount(account, "secret");
		lock (run.Server.State)
			return run.Server.State.AddCharacter(run.Server.State.Accounts[account], "Hero" + account, 0, level);
	}

	/// <summary>Logs the account's first character into the world (ends on Arena_Panel).</summary>
	internal static void Play(JobHarness run, string account)
	{
		LoginTests.LogIn(run, account, "secret");
		AccountTests.ChooseAndPlay(run, 0);
	}

	/// <summary>The lobby's clan button: Clan_Panel for a member, ClanEmpty_Panel for the rest.</summary>
	internal static GUI_ClanHomePage OpenClan(JobHarness run, string panel)
	{
		if (panel == "Clan_Panel")	// the guild pushed on entering the world, then its info and details
			run.StepUntil(() => PlayerInfomation.Instance.GuildInfo != null && PlayerInfomation.Instance.GuildDetailInfo != null, "the guild's info");
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_GoClan"));
		// The panel name is both the condition and the label for the wait, so a timeout names the
		// page that never appeared.
		run.StepUntil(() => JobHarness.CurrentPanelName == panel, panel);
		run.Steps(3);
		return PanelManagerCtrl.GetPanelComponent<GUI_ClanHomePage>(panel);
	}

	static void Click(object owner, string field)
	{
		// The field is read as a plain Component, so one helper can click buttons and checkboxes
		// alike.
		JobHarness.Click(JobHarness.Field<Component>(owner, field));
	}

	/// <summary>Waits for the common popup and returns its text.</summary>
	static string AwaitPopup(JobHarness run)
	{
		run.StepUntil(() => AccountTests.PopupText != null, "a popup");
		return AccountTests.PopupText;
	}

	/// <summary>Clicks the open context menu's button with this (localized) label.</summary>
	static void ContextAction(string key)
	{
		GUI_ContextMenu menu = PanelManagerCtrl.GetDialogComponent<GUI_ContextMenu>("ContextMenu_Dlg");
		// Inactive labels are searched too (true), and each label's parent holds the button that
		// is clicked.
		foreach (NGUILabel label in JobHarness.Field<NGUITable>(menu, "m_ButtonList").GetComponentsInChildren<NGUILabel>(true))
			if (label.text == Localization.instance.Get(key)) { JobHarness.Click(label.transform.parent.GetComponent<XUIButton>()); return; }
		// A label that is not in the menu throws at once instead of leaving the test to time out
		// later.
		throw new KeyNotFoundException(key);
	}

	static List<GUI_ClanMemberItem> Roster(GUI_ClanHomePage page)
	{
		return JobHarness.Field<List<GUI_ClanMemberItem>>(page.GetComponent<GUI_ClanMember>(), "m_Items");
	}

	static GUI_ClanMemberItem Row(GUI_ClanHomePage page, int charId)
	{
		// A row matches on charID as either a member or an applicant; null means the character has
		// no row, which the kick step waits for.
		return Roster(page).Find(i => (i.MemberInfo != null && i.MemberInfo.charID == charId) || (i.ApplicantInfo != null && i.ApplicantInfo.charID == charId));
	}

	[Fact]
	public void CreatingAClanOpensItsPage()
	{
		using (JobHarness run = new JobHarness())
		{
			Character me = AddPlayer(run, "alice", 20);
			Play(run, "alice");
			GUI_ClanHomePage empty = OpenClan(run, "ClanEmpty_Panel");
			Click(empty, "m_CreateButton");
			GUI_ClanCreate dlg = null;
			run.StepUntil(() => (dlg = PanelManagerCtrl.GetDialogComponent<GUI_ClanCreate>("ClanCreate_Dlg")) != null && dlg.gameObject.activeInHierarchy, "the create dialog");
			run.Steps(3);
			JobHarness.Field<NGUIInput>(dlg, "m_ClanNameInput").text = "Wolves";
			Click(dlg, "m_Step1NextBtn");
			// The badge: the third symbol, then the fifth shape (the two kinds are one radio pair).
			List<XUIButton> parts = JobHarness.Field<List<XUIButton>>(dlg, "m_IconItems");
			Click(dlg, "m_ShowSignBtn");
			JobHarness.Click(parts[2]);
			Click(dlg, "m_ShowShapeBtn");
			Assert.False(JobHarness.Field<NGUICheckbox>(dlg, "m_ShowSignBtn").isChecked);
			JobHarness.Click(parts[4]);
			Click(dlg, "m_Step2NextBtn");
			JobHarness.Field<NGUIInput>(dlg, "m_ClanIntroInput").text = "We hunt at night";
			Click(dlg, "m_Step3NextBtn");
			int badge = JobHarness.Field<GUI_ClanIcon>(dlg, "m_Icon").Value;
			// Shape is in the bits from 16 up and the symbol is in the low byte: the fifth shape,
			// parts[4], gives 5 and the third symbol, parts[2], gives 3.
			Assert.Equal((5, 3), (badge >> 16, badge & 0xff));
			Click(dlg, "m_OKButton");

			// A GuildID above zero shows the client has joined the new clan.
			run.StepUntil(() => JobHarness.CurrentPanelName == "Clan_Panel" && PlayerInfomation.Instance.GuildID > 0, "the clan page");
			Guild g = run.Server.State.Guilds[PlayerInfomation.Instance.GuildID];
			Assert.Equal(("Wolves", "We hunt at night", badge, me), (g.Name, g.Intro, g.Badge, g.Header));
			// Privilege 1 is the leader's rank, the same rank a hand-over gives the new leader.
			Assert.Equal(1, PlayerInfomation.Instance.GuildPrivilege);
			Assert.Equal("Wolves", PlayerInfomation.Instance.GuildName);
			run.StepUntil(() => JobHarness.Field<NGUILabel>(PanelManagerCtrl.GetPanelComponent<GUI_ClanHomePage>("Clan_Panel"), "m_ClanName").text == "Wolves", "the clan's name on its page");
		}
	}

	[Fact]
	public void TooLowALevelCannotStartTheWizardAndTheServerRefusesItToo()
	{
		using (JobHarness run = new JobHarness())
		{
			AccountTests.EnterWorld(run);	// level 10
			GUI_ClanHomePage empty = OpenClan(run, "ClanEmpty_Panel");
			Click(empty, "m_CreateButton");
			// The client refuses before sending anything; no wizard opens.
			Assert.Equal(Localization.instance.Get("eGuildError_Create_LevelLimit"), AwaitPopup(run));
			AccountTests.ClosePopup(true);

			// The server keeps the same rule when asked directly.
			CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CreateGuild("Wolves", 1, ""));
			Assert.Equal(Localization.instance.Get("eGuildError_Create_LevelLimit"), AwaitPopup(run));
			Assert.Empty(run.Server.State.Guilds);
		}
	}

	[Fact]
	public void TheClanListPagesAndAnApplicationElsewhereAsksBeforeMoving()
	{
		using (JobHarness run = new JobHarness())
		{
			// Twelve clans whose leaders are levels 15 to 26. Clan11 ranks first, and at 10 rows
			// per page the list shows "1/2".
			lock (run.Server.State)
				for (int i = 0; i < 12; i++)
				{
					Character leader = AddPlayer(run, "lead" + i, 15 + i);	// higher level, more power: listed first
					run.Server.State.AddGuild(leader, "Clan" + i, 1, "intro " + i);
				}
			Character me = AddPlayer(run, "alice", 10);
			Play(run, "alice");
			GUI_ClanHomePage empty = OpenClan(run, "ClanEmpty_Panel");
			Click(empty, "m_JoinButton");
			GUI_ClanList list = null;
			run.StepUntil(() => (list = PanelManagerCtrl.GetPanelComponent<GUI_ClanList>("ClanList_Panel")) != null
				&& JobHarness.Field<SpriteText>(list, "m_PageText").Text == "1/2", "the first page");
			// The same row objects are refilled for each page, so this list is read again after
			// paging.
			List<GUI_ClanListItem> rows = JobHarness.Field<List<GUI_ClanListItem>>(list, "m_Items");
			Assert.Equal("Clan11", rows[0].GuildInfo.guildName);

			AccountTests.Tap(JobHarness.Field<UIButton>(list, "m_NextPageButton"));
			run.StepUntil(() => JobHarness.Field<SpriteText>(list, "m_PageText").Text == "2/2", "the second page");
			// Page 2 holds only the two lowest clans, and its third row is left empty.
			Assert.Equal(new[] { "Clan1", "Clan0" }, new[] { rows[0].GuildInfo.guildName, rows[1].GuildInfo.guildName });
			Assert.Null(rows[2].GuildInfo);

			Click(list, "m_JoinButton");	// the page's first clan is selected
			Assert.Equal(Localization.instance.Get("Success_GuildApply"), AwaitPopup(run));
			AccountTests.ClosePopup(true);
			Assert.Equal("Clan1", me.AppliedGuild.Name);

			JobHarness.Click(rows[1]);	// select Clan0 (one row at a time), apply: the pending application asks first
			Assert.False(rows[0].GetComponent<NGUICheckbox>().isChecked);
			Click(list, "m_JoinButton");
			Assert.Equal(Localization.instance.Get("eGuildError_Apply_InApply"), AwaitPopup(run));
			// Confirming the question withdraws the pending application; a second popup then
			// reports the new one.
			AccountTests.ClosePopup(true);
			Assert.Equal(Localization.instance.Get("Success_GuildApply"), AwaitPopup(run));
			Assert.Equal("Clan0", me.AppliedGuild.Name);
			Assert.DoesNotContain(me, run.Server.State.Guilds[2].Applicants);	// Clan1's
		}
	}

	[Fact]
	public void TheLeaderEditsTheBoardAndDismissesTheClan()
	{
		using (JobHarness run = new JobHarness())
		{
			Character me = AddPlayer(run, "alice", 20), other = AddPlayer(run, "bob", 12);
			Guild g;
			// The guild is seeded with a 0x010203 badge, bob joins at privilege 3 (a plain member)
			// and a board text is set.
			lock (run.Server.State) { g = run.Server.State.AddGuild(me, "Wolves", 0x010203, "intro"); g.Join(other, 3); g.Board = "Welcome"; }
			Play(run, "alice");
			GUI_ClanHomePage page = OpenClan(run, "Clan_Panel");
			// Two members out of a cap of 30.
			run.StepUntil(() => JobHarness.Field<NGUILabel>(page, "m_ClanNum").text == "2/30", "the clan's info");
			Assert.Equal("Welcome", JobHarness.Field<NGUILabel>(page, "m_ClanNews").text);
			Assert.Equal(0x010203, JobHarness.Field<GUI_ClanIcon>(page, "m_ClanIcon").Value);

			Click(page, "m_EditButton");
			JobHarness.Field<NGUIInput>(page, "m_ClanNewsInput").text = "Meet at nine";
			Click(page, "m_EditSaveButton");
			run.StepUntil(() => g.Board == "Meet at nine", "the new board on the server");

			Click(page, "m_DismissButton");
			Assert.Equal(Localization.instance.Get("Confirm_GuildDismiss"), AwaitPopup(run));
			AccountTests.ClosePopup(true);
			run.StepUntil(() => JobHarness.CurrentPanelName == "ClanEmpty_Panel" && PlayerInfomation.Instance.GuildID == 0, "the empty clan page");
			// Dismissing removes the guild on the server and clears the other member's guild as
			// well.
			Assert.Empty(run.Server.State.Guilds);
			Assert.Null(other.Guild);
		}
	}

	[Fact]
	public void AMemberQuits()
	{
		using (JobHarness run = new JobHarness())
		{
			Character leader = AddPlayer(run, "lead", 20), me = AddPlayer(run, "alice", 12);
			Guild g;
			lock (run.Server.State) { g = run.Server.State.AddGuild(leader, "Wolves", 1, ""); g.Join(me, 3); }
			Play(run, "alice");
			run.StepUntil(() => PlayerInfomation.Instance.GuildID == g.Id, "the guild pushed on entering");
			GUI_ClanHomePage page = OpenClan(run, "Clan_Panel");
			run.StepUntil(() => JobHarness.Field<NGUILabel>(page, "m_DismissText").text == Localization.instance.Get("Clan_Quit"), "the quit button");
			Click(page, "m_DismissButton");
			Assert.Equal(Localization.instance.Get("Confirm_GuildQuit"), AwaitPopup(run));
			AccountTests.ClosePopup(true);
			run.StepUntil(() => JobHarness.CurrentPanelName == "ClanEmpty_Panel", "the empty clan page");
			Assert.Equal(0, PlayerInfomation.Instance.GuildID);
			// Only the leader is left in the member list.
			Assert.Equal(new[] { leader }, g.Members.ToArray());
		}
	}

	[Fact]
	public void TheLeaderApprovesPromotesDemotesHandsOverAndKicksWithPushesToTheMember()
	{
		using (JobHarness run = new JobHarness())
		{
			Character me = AddPlayer(run, "alice", 20), bob = AddPlayer(run, "bob", 16), carl = AddPlayer(run, "carl", 18);
			Guild g;
			// Bob is made an applicant on both sides, with his AppliedGuild and the guild's
			// applicant list.
			lock (run.Server.State) { g = run.Server.State.AddGuild(me, "Wolves", 1, ""); g.Join(carl, 3); bob.AppliedGuild = g; g.Applicants.Add(bob); }
			using (LobbyTests.RawPlayer carlOnline = new LobbyTests.RawPlayer(run, "carl"))
			using (LobbyTests.RawPlayer bobOnline = new LobbyTests.RawPlayer(run, "bob"))
			{
				// These first pushes are drained now, so each later Wait reads the push caused by
				// an action in this test.
				carlOnline.Wait(ProtocolGame_METHOD.uMethodID_UpdatePlayerGuildInfo);	// their guilds on entering the world
				bobOnline.Wait(ProtocolGame_METHOD.uMethodID_UpdatePlayerGuildInfo);
				Play(run, "alice");
				GUI_ClanHomePage page = OpenClan(run, "Clan_Panel");
				run.StepUntil(() => Row(page, carl.Id) != null, "the roster");
				// The member panel switches to its applicant view before bob's row can be found.
				JobHarness.Click(JobHarness.Field<NGUICheckbox>(page.GetComponent<GUI_ClanMember>(), "m_ShowApplicantBtn"));
				run.StepUntil(() => Row(page, bob.Id) != null, "the applicants");
				JobHarness.Click(Row(page, bob.Id));
				ContextAction("Context_Approve");
				Assert.Equal(string.Format(Localization.instance.Get("Success_GuildApprove"), bob.Name), AwaitPopup(run));
				AccountTests.ClosePopup(true);
				// An approved applicant enters at privilege 3.
				Assert.Equal((g, 3), (bob.Guild, bob.GuildPrivilege));
				Packet push = bobOnline.Wait(ProtocolGame_METHOD.uMethodID_UpdatePlayerGuildInfo);
				Assert.Equal((g.Id, "Wolves"), (push.ReadInt(), push.ReadString()));

				JobHarness.Click(JobHarness.Field<NGUICheckbox>(page.GetComponent<GUI_ClanMember>(), "m_ShowMemberListBtn"));
				// Promote takes bob to 2 and Demote back to 3. The roster is rebuilt after each
				// change, so every pass waits for bob's row again.
				foreach (KeyValuePair<string, int> step in new[] { new KeyValuePair<string, int>("Context_Promote", 2), new KeyValuePair<string, int>("Context_Demote", 3) })
				{
					run.StepUntil(() => Row(page, bob.Id) != null && Row(page, bob.Id).MemberInfo != null, "bob in the roster");
					JobHarness.Click(Row(page, bob.Id));
					ContextAction(step.Key);
					AwaitPopup(run);
					AccountTests.ClosePopup(true);
					Assert.Equal(step.Value, bob.GuildPrivilege);
				}

				JobHarness.Click(Row(page, carl.Id));
				ContextAction("Context_Kick");
				Assert.Equal(string.Format(Localization.instance.Get("Confirm_GuildKick"), carl.Name), AwaitPopup(run));
				AccountTests.ClosePopup(true);
				run.StepUntil(() => Row(page, carl.Id) == null, "carl gone from the roster");
				// After the kick's confirmation a second popup comes up, and it is closed too.
				AccountTests.ClosePopup(true);
				Assert.Null(carl.Guild);
				push = carlOnline.Wait(ProtocolGame_METHOD.uMethodID_UpdatePlayerGuildInfo);
				// A kicked member is pushed guild id 0 and an empty name.
				Assert.Equal((0, ""), (push.ReadInt(), push.ReadString()));

				JobHarness.Click(Row(page, bob.Id));
				ContextAction("Context_HandOver");
				AwaitPopup(run);
				AccountTests.ClosePopup(true);
				// The hand-over swaps ranks: bob becomes header at 1 and alice drops to 3.
				Assert.Equal((bob, 1, 3), (g.Header, bob.GuildPrivilege, me.GuildPrivilege));
				run.StepUntil(() => PlayerInfomation.Instance.GuildPrivilege == 3, "the roster reading the new rank");
			}
		}
	}

	[Fact]
	public void TheShopUnlocksAnItemThenSellsItForSpirit()
	{
		using (JobHarness run = new JobHarness())
		{
			Character me = AddPlayer(run, "alice", 20);
			Guild g;
			// The guild has 25 unlock points and alice has 100 spirit.
			lock (run.Server.State) { g = run.Server.State.AddGuild(me, "Wolves", 1, ""); g.UnlockPoint = 25; me.Spirit = 100; }
			Play(run, "alice");
			GUI_ClanHomePage page = OpenClan(run, "Clan_Panel");
			run.StepUntil(() => PlayerInfomation.Instance.GuildDetailInfo != null && PlayerInfomation.Instance.Spirit == 100, "the guild details and spirit");
			NGUICheckbox news = JobHarness.Field<NGUICheckbox>(page, "m_TabNewsBtn"), shopTab = JobHarness.Field<NGUICheckbox>(page, "m_TabShopBtn");
			Assert.True(news.isChecked);	// the page opens on its news
			JobHarness.Click(shopTab);
			JobHarness.Click(shopTab);	// a second click keeps the tab
			GUI_ClanShop shop = null;
			run.StepUntil(() => (shop = page.GetComponentInChildren<GUI_ClanShop>()) != null, "the shop tab");
			run.Steps(3);
			Assert.True(shopTab.isChecked && !news.isChecked && shop.gameObject.activeInHierarchy);
			GUI_ClanShopItem clover = JobHarness.Field<List<GUI_ClanShopItem>>(shop, "m_Items").Find(i => i.ShopItem != null && i.ShopItem.Id == 830001);

			Click(clover, "m_BuyButton");	// locked: the leader may unlock it
			Assert.Equal(Localization.instance.Get("Confirm_GuildUnlockItem"), AwaitPopup(run));
			AccountTests.ClosePopup(true);
			run.StepUntil(() => PlayerInfomation.Instance.GuildDetailInfo.unlockiteminfos.ContainsKey(830001), "the unlock in the details");
			// Unlocking costs 10 points, from 25 to 15, and the shop's label follows the server.
			Assert.Equal(15u, g.UnlockPoint);
			Assert.Equal("15", JobHarness.Field<NGUILabel>(shop, "m_UnlockPointText").text);

			Click(clover, "m_BuyButton");	// unlocked: the buy dialog
			GUI_Buy buy = null;
			run.StepUntil(() => (buy = PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg")) != null && buy.gameObject.activeInHierarchy, "the buy dialog");
			run.Steps(3);
			AccountTests.Tap(JobHarness.Field<UIButton>(buy, "m_BuyButton"));
			// Buying the item costs 30 spirit, from 100 to 70.
			run.StepUntil(() => PlayerInfomation.Instance.Spirit == 70, "the spirit push");
			run.StepUntil(() => PlayerInfomation.Instance.GuildDetailInfo.dayguildSpiritlimit.leftspirit == 970, "the spirit limit push");
			// The bought item lands in bag 2 with a count of 1.
			Assert.Contains(me.Bag(2).Values, i => i.ID == 830001 && i.count == 1);
		}
	}

	[Fact]
	public void TalentsUnlockInOrder()
	{
		using (JobHarness run = new JobHarness())
		{
			Character me = AddPlayer(run, "alice", 20);
			Guild g;
			lock (run.Server.State) { g = run.Server.State.AddGuild(me, "Wolves", 1, ""); g.Spirit = 150; }
			Play(run, "alice");
			GUI_ClanHomePage page = OpenClan(run, "Clan_Panel");
			run.StepUntil(() => PlayerInfomation.Instance.GuildDetailInfo != null && PlayerInfomation.Instance.GuildPrivilege == 1, "the guild details");
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(page, "m_TabTalentBtn"));
			GUI_ClanTalent talents = null;
			run.StepUntil(() => (talents = page.GetComponentInChildren<GUI_ClanTalent>()) != null, "the talent tab");
			run.Steps(3);
			List<GUI_ClanTalentItem> items = JobHarness.Field<List<GUI_ClanTalentItem>>(talents, "m_Items");
			GUI_ClanTalentItem level1 = items.Find(i => JobHarness.Field<int>(i, "m_ItemID") == 1001), level2 = items.Find(i => JobHarness.Field<int>(i, "m_ItemID") == 1002);

			Click(level2, "m_BuyButton");	// level II before level I: the server names the missing level
			// The first popup is closed to proceed; the server's refusal arrives as the next
			// popup.
			AccountTests.ClosePopup(true);
			Assert.Equal(string.Format(Localization.instance.Get("eGuildError_UnlockAbility_NotExist"), DataManager.Instance.ClanTalentData[1001].Name), AwaitPopup(run));
			AccountTests.ClosePopup(true);
			Assert.Empty(g.Abilities);

			Click(level1, "m_BuyButton");
			AccountTests.ClosePopup(true);
			run.StepUntil(() => PlayerInfomation.Instance.GuildDetailInfo.unlockabilityinfos.ContainsKey(1001), "the unlocked talent");
			Assert.Equal(50u, g.Spirit);
			Assert.False(JobHarness.Field<XUIButton>(level1, "m_BuyButton").isEnabled);
		}
	}

	[Fact]
	public void TheLobbysRankButtonOpensTheLeaderboardOnThePlayers()
	{
		using (JobHarness run = new JobHarness())
		{
			Character a = AddPlayer(run, "lead1", 20);
			// A score of 40 puts lead1 alone at the top of the players' board.
			lock (run.Server.State) a.TournamentScore = 40;
			AccountTests.EnterWorld(run);
			JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_GoRank"));
			GUI_ClanBoard board = null;
			run.StepUntil(() => JobHarness.CurrentPanelName == "LeaderBoard_Panel" && (board = PanelManagerCtrl.GetPanelComponent<GUI_ClanBoard>("LeaderBoard_Panel")) != null
				&& JobHarness.Field<NGUILabel>(JobHarness.Field<List<GUI_ClanBoardItem>>(board, "m_Items")[0], "m_NameText").text == a.Name, "the players' board");
			Assert.True(board.gameObject.activeInHierarchy);
			NGUICheckbox person = JobHarness.Field<NGUICheckbox>(board, "m_ShowPersonBtn");
			JobHarness.Click(person);	// a second click keeps the view
			Assert.True(person.isChecked);
			// The person and clan views are one radio pair, so choosing the clan view clears the
			// person view.
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(board, "m_ShowClanBtn"));
			Assert.False(person.isChecked);
			Click(board, "m_BackButton");
			run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel", "back in the lobby");
		}
	}

	[Fact]
	public void TheLeaderboardsRankClansAndPlayersByTournamentScore()
	{
		using (JobHarness run = new JobHarness())
		{
			Character a = AddPlayer(run, "lead1", 20), b = AddPlayer(run, "lead2", 20);
			lock (run.Server.State)
			{
				run.Server.State.AddGuild(a, "Low", 1, "");
				run.Server.State.AddGuild(b, "High", 1, "");
				a.TournamentScore = 40; b.TournamentScore = 90;
			}
			// Eight more level-1 players are added; the player table is awaited at 11 entries,
			// which makes two pages of 10.
			for (int i = 3; i <= 10; i++) AddPlayer(run, "lead" + i, 1);	// 11 players: two pages of 10
			AccountTests.EnterWorld(run);
			GUI_ClanHomePage empty = OpenClan(run, "ClanEmpty_Panel");
			Click(empty, "m_ClanBoardButton");
			GUI_ClanBoard board = null;
			run.StepUntil(() => (board = PanelManagerCtrl.GetPanelComponent<GUI_ClanBoard>("ClanBoard_Panel")) != null
				&& JobHarness.Field<vectorGuildLeaderboardInfos>(board, "m_GuildScoreTable").Count == 2
				&& JobHarness.Field<vectorLeaderboardInfos>(board, "m_ScoreTable").Count == 11, "both tables");
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(board, "m_ShowClanBtn"));
			List<GUI_ClanBoardItem> rows = JobHarness.Field<List<GUI_ClanBoardItem>>(board, "m_Items");
			// Clans are ranked by their leaders' scores, High (90) above Low (40), and the third
			// row is blank.
			Assert.Equal(new[] { "High", "Low", "" }, rows.GetRange(0, 3).ConvertAll(r => JobHarness.Field<NGUILabel>(r, "m_NameText").text).ToArray());
			JobHarness.Click(JobHarness.Field<XUIButton>(board, "m_NextPageBtn"));	// the clan view has one page: next wraps to it
			Assert.Equal("High", JobHarness.Field<NGUILabel>(rows[0], "m_NameText").text);
			vectorLeaderboardInfos players = JobHarness.Field<vectorLeaderboardInfos>(board, "m_ScoreTable");
			SLeaderboardInfo top = (SLeaderboardInfo)players[0];
			// The top player entry is lead2, ranked 1 with 90.
			Assert.Equal((b.Name, 1, 90), (top.nickname, top.no, top.value));
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(board, "m_ShowPersonBtn"));
			JobHarness.Click(JobHarness.Field<XUIButton>(board, "m_NextPageBtn"));	// page 2 of the player view
			// Page 2 of the player view shows only the eleventh entry, followed by a blank row.
			Assert.Equal(new[] { ((SLeaderboardInfo)players[10]).nickname, "" }, rows.GetRange(0, 2).ConvertAll(r => JobHarness.Field<NGUILabel>(r, "m_NameText").text).ToArray());
			Assert.True(board.gameObject.activeInHierarchy);
			// None of the paging may raise an engine exception.
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
