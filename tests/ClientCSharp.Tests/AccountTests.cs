/*
 * Drives the game client's account and character screens in xUnit tests through a JobHarness that
 * also holds the server state. Helpers press controls directly (Tap, JobHarness.Click), read
 * private fields by name with JobHarness.Field, and advance the client frame by frame with Steps
 * or StepUntil. Each test sets up accounts and characters on run.Server.State, walks the UI, then
 * asserts on that state and on PlayerInfomation.Instance. Helpers call one another in a fixed
 * order: log in, reach ChooseCharacter_Panel, then choose, create or delete, and ReachArena for
 * the world.
 */
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Account and character jobs: register, create, choose and enter the world, delete, leave, log out.</summary>
public class AccountTests
{
	/// <summary>A tap on an EZGUI control, as the kit's UIManager delivers it.</summary>
	internal static void Tap(AutoSpriteControlBase control)
	{
		// Only evt is set, so every other POINTER_INFO field keeps its default, and the event goes
		// straight to the control's OnInput.
		control.OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP });
	}

	internal static GUI_PopUp Popup
	{
		// Reads the private m_PopupCommon field on every access; PopupText and ClosePopup both
		// work on this one popup object.
		get { return JobHarness.Field<GUI_PopUp>(GUI_PopUpManager.Instance, "m_PopupCommon"); }
	}

	internal static string PopupText
	{
		// Gives null while no popup is active, so a StepUntil comparing against a message stays
		// false until a popup shows instead of reading a leftover label.
		get { return GUI_PopUpManager.Instance.HasActivePopup() ? JobHarness.Field<NGUILabel>(Popup, "m_Content").text : null; }
	}

	internal static void ClosePopup(bool ok)
	{
		// ok true clicks m_OkButton, false clicks m_CancelButton; nothing checks that a popup is
		// open first.
		JobHarness.Click(JobHarness.Field<XUIButton>(Popup, ok ? "m_OkButton" : "m_CancelButton"));
	}

	internal static GUI_CharacterChoose ChoosePanel
	{
		// Looked up by panel name on each access, so callers get whatever component is registered
		// at that moment.
		get { return PanelManagerCtrl.GetPanelComponent<GUI_CharacterChoose>("ChooseCharacter_Panel"); }
	}

	/// <summary>
	/// Adds the account with one level-10 character ("Hero" + account, avatar 0; it is
	/// State.Accounts[account].Characters[0]), logs in, chooses it on ChooseCharacter_Panel (radio,
	/// then Play) and steps until Arena_Panel shows. The tutorial offered to a character with no
	/// tutorial progress is declined with the popup's Cancel button.
	/// </summary>
	internal static void EnterWorld(JobHarness run, string account = "alice", string password = "secret")
	{
		// AddCharacter runs while holding the lock on State, as the Level change in
		// LeavingTheWorldRefreshesTheCharacterList does.
		run.Server.State.AddAccount(account, password);
		lock (run.Server.State)
			run.Server.State.AddCharacter(run.Server.State.Accounts[account], "Hero" + account, 0, 10);
		LoginTests.LogIn(run, account, password);
		// Slot 0 is the only character just added.
		ChooseAndPlay(run, 0);
	}

	/// <summary>Selects the slot's radio button, presses Play, declines the tutorial, ends on Arena_Panel.</summary>
	internal static void ChooseAndPlay(JobHarness run, int slot)
	{
		// Two frames let the choose panel settle before its controls are read.
		run.Steps(2);
		GUI_CharacterChoose choose = ChoosePanel;
		// Field names are one-based: slot 0 gives m_myRightChoose1Btn, slot 1 gives
		// m_myRightChoose2Btn.
		Tap(JobHarness.Field<UIRadioBtn>(choose, "m_myRightChoose" + (slot + 1) + "Btn"));
		Tap(choose.m_myPlayBtn);
		ReachArena(run);
	}

	internal static void ReachArena(JobHarness run)
	{
		run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel", "the lobby");
		// Only the popup whose text equals the localized Confirm_Tutorial is cancelled; with no
		// popup PopupText is null and nothing is closed.
		if (PopupText == Localization.instance.Get("Confirm_Tutorial"))
			ClosePopup(false);
		run.Steps(2);
	}

	[Fact]
	public void ChoosingACharacterEntersTheWorld()
	{
		using (JobHarness run = new JobHarness())
		{
			EnterWorld(run);
			Character hero = run.Server.State.Accounts["alice"].Characters[0];
			// The character details come later than Arena_Panel, so the Id check waits for them.
			run.StepUntil(() => PlayerInfomation.Instance.CharDetailsInfo != null, "the character details");

			Assert.Equal(hero.Id, PlayerInfomation.Instance.CharacterID);
			Assert.Equal("Heroalice", PlayerInfomation.Instance.NickName);
			Assert.Equal(10, PlayerInfomation.Instance.Level);
			Assert.Equal(hero.Id, PlayerInfomation.Instance.CharDetailsInfo.ID);
			// No popup left means the tutorial offer was declined and no other message came.
			Assert.False(GUI_PopUpManager.Instance.HasActivePopup());
		}
	}

	/// <summary>Logs in with the account's characters as the server has them; ends on ChooseCharacter_Panel.</summary>
	static Account LogInWith(JobHarness run, params int[] levels)
	{
		// Characters are named by index, Hero0, Hero1 and so on, with avatar 0 and the given
		// level; with no levels the account has no characters.
		run.Server.State.AddAccount("alice", "secret");
		Account alice = run.Server.State.Accounts["alice"];
		for (int i = 0; i < levels.Length; i++)
			run.Server.State.AddCharacter(alice, "Hero" + i, 0, levels[i]);
		LoginTests.LogIn(run, "alice", "secret");
		run.Steps(2);
		return alice;
	}

	/// <summary>Logs in from Login_Panel (after a logout or a registration); ends on ChooseCharacter_Panel.</summary>
	static void LogInAgain(JobHarness run, string name, string password)
	{
		// Waits until the login panel is active in the hierarchy, not merely created.
		run.StepUntil(() => GUI_Login.instance != null && GUI_Login.instance.gameObject.activeInHierarchy, "the login panel");
		run.Steps(2);
		GUI_Login login = GUI_Login.instance;
		// The name field is an NGUIInputSaved, the password field a plain NGUIInput.
		JobHarness.Field<NGUIInputSaved>(login, "m_myNameEditText").text = name;
		JobHarness.Field<NGUIInput>(login, "m_myPassWordEditText").text = password;
		LoginTests.SubmitLogin(run, login);
		run.Steps(2);
	}

	/// <summary>Clears the input, then types the text key by key.</summary>
	static void Type(NGUIInput input, string text)
	{
		input.text = string.Empty;
		input.selected = true;
		// Text goes through the control's own OnInput handling rather than the text property, so
		// its character filter applies: "a b!" ends as "ab" in
		// CharacterNamesAreFilteredAndChecked.
		input.SendMessage("OnInput", text);
	}

	static GUI_Register OpenRegister(JobHarness run, string email, string nick, string password, string confirm)
	{
		// Empty name and password, so the panel is reached without logging in.
		GUI_Login login = LoginTests.OpenLogin(run, "", "");
		JobHarness.Click(JobHarness.Field<XUIButton>(login, "m_RegisterBtn"));
		run.StepUntil(() => JobHarness.CurrentPanelName == "Register_Panel", "the register panel");
		run.Steps(2);
		GUI_Register register = GUI_Register.instance;
		JobHarness.Field<NGUIInput>(register, "mUserEmail").text = email;
		JobHarness.Field<NGUIInput>(register, "mUserNick").text = nick;
		JobHarness.Field<NGUIInput>(register, "mUserPass").text = password;
		JobHarness.Field<NGUIInput>(register, "mUserPassConfirm").text = confirm;
		// Year and month are fixed; with year "1990" and month "5" the server stores Birth as
		// "1990/05/01".
		JobHarness.Field<NGUIInput>(register, "mUserYear").text = "1990";
		JobHarness.Field<NGUIPopupList>(register, "mUserMonth").selection = "5";
		JobHarness.Click(JobHarness.Field<XUIButton>(register, "mSignup"));
		return register;
	}

	[Fact]
	public void RegisteringAnAccountLetsItLogIn()
	{
		using (JobHarness run = new JobHarness())
		{
			OpenRegister(run, "bob@mail.example", "Bobby", "pw1", "pw1");
			// Matches the popup text exactly; the wait ends only on the success message.
			run.StepUntil(() => PopupText == "You can now login with your account!", "the registration result");
			ClosePopup(true);
			run.StepUntil(() => JobHarness.CurrentPanelName == "Login_Panel", "the login panel");
			// A successful registration leaves the email in PlayerPrefs under kUserLoginName.
			Assert.Equal("bob@mail.example", PlayerPrefs.GetString("kUserLoginName"));
			Assert.Equal("Bobby", run.Server.State.Accounts["bob@mail.example"].Nick);
			Assert.Equal("1990/05/01", run.Server.State.Accounts["bob@mail.example"].Birth);

			LogInAgain(run, "bob@mail.example", "pw1");
			Assert.True(run.Server.State.Accounts["bob@mail.example"].Online);
		}
	}

	[Fact]
	public void RegisteringATakenEmailOrNickIsRefused()
	{
		using (JobHarness run = new JobHarness())
		{
			run.Server.State.AddAccount("bob@mail.example", "old");
			OpenRegister(run, "bob@mail.example", "Bobby", "pw1", "pw1");
			run.StepUntil(() => PopupText == "The email is already taken!", "the email refusal");
			// The password is still "old", so the refused registration did not overwrite the
			// existing account.
			Assert.Equal("old", run.Server.State.Accounts["bob@mail.example"].Password);
			ClosePopup(true);

			// The server-side nick becomes Bobby, so the second signup with a fresh email collides
			// on the nick alone.
			run.Server.State.Accounts["bob@mail.example"].Nick = "Bobby";
			JobHarness.Field<NGUIInput>(GUI_Register.instance, "mUserEmail").text = "other@mail.example";
			JobHarness.Click(JobHarness.Field<XUIButton>(GUI_Register.instance, "mSignup"));
			run.StepUntil(() => PopupText == "The nick name is already taken!", "the nick refusal");
			Assert.False(run.Server.State.Accounts.ContainsKey("other@mail.example"));
		}
	}

	[Fact]
	public void RegisterChecksTheConfirmedPasswordBeforeSending()
	{
		using (JobHarness run = new JobHarness())
		{
			OpenRegister(run, "bob@mail.example", "Bobby", "pw1", "pw2");
			// Checked before any frame runs: the mismatch is reported at once, and after ten more
			// frames the server still has no accounts.
			Assert.Contains("doesn't match", PopupText);
			run.Steps(10);
			Assert.Empty(run.Server.State.Accounts);
		}
	}

	/// <summary>From the character list: a create slot, an avatar, a typed name, Create.</summary>
	static void CreateCharacter(JobHarness run, int slot, int avatar, string name)
	{
		// Create buttons are one-based like the choose buttons: slot 0 is m_myRightCreate1Btn.
		JobHarness.Click(JobHarness.Field<XUIButton>(ChoosePanel, "m_myRightCreate" + (slot + 1) + "Btn"));
		OnCreatePanel(run, avatar, name);
	}

	static void OnCreatePanel(JobHarness run, int avatar, string name)
	{
		run.StepUntil(() => JobHarness.CurrentPanelName == "CreateCharacter_Panel", "the create panel");
		run.Steps(2);
		GUI_CharacterCreate create = PanelManagerCtrl.GetPanelComponent<GUI_CharacterCreate>("CreateCharacter_Panel");
		// avatar indexes the m_CharacterButtons list on the create panel.
		JobHarness.Click(JobHarness.Field<System.Collections.Generic.List<XUIButton>>(create, "m_CharacterButtons")[avatar]);
		Type(create.m_NameEditText, name);
		JobHarness.Click(create.m_CCreateBtn);
	}

	[Fact]
	public void CreatingACharacterEntersTheWorldWithIt()
	{
		using (JobHarness run = new JobHarness())
		{
			// No characters, so slot 0 is a create slot.
			Account alice = LogInWith(run);
			CreateCharacter(run, 0, 2, "New_Hero");
			ReachArena(run);

			Character made = alice.Characters[0];
			Assert.Equal("New_Hero", made.Name);
			Assert.Equal(2, made.Avatar);
			Assert.Equal(made.Id, PlayerInfomation.Instance.CharacterID);
			// CharacterType takes the chosen avatar index, 2 here.
			Assert.Equal(2, PlayerInfomation.Instance.CharacterType);
			Assert.Equal(1, PlayerInfomation.Instance.CharacterCount);
		}
	}

	[Fact]
	public void CharacterNamesAreFilteredAndChecked()
	{
		using (JobHarness run = new JobHarness())
		{
			Account alice = LogInWith(run, 5);
			// Slot 1 is the first free slot after the level-5 character; the filtered name "ab"
			// triggers the Warn_CharaName popup.
			CreateCharacter(run, 1, 0, "a b!");
			Assert.Equal("ab", PanelManagerCtrl.GetPanelComponent<GUI_CharacterCreate>("CreateCharacter_Panel").m_NameEditText.text);
			Assert.Equal(Localization.instance.Get("Warn_CharaName"), PopupText);
			ClosePopup(true);

			// "Hero0" already belongs to the character LogInWith added, so the server refuses it.
			OnCreatePanel(run, 0, "Hero0");
			// The expected text is the localized string for eCreateCharacter_AlreadyNickName, as
			// GetString names it.
			string taken = Localization.instance.Get(new EServerErrorType(EServerErrorType.eCreateCharacter_AlreadyNickName).GetString());
			run.StepUntil(() => PopupText == taken, "the name refusal");
			Assert.Single(alice.Characters);
		}
	}

	[Fact]
	public void AFourthCharacterCostsGoldAfterConfirming()
	{
		using (JobHarness run = new JobHarness())
		{
			run.Server.State.AddAccount("alice", "secret");
			// Seven gold: the fourth character costs 5, shown in the confirm popup, leaving the 2
			// asserted below.
			run.Server.State.Accounts["alice"].Gold = 7;
			Account alice = LogInWith(run, 5, 5, 5);
			// With three characters present the fourth create button is the gold slot and asks for
			// confirmation first.
			JobHarness.Click(JobHarness.Field<XUIButton>(ChoosePanel, "m_myRightCreate4Btn"));
			Assert.Equal(string.Format(Localization.instance.Get("Confirm_CreateGoldCharacter"), 5), PopupText);
			ClosePopup(true);
			OnCreatePanel(run, 1, "Fourth");
			ReachArena(run);

			Assert.Equal(4, alice.Characters.Count);
			Assert.Equal(2u, alice.Gold);
			Assert.Equal(1, PlayerInfomation.Instance.AccountInfo.goldcharNum);
		}
	}

	[Fact]
	public void AGoldSlotWithoutEnoughGoldIsRefused()
	{
		using (JobHarness run = new JobHarness())
		{
			// No gold is set on the account here, so the server answers with
			// eCreateCharacter_NotEnoughMoneny.
			Account alice = LogInWith(run, 5, 5, 5);
			JobHarness.Click(JobHarness.Field<XUIButton>(ChoosePanel, "m_myRightCreate4Btn"));
			ClosePopup(true);
			OnCreatePanel(run, 1, "Fourth");
			string poor = Localization.instance.Get(new EServerErrorType(EServerErrorType.eCreateCharacter_NotEnoughMoneny).GetString());
			run.StepUntil(() => PopupText == poor, "the gold refusal");
			Assert.Equal(3, alice.Characters.Count);
		}
	}

	[Fact]
	public void DoubleTappingACharacterEntersTheWorld()
	{
		using (JobHarness run = new JobHarness())
		{
			Account alice = LogInWith(run, 5, 5);
			UIRadioBtn second = ChoosePanel.m_myRightChoose2Btn;
			Tap(ChoosePanel.m_myRightChoose1Btn);
			Tap(second);	// a quick tap on another character only chooses it
			Assert.False(GUI_PopUpManager.Instance.HasActivePopup());
			run.Steps(12);	// 0.6 s: too slow for a double tap
			// After the pause this tap only selects; the next tap, in the same frame, counts as a
			// double tap and enters the world.
			Tap(second);
			Assert.False(GUI_PopUpManager.Instance.HasActivePopup());
			Tap(second);
			ReachArena(run);
			Assert.Equal(alice.Characters[1].Id, PlayerInfomation.Instance.CharacterID);
		}
	}

	[Fact]
	public void ASoftDeletedCharacterCannotEnterTheWorld()
	{
		using (JobHarness run = new JobHarness())
		{
			run.Server.State.AddAccount("alice", "secret");
			Character hero = run.Server.State.AddCharacter(run.Server.State.Accounts["alice"], "Old", 0, 20);
			// Valid false with DelTime one hour ahead makes a soft-deleted character still under
			// protection, shown with the "(protecting)" suffix.
			hero.Valid = false;
			hero.DelTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
			LogInWith(run);
			Assert.Equal("Old(protecting)", ChoosePanel.m_m_myRightChoose1Name.Text);
			Tap(ChoosePanel.m_myPlayBtn);
			string refused = Localization.instance.Get(new EServerErrorType(EServerErrorType.eCharacter_StateError).GetString());
			// The server refuses with eCharacter_StateError and the client stays on
			// ChooseCharacter_Panel.
			run.StepUntil(() => PopupText == refused, "the refusal");
			Assert.Equal("ChooseCharacter_Panel", JobHarness.CurrentPanelName);
		}
	}

	static void DeleteSelected(JobHarness run)
	{
		// Deletes the selected character; ClosePopup(true) confirms the delete popup.
		Tap(ChoosePanel.m_myChooseDelBtn);
		ClosePopup(true);
	}

	[Fact]
	public void ALowLevelCharacterIsDeletedAtOnce()
	{
		using (JobHarness run = new JobHarness())
		{
			// Levels 10 and 3: the selected Hero0 (level 10) is removed outright, while the
			// level-20 character in the next test gets protection instead.
			Account alice = LogInWith(run, 10, 3);
			int kept = alice.Characters[1].Id;
			DeleteSelected(run);
			run.StepUntil(() => PlayerInfomation.Instance.CharacterCount == 1, "the deletion");
			Assert.Equal(kept, Assert.Single(alice.Characters).Id);
			// The remaining Hero1 moves up into the first slot's label.
			Assert.Equal("Hero1", ChoosePanel.m_m_myRightChoose1Name.Text);
			run.Steps(2);	// the emptied slot's choose panel has left the screen
			Assert.False(ChoosePanel.m_myRightChoose3Panel.gameObject.activeInHierarchy);
			Assert.True(ChoosePanel.m_myRightCreate3Panel.gameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void AHighLevelCharacterIsProtectedThenDeletedOnceItsTimeIsOver()
	{
		using (JobHarness run = new JobHarness())
		{
			Account alice = LogInWith(run, 20);
			Character hero = alice.Characters[0];
			DeleteSelected(run);
			run.StepUntil(() => ChoosePanel.m_m_myRightChoose1Name.Text == "Hero0(protecting)", "the soft delete");
			Assert.False(hero.Valid);
			// The soft delete sets a DelTime still in the future.
			Assert.True(hero.DelTime > System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());

			DeleteSelected(run);	// still protected: the client sends nothing
			run.Steps(10);
			Assert.Single(alice.Characters);

			// The expired time is set only on the server; the client sees it after logging out and
			// back in, where the label reads "(can delete)".
			hero.DelTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1;
			Tap(ChoosePanel.m_ChooseBackBtn);
			run.StepUntil(() => JobHarness.CurrentPanelName == "Login_Panel" && !alice.Online, "the logout");
			LogInAgain(run, "alice", "secret");
			Assert.Equal("Hero0(can delete)", ChoosePanel.m_m_myRightChoose1Name.Text);
			DeleteSelected(run);
			run.StepUntil(() => PlayerInfomation.Instance.CharacterCount == 0, "the final delete");
			Assert.Empty(alice.Characters);
		}
	}

	[Fact]
	public void LeavingTheWorldRefreshesTheCharacterList()
	{
		using (JobHarness run = new JobHarness())
		{
			EnterWorld(run);
			Character hero = run.Server.State.Accounts["alice"].Characters[0];
			lock (run.Server.State) hero.Level = 12;	// gained in the world
			JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_OptionBack"));
			// Waits for the first slot's level label to show the server's new level "12".
			run.StepUntil(() => JobHarness.CurrentPanelName == "ChooseCharacter_Panel" && ChoosePanel.m_m_myRightChooseLevel[0].Text == "12", "the refreshed list");
			ChooseAndPlay(run, 0);
			Assert.Equal(12, PlayerInfomation.Instance.Level);
		}
	}

	[Fact]
	public void BackFromTheCharacterListLogsOut()
	{
		using (JobHarness run = new JobHarness())
		{
			Account alice = LogInWith(run, 5);
			Tap(ChoosePanel.m_ChooseBackBtn);
			run.StepUntil(() => JobHarness.CurrentPanelName == "Login_Panel" && !alice.Online, "the logout");
			// Logging out by the back button clears the login flag and the character list without
			// marking the client as disconnected.
			Assert.False(PlayerInfomation.Instance.hasLogin);
			Assert.False(PlayerInfomation.Instance.DisConnected);
			Assert.Empty(PlayerInfomation.Instance.m_myCharacterData);
		}
	}

	[Fact]
	public void QuitAsksThenQuits()
	{
		using (JobHarness run = new JobHarness())
		{
			GUI_Login login = LoginTests.OpenLogin(run, "", "");
			JobHarness.Click(JobHarness.Field<XUIButton>(login, "m_QuitBtn"));
			// Cancel first: ten frames later no quit has been requested.
			ClosePopup(false);
			run.Steps(10);
			Assert.False(EngineHost.QuitRequested);
			JobHarness.Click(JobHarness.Field<XUIButton>(login, "m_QuitBtn"));
			ClosePopup(true);
			run.StepUntil(() => EngineHost.QuitRequested, "the quit");
		}
	}

	[Fact]
	public void AKickedPlayerIsToldAndSentToLogin()
	{
		using (JobHarness run = new JobHarness())
		{
			EnterWorld(run);
			// Kick returns true here, where alice is in the world.
			Assert.True(run.Server.Kick("alice"));
			run.StepUntil(() => PopupText == "You have been kicked offline", "the kick notice");
			run.StepUntil(() => JobHarness.CurrentPanelName == "Login_Panel", "the login panel");
			Assert.True(PlayerInfomation.Instance.DisConnected);
			// The server drops the account's online flag after the client leaves.
			run.StepUntil(() => !run.Server.State.Accounts["alice"].Online, "the server to drop the account");
		}
	}

	[Fact]
	public void TheClientTakesTheServersTime()
	{
		using (JobHarness run = new JobHarness())
		{
			// A three-hour server clock offset; the range of 179 to 181 minutes leaves room for
			// time passing during login.
			run.Server.State.ClockOffset = System.TimeSpan.FromHours(3);
			LogInWith(run);
			Assert.InRange((SyncTime.UtcNow - System.DateTime.UtcNow).TotalMinutes, 179, 181);
		}
	}
}
