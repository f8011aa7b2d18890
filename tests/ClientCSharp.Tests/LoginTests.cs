/*
 * Walks the client from the title screen through the login panel and server list to the character
 * list against the in-process server. OpenLogin and SubmitLogin are shared with other test
 * classes: the first types the account into the login panel, the second presses login and takes
 * the first server. Each step clicks a widget found by private field name and steps the harness
 * until the next panel or popup is current.
 */
using UnityEngine;
using Xunit;

/// <summary>The start and the login job: title screen, login panel, server list, game server.</summary>
public class LoginTests
{
	/// <summary>From the title screen to the login panel, with the account typed in.</summary>
	internal static GUI_Login OpenLogin(JobHarness run, string name, string password)
	{
		run.StepUntil(() => JobHarness.CurrentPanelName == "Start_Panel", "the title screen");
		// Two steps after the panel appears let it finish building before its button is clicked.
		run.Steps(2);
		GUI_Intro intro = PanelManagerCtrl.GetPanelComponent<GUI_Intro>("Start_Panel");
		JobHarness.Click(JobHarness.Field<XUIButton>(intro, "m_EnterBtn"));
		// Both the panel name and GUI_Login.instance are waited for before the component is used.
		run.StepUntil(() => JobHarness.CurrentPanelName == "Login_Panel" && GUI_Login.instance != null, "the login panel");
		GUI_Login login = GUI_Login.instance;
		// Two more steps before the name and password fields are written.
		run.Steps(2);
		JobHarness.Field<NGUIInputSaved>(login, "m_myNameEditText").text = name;
		JobHarness.Field<NGUIInput>(login, "m_myPassWordEditText").text = password;
		return login;
	}

	/// <summary>Logs in with the account and chooses the first server; ends on ChooseCharacter_Panel.</summary>
	internal static void LogIn(JobHarness run, string name, string password)
	{
		SubmitLogin(run, OpenLogin(run, name, password));
	}

	/// <summary>Sends the login typed in and chooses the first server; ends on ChooseCharacter_Panel.</summary>
	internal static void SubmitLogin(JobHarness run, GUI_Login login)
	{
		JobHarness.Click(JobHarness.Field<XUIButton>(login, "m_LoginBtn"));
		GUI_LoginServer servers = null;
		// The dialog is fetched inside the condition; it holds only once the dialog is active and
		// its table has at least one server row.
		run.StepUntil(() => (servers = PanelManagerCtrl.GetDialogComponent<GUI_LoginServer>("LoginServer_Dlg")) != null
			&& servers.gameObject.activeInHierarchy && servers.serverListTable.transform.childCount > 0, "the server list");
		run.Steps(2);
		// The first server row is the one chosen.
		JobHarness.Click(servers.serverListTable.transform.GetChild(0).GetComponent<XUIButton>());
		run.StepUntil(() => JobHarness.CurrentPanelName == "ChooseCharacter_Panel", "the character list");
	}

	[Fact]
	public void LoginFromTheTitleScreenReachesTheCharacterList()
	{
		using (JobHarness run = new JobHarness())
		{
			run.Server.State.AddAccount("alice", "secret");
			GameServer.Account alice = run.Server.State.Accounts["alice"];
			// A character with id 77 added straight to the account, so its arrival on the client
			// can be checked by that key.
			alice.Characters.Add(new GameServer.Character { Id = 77, Name = "Hero", Level = 3, Owner = alice });

			LogIn(run, "alice", "secret");

			Assert.True(PlayerInfomation.Instance.hasLogin);
			Assert.Equal(alice.Id, PlayerInfomation.Instance.AccountID);
			Assert.True(PlayerInfomation.Instance.m_myCharacterData.ContainsKey(77));
			// The server marks the account online after the full login.
			Assert.True(alice.Online);
		}
	}

	[Fact]
	public void WrongPasswordShowsTheErrorPopupAndStaysOnLogin()
	{
		using (JobHarness run = new JobHarness())
		{
			run.Server.State.AddAccount("alice", "secret");
			GUI_Login login = OpenLogin(run, "alice", "nope");
			JobHarness.Click(JobHarness.Field<XUIButton>(login, "m_LoginBtn"));
			// The wrong password raises an error popup instead of the server list.
			run.StepUntil(() => GUI_PopUpManager.Instance.HasActivePopup(), "the error popup");

			GUI_PopUp popup = JobHarness.Field<GUI_PopUp>(GUI_PopUpManager.Instance, "m_PopupCommon");
			Assert.Contains("Invalid username or password", JobHarness.Field<NGUILabel>(popup, "m_Content").text);
			Assert.Equal("Login_Panel", JobHarness.CurrentPanelName);

			// Answered, then tried again: the second popup is on screen too and takes its button.
			JobHarness.Click(JobHarness.Field<XUIButton>(popup, "m_OkButton"));
			run.StepUntil(() => !GUI_PopUpManager.Instance.HasActivePopup(), "the first popup closed");
			JobHarness.Click(JobHarness.Field<XUIButton>(login, "m_LoginBtn"));
			run.StepUntil(() => GUI_PopUpManager.Instance.HasActivePopup(), "the second error popup");
			run.Steps(2);
			// The same popup object shows the second error.
			Assert.True(popup.gameObject.activeInHierarchy);
			JobHarness.Click(JobHarness.Field<XUIButton>(popup, "m_OkButton"));
			run.StepUntil(() => !GUI_PopUpManager.Instance.HasActivePopup(), "the second popup closed");
			// Neither failed attempt left the account online.
			Assert.False(run.Server.State.Accounts["alice"].Online);
		}
	}
}
