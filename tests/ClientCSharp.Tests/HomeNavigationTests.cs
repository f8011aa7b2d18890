/*
 * Checks two lobby flows against the harness server. The first is visiting another player's home
 * from the context menu; the second is the level gates on the Arena panel's buttons. Menu picks a
 * context-menu entry by its localized label, and Hidden, Open and Button read panel fields through
 * JobHarness.Field. Server characters are set up in run.Server.State, and the tests change them
 * under its lock once the client is running.
 */
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Visiting another player's home, and the lobby's navigation buttons with their level gates.</summary>
public class HomeNavigationTests
{
	/// <summary>
	/// Looked up on each access, so every use gets the panel as it is at that moment.
	/// </summary>
	static GUI_Arena Arena { get { return PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"); } }
	static GUI_FriendHome FriendHome { get { return PanelManagerCtrl.GetPanelComponent<GUI_FriendHome>("FriendHome_Panel"); } }

	/// <summary>Clicks the open context menu's entry with this localization key; returns the menu.</summary>
	static GUI_ContextMenu Menu(JobHarness run, string key)
	{
		// One frame lets the dialog opened by the previous click exist before it is fetched.
		run.Steps(1);
		GUI_ContextMenu menu = PanelManagerCtrl.GetDialogComponent<GUI_ContextMenu>("ContextMenu_Dlg");
		// Labels are compared with the localized text of key, so matching follows the loaded
		// language. The first match is clicked, and no match throws.
		foreach (Transform t in JobHarness.Field<NGUITable>(menu, "m_ButtonList").children)
			if (t.GetComponentInChildren<NGUILabel>().text == Localization.instance.Get(key)) { JobHarness.Click(t.GetComponent<XUIButton>()); return menu; }
		throw new InvalidOperationException("no menu entry " + key);
	}

	static bool Hidden(GUI_HomeDecoDisplay deco, string picture) { return JobHarness.Field<bool>(JobHarness.Field<UIPicture>(deco, picture), "m_hidden"); }

	/// <summary>
	/// Unity's bool conversion counts a null or destroyed menu as closed, as well as an inactive
	/// one.
	/// </summary>
	static bool Open(GUI_ContextMenu menu) { return menu && menu.gameObject.activeInHierarchy; }

	static XUIButton Button(string field) { return JobHarness.Field<XUIButton>(Arena, field); }

	[Fact]
	public void VisitingAPlayerFromTheLobbyListShowsTheirHome()
	{
		using (JobHarness run = new JobHarness())
		{
			Character bob = LobbyTests.AddPlayer(run, "bob", 20);
			lock (run.Server.State)
			{
				bob.Bag(1)[0] = run.Server.State.NewItem(201101, 1, 0);	// wears a bazooka
				bob.Bag(4)[0] = run.Server.State.NewItem(901001, 1, 0);	// wallpaper and floor placed at home
				bob.Bag(4)[1] = run.Server.State.NewItem(902001, 1, 1);
				bob.Bag(4)[2] = run.Server.State.NewItem(903001, 1, 2);	// and a chair
			}
			using (new LobbyTests.RawPlayer(run, "bob"))
			{
				LobbyTests.Enter(run);
				List<GUI_PlayerListItem> rows = JobHarness.Field<List<GUI_PlayerListItem>>(Arena.GetComponentInChildren<GUI_PlayerList>(), "m_PlayersList");
				// List rows show the name with a "Hero" prefix, so bob appears as "Herobob".
				run.StepUntil(() => rows.Exists(r => r.PlayerName == "Herobob"), "bob in the player list");
				JobHarness.Click(rows.Find(r => r.PlayerName == "Herobob").GetComponent<XUIButton>());
				GUI_ContextMenu menu = Menu(run, "Context_Visit");
				run.StepUntil(() => JobHarness.CurrentPanelName == "FriendHome_Panel", "bob's home");
				// The menu closes only after the panel has switched, so this waits separately.
				run.StepUntil(() => !Open(menu), "the menu closed");
				Assert.Equal("Herobob", JobHarness.Field<NGUILabel>(FriendHome, "m_NameText").text);
				Assert.Equal("Lv. 20", JobHarness.Field<SpriteText>(FriendHome, "m_LevelText").Text);
				GUI_HomeDecoDisplay deco = JobHarness.Field<GUI_HomeDecoDisplay>(FriendHome, "m_HomeDeco");
				Assert.False(Hidden(deco, "m_WallPaper"));
				Assert.False(Hidden(deco, "m_Floor"));
				Assert.True(Hidden(deco, "m_Set"));
				Assert.Single(deco.GetComponentsInChildren<GUI_HomeDecoItem>());	// the chair
				GUI_ItemEquipSlot weapon = JobHarness.Field<List<GUI_ItemEquipSlot>>(FriendHome, "m_EquipmentSlotsList")[0];
				Assert.Equal(201101, weapon.GetComponentInChildren<GUI_DraggableItem>().ItemInfo.ID);

				JobHarness.Click(JobHarness.Field<XUIButton>(FriendHome, "m_BackBtn"));
				run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel", "back in the lobby");
				// The message joins the exceptions so a failure lists them.
				Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
			}
		}
	}

	[Fact]
	public void VisitingAFriendWhoWasDeletedOnlyLeavesTheMenuOpen()
	{
		using (JobHarness run = new JobHarness())
		{
			Character bob = LobbyTests.AddPlayer(run, "bob");
			Character me = LobbyTests.AddPlayer(run, "alice");
			// Added before entering, so the friends list loads with exactly one entry.
			me.Friends.Add(new Relation { Id = bob.Id });
			AccountTests.EnterWorld(run);
			run.StepUntil(() => RelationsManager.Instance.FriendsList.Count == 1, "the friends list");
			// Cleared after the list loaded, so the client still has a row for a character the
			// server no longer treats as valid.
			lock (run.Server.State) bob.Valid = false;	// deleted since
			PanelManagerCtrl.ShowDialog("Friends_Dlg");
			GUI_FriendItem row = JobHarness.Field<List<GUI_FriendItem>>(PanelManagerCtrl.GetDialogComponent<GUI_Friends>("Friends_Dlg"), "m_Items")[0];
			run.StepUntil(() => row.FriendInfo != null, "the row filled");
			// A press event selects the radio row before the click opens its menu.
			row.GetComponent<UIRadioBtn>().OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS });
			JobHarness.Click(row.GetComponent<XUIButton>());
			GUI_ContextMenu menu = Menu(run, "Context_Visit");
			run.Steps(20);
			// Twenty frames later the lobby is still current and the menu still open.
			Assert.Equal("Arena_Panel", JobHarness.CurrentPanelName);
			Assert.True(Open(menu));
		}
	}

	[Fact]
	public void ALowLevelLobbyLocksTheButtonsAboveItsLevel()
	{
		using (JobHarness run = new JobHarness())
		{
			LobbyTests.Enter(run, 6);
			run.Steps(2);
			Assert.True(Button("m_GoFurnace").isEnabled);	// crafting from 5
			Assert.False(Button("m_GoMarket").isEnabled);	// market from 7
			Assert.False(Button("m_GoClan").isEnabled);	// clan from 10
			Assert.True(Button("m_TournamentInfo").gameObject.activeSelf);
			Assert.True(Button("m_CreateGame").gameObject.activeSelf);

			// The market gate is 7 and the clan gate is 10, both above level 6.
			JobHarness.Click(Button("m_GoMarket"));	// a locked button takes no click
			JobHarness.Click(Button("m_GoClan"));
			run.Steps(5);
			Assert.Equal("Arena_Panel", JobHarness.CurrentPanelName);
			JobHarness.Click(Button("m_GoShop"));	// the store and home are never locked
			run.StepUntil(() => JobHarness.CurrentPanelName == "Store_Panel", "the store");
		}
	}

	[Fact]
	public void TheGatesFollowTheLevelTheCharacterEntersWith()
	{
		using (JobHarness run = new JobHarness())
		{
			Character me = LobbyTests.Enter(run, 2);
			run.Steps(2);
			Assert.False(Button("m_CreateGame").gameObject.activeSelf);	// rooms from 3, tournaments from 4
			Assert.False(Button("m_TournamentInfo").gameObject.activeSelf);
			Assert.False(Button("m_GoFurnace").isEnabled);

			JobHarness.Click(Button("m_OptionBack"));	// back to the character list
			run.StepUntil(() => JobHarness.CurrentPanelName == "ChooseCharacter_Panel", "the character list");
			// Raised on the server while the client is at the character list; choosing the
			// character again recomputes the gates from level 10.
			lock (run.Server.State) me.Level = 10;	// e.g. won battles meanwhile
			AccountTests.ChooseAndPlay(run, 0);
			Assert.True(Button("m_CreateGame").gameObject.activeSelf);
			Assert.True(Button("m_GoMarket").isEnabled && Button("m_GoClan").isEnabled);
			JobHarness.Click(Button("m_GoMarket"));
			run.StepUntil(() => JobHarness.CurrentPanelName == "Market_Panel", "the market");
		}
	}
}
