/*
 * These tests drive the client's UI through JobHarness against an in-process GameServer. Each test
 * steps frames until an expected panel, popup or server value appears, then asserts on both client
 * singletons and server records. SelectHero seeds an account and character, logs in and reaches
 * the lobby. OpenOptions, OpenCharge, BuyFirstPack and MapOnCoolDown all start from that lobby.
 * Most reads and writes of the server state happen inside lock(run.Server.State).
 */
using System;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>Tutorial offer and progress bits, options, charging gold, hints, PvE map unlock, the Android loader.</summary>
public class MiscTests
{
	/// <summary>Adds alice with one character of the level, logs in and presses Play; ends with the tutorial offer (if any) open.</summary>
	static Character SelectHero(JobHarness run, int level, Action<Character> setUp = null)
	{
		run.Server.State.AddAccount("alice", "secret");
		Character hero;
		// AddCharacter and the optional setUp run under one lock, so any code taking the same lock
		// sees the hero only after its changes are in place.
		lock (run.Server.State)
		{
			hero = run.Server.State.AddCharacter(run.Server.State.Accounts["alice"], "Heroalice", 0, level);
			if (setUp != null) setUp(hero);
		}
		LoginTests.LogIn(run, "alice", "secret");
		// The two frames let the character panel build before its buttons are tapped.
		run.Steps(2);
		GUI_CharacterChoose choose = AccountTests.ChoosePanel;
		AccountTests.Tap(JobHarness.Field<UIRadioBtn>(choose, "m_myRightChoose1Btn"));
		AccountTests.Tap(choose.m_myPlayBtn);
		run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel", "the lobby");
		return hero;
	}

	/// <summary>
	/// The panel is looked up on every use rather than cached, so it reflects whatever is loaded at
	/// the time of the call.
	/// </summary>
	static GUI_Arena Arena { get { return PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"); } }

	[Fact]
	public void AcceptingTheTutorialSetsItsFirstBitAndLoadsTheTutorialMap()
	{
		using (JobHarness run = new JobHarness())
		{
			Character hero = SelectHero(run, 1);
			Assert.Equal(Localization.instance.Get("Confirm_Tutorial"), AccountTests.PopupText);
			AccountTests.ClosePopup(true);

			// Both conditions are required: the tutorial level must be loaded and the running game
			// must be a MainTutorial.
			run.StepUntil(() => Application.loadedLevelName == "tutorialm" && MainGame.Instance is MainTutorial, "the tutorial map");
			run.StepUntil(() => PlayerInfomation.Instance.TutorialState == 1, "the tutorial bits echoed back");
			// Accepting stores 1, the first bit (1 << 0), on the server's character.
			lock (run.Server.State) Assert.Equal(1, hero.Tutorial);
			// Accepting also saves the mobile control type to prefs.
			Assert.Equal((int)InputController.ControllerType.Mobile, PlayerPrefs.GetInt("ControlType"));
		}
	}

	[Fact]
	public void DecliningTheTutorialSetsBitOneAndStaysInTheLobby()
	{
		using (JobHarness run = new JobHarness())
		{
			Character hero = SelectHero(run, 1);
			AccountTests.ClosePopup(false);
			// Declining stores 2, bit one (1 << 1); the test waits for the server copy first, then
			// for the client's echo.
			run.StepUntil(() => { lock (run.Server.State) return hero.Tutorial == 2; }, "the declined bit stored");
			run.StepUntil(() => PlayerInfomation.Instance.TutorialState == 2, "the declined bit echoed back");
			Assert.Equal("Arena_Panel", JobHarness.CurrentPanelName);
		}
	}

	static GUI_OptionMenu OpenOptions(JobHarness run)
	{
		AccountTests.Tap(JobHarness.Field<UIButton>(Arena, "m_OptionSettings"));
		GUI_OptionMenu options = null;
		// The assignment inside the lambda keeps the dialog found on the frame the condition
		// holds; activeInHierarchy rules out a dialog that exists but is hidden.
		run.StepUntil(() => (options = PanelManagerCtrl.GetDialogComponent<GUI_OptionMenu>("OptionMenu_Dlg")) != null && options.gameObject.activeInHierarchy, "the options dialog");
		run.Steps(2);
		return options;
	}

	/// <summary>The options' PC controls, confirmed.</summary>
	internal static void ChoosePcControls(JobHarness run)
	{
		GUI_OptionMenu options = OpenOptions(run);
		// Index 0 of the control-type checkboxes is taken as the PC option.
		JobHarness.Click(JobHarness.Field<NGUICheckbox[]>(options, "m_ControlTypeBtn")[0]);
		JobHarness.Click(JobHarness.Field<XUIButton>(options, "m_OptionOKBtn"));
		run.Steps(2);
	}

	[Fact]
	public void OptionsAreSavedToPrefsAndAppliedByInit()
	{
		using (JobHarness run = new JobHarness())
		{
			AccountTests.EnterWorld(run);
			GUI_OptionMenu options = OpenOptions(run);
			// The slider value is set directly; the next assertions show it is applied to the
			// SoundManager before OK is pressed.
			JobHarness.Field<NGUISlider>(options, "m_MusicVolumn").sliderValue = 0.25f;
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(options, "m_SystemMsgOffButton"));
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(options, "m_QualityHigh"));
			Assert.Equal(0.25f, SoundManager.Instance.MainMusicVolume);
			JobHarness.Click(JobHarness.Field<XUIButton>(options, "m_OptionOKBtn"));

			Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolumn"));
			Assert.Equal(1, PlayerPrefs.GetInt("HideSystemMsg"));
			// The test expects the stored index 2 to come back as QualityLevel.Good once Init
			// reads it.
			Assert.Equal(2, PlayerPrefs.GetInt("QualitySelection"));
			// The live values are reset so that Init has to reapply them from prefs; without this,
			// the later assertions would pass trivially.
			SoundManager.Instance.MainMusicVolume = 1f;
			PlayerInfomation.Instance.ShowSystemMsg = true;
			GUI_OptionMenu.Init();
			Assert.Equal(0.25f, SoundManager.Instance.MainMusicVolume);
			Assert.False(PlayerInfomation.Instance.ShowSystemMsg);
			Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);
		}
	}

	[Fact]
	public void CancelInOptionsRestoresTheSavedSettings()
	{
		using (JobHarness run = new JobHarness())
		{
			AccountTests.EnterWorld(run);
			GUI_OptionMenu options = OpenOptions(run);
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(options, "m_MuteButton"));
			// Muting drops the live music volume to 0 at once.
			Assert.Equal(0f, SoundManager.Instance.MainMusicVolume);
			JobHarness.Field<NGUISlider>(options, "m_MusicVolumn").sliderValue = 0.1f;	// moved, then discarded
			JobHarness.Click(JobHarness.Field<XUIButton>(options, "m_OptionCancelBtn"));

			// After Cancel, the mute flag is not saved and the volume returns to 1, discarding
			// both the mute and the slider move.
			Assert.Equal(0, PlayerPrefs.GetInt("MuteFlag"));
			Assert.Equal(1f, SoundManager.Instance.MainMusicVolume);
		}
	}

	/// <summary>Lobby → store → charge button: the charge dialog, whose billing check fails here, with its popup closed.</summary>
	static GUI_Charge OpenCharge(JobHarness run)
	{
		JobHarness.Click(JobHarness.Field<XUIButton>(Arena, "m_GoShop"));
		run.StepUntil(() => JobHarness.CurrentPanelName == "Store_Panel", "the store");
		run.Steps(2);
		JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Store>("Store_Panel"), "m_ChargeButton"));
		run.StepUntil(() => AccountTests.PopupText == "Failed to connect to Google Play service!", "the billing check's answer");
		AccountTests.ClosePopup(true);
		return GUI_Charge.instance;
	}

	static void BuyFirstPack(JobHarness run, GUI_Charge charge)
	{
		// The first pack's button is found by its child name under the charge dialog.
		JobHarness.Click(charge.transform.Find("Gold1").GetComponent<XUIButton>());
		Assert.Equal("Buy this pack?", AccountTests.PopupText);
		AccountTests.ClosePopup(true);
	}

	[Fact]
	public void ChargingGoldOpensAnUnpaidOrderAndShowsTheFailure()
	{
		using (JobHarness run = new JobHarness())
		{
			AccountTests.EnterWorld(run);
			Account alice = run.Server.State.Accounts["alice"];
			uint gold = alice.Gold;
			GUI_Charge charge = OpenCharge(run);
			BuyFirstPack(run, charge);
			run.StepUntil(() => AccountTests.PopupText != null && AccountTests.PopupText.StartsWith("Your account balance is low"), "the balance answer");
			// The balance is shown as 0 inside red colour markup.
			Assert.Contains("[ff0000]0 ", AccountTests.PopupText);
			AccountTests.ClosePopup(true);

			GUI_ChargeListItem pack = null;
			// The test waits until a list item has a positive price and a wired button, so the
			// click below has something to buy.
			run.StepUntil(() => (pack = charge.GetComponentInChildren<GUI_ChargeListItem>()) != null && pack.price > 0 && pack.mButton != null, "the price list");
			run.Steps(2);
			JobHarness.Click(pack.mButton);
			run.StepUntil(() => AccountTests.PopupText == "Transaction failed!\nPlease try again later.", "the failed purchase");

			lock (run.Server.State)
			{
				// Exactly one order is recorded, at the pack's price; credits and gold stay
				// unchanged because payment never completes.
				Assert.Single(alice.PayOrders);
				Assert.Equal(pack.price, alice.PayOrders[0].Value);
				Assert.Equal(0, alice.PayCredits);
				Assert.Equal(gold, alice.Gold);
			}
		}
	}

	[Fact]
	public void ChargingWithAStalePaymentSessionAsksToLogInAgain()
	{
		using (JobHarness run = new JobHarness())
		{
			AccountTests.EnterWorld(run);
			GUI_Charge charge = OpenCharge(run);
			// A new server token makes the client's payment session stale before the purchase is
			// tried.
			lock (run.Server.State) run.Server.State.Accounts["alice"].Token = ServerState.NewToken();	// signed in again elsewhere
			BuyFirstPack(run, charge);
			run.StepUntil(() => AccountTests.PopupText == "Authorization failed!\nPlease logout then login again!", "the refusal");
			// A refused purchase must leave no order behind.
			lock (run.Server.State) Assert.Empty(run.Server.State.Accounts["alice"].PayOrders);
		}
	}

	[Fact]
	public void AHintShowsOnceForALowLevelPlayerAndClosesWithBack()
	{
		using (JobHarness run = new JobHarness())
		{
			// 2 | 1 << 18 = 262146 sets the declined bit and bit 18; the test then goes on without
			// closing any tutorial popup.
			SelectHero(run, 3, hero => hero.Tutorial = 2 | 1 << 18);
			run.Steps(2);
			JobHarness.Click(JobHarness.Field<XUIButton>(Arena, "m_GoHome"));	// the home's decoration page has a hint of its own
			run.StepUntil(() => JobHarness.CurrentPanelName == "PlayerHome_Panel", "home");
			run.Steps(2);
			GUI_HintButtonPanel hint = PanelManagerCtrl.GetDialogComponent<GUI_HintButtonPanel>("HintPanel_Dlg");
			Assert.True(hint != null && hint.gameObject.activeInHierarchy);
			Assert.Equal(Localization.instance.Get("Hint_HomeDeco"), JobHarness.Field<NGUILabel>(hint, "m_HintText").text);
			// The hint's key in prefs records that it has been shown.
			Assert.Equal(1, PlayerPrefs.GetInt("Hint_HomeDeco"));
			run.Steps(2);
			JobHarness.Click(JobHarness.Field<XUIButton>(hint, "m_BackBtn"));
			// Every hint panel instance is checked, not only the dialog found above.
			Func<bool> closed = () => Array.TrueForAll(UnityEngine.Object.FindObjectsOfType(typeof(GUI_HintButtonPanel)), h => !((Component)h).gameObject.activeInHierarchy);
			run.StepUntil(closed, "the hint closed");

			// Running Setup again must not reopen the hint, since its pref is already 1.
			JobHarness.Field<GUI_HintButton>(GUI_HomeDecoration.Instance, "m_HintBtn").Setup();	// shown once per key
			run.Steps(2);
			Assert.True(closed());
		}
	}

	/// <summary>Enters the world with map 101 on cool-down since an hour ago and the gold given; a map button shows it.</summary>
	static GUI_PVEStatus_Button MapOnCoolDown(JobHarness run, uint gold)
	{
		SelectHero(run, 10, hero =>
		{
			hero.Tutorial = 2 | 1 << 18;
			hero.Owner.Gold = gold;
			// A last play time an hour before the server's clock puts map 101 on cool-down.
			hero.MapCDTimes[101] = new SMapCDTimeInfo { mapID = 101, lastplaytime = run.Server.State.UnixTime - 3600 };
		});
		run.StepUntil(() => PlayerInfomation.Instance.PVEMapStatus.ContainsKey(101), "the map cool-downs");
		// The button is created directly on a new GameObject rather than through a panel.
		GUI_PVEStatus_Button button = (GUI_PVEStatus_Button)Host.Scenes.Make(new GameObject("PVEButton"), typeof(GUI_PVEStatus_Button));
		run.Steps(2);
		button.UpdateContent(101);
		// The "Reset" label marks the map as on cool-down; tapping it and confirming requests the
		// unlock.
		Assert.Equal("Reset", JobHarness.Field<UIButton>(button, "m_Button").Text);
		AccountTests.Tap(JobHarness.Field<UIButton>(button, "m_Button"));
		AccountTests.ClosePopup(true);
		return button;
	}

	[Fact]
	public void UnlockingAMapOnCoolDownCostsItsGold()
	{
		using (JobHarness run = new JobHarness())
		{
			MapOnCoolDown(run, 20);
			run.StepUntil(() => PlayerInfomation.Instance.PVEMapStatus[101].usegold, "the unlock");
			// A last play time of 0 means the cool-down is cleared.
			Assert.Equal(0L, PlayerInfomation.Instance.PVEMapStatus[101].lastplaytime);
			lock (run.Server.State) Assert.Equal(15u, run.Server.State.Accounts["alice"].Gold);	// the level table's price: 5
			// The client's gold updates separately from the server's, so the test waits for it.
			run.StepUntil(() => PlayerInfomation.Instance.MoneyInfo.gold == 15u, "the gold update");
		}
	}

	[Fact]
	public void UnlockingWithoutEnoughGoldShowsTheReason()
	{
		using (JobHarness run = new JobHarness())
		{
			MapOnCoolDown(run, 2);
			// The expected text is built the same way as the refusal shown to the player: from the
			// error type's string, then localized.
			string reason = Localization.instance.Get(new EServerErrorType(EServerErrorType.ePvEMapCDTimeError_NotEnoughMoneny).GetString());
			run.StepUntil(() => AccountTests.PopupText == reason, "the refusal");
			// After the refusal the map stays locked and the 2 gold are untouched.
			Assert.False(PlayerInfomation.Instance.PVEMapStatus[101].usegold);
			lock (run.Server.State) Assert.Equal(2u, run.Server.State.Accounts["alice"].Gold);
		}
	}

	[Fact]
	public void OnAndroidTheVersionCheckReachesTheServerAndTheLoaderWaitsForTheExpansionCheck()
	{
		using (JobHarness run = new JobHarness())
		{
			// The finally block resets the static Android flag, so later tests in the same process
			// run as non-Android.
			try
			{
				EngineHost.Android = true;
				Application.LoadLevel(Host.Scenes.FirstScene);
				run.StepUntil(() => run.Server.AppVersionChecks.Count > 0, "the version check");
				// The extra 200 frames give the loader time to move on if it were going to.
				run.Steps(200);
				// Exactly one version check arrives, carrying 1.
				Assert.Equal(new[] { 1 }, run.Server.AppVersionChecks);
				Assert.False(CheckDataResPack.resCheckOK);	// the bridge's expansion-file check never validates
				// The loader is still on the first scene, waiting for the expansion check.
				Assert.Equal(Host.Scenes.FirstScene, Application.loadedLevelName);
			}
			finally
			{
				EngineHost.Android = false;
			}
		}
	}
}
