using System;
using GameServer;
using UnityEngine;
using Xunit;
using S = MainTutorial.States;

/// <summary>The tutorial match, played locally from the offer to its end.</summary>
public class TutorialTests
{
	static MainTutorial Tutorial { get { return (MainTutorial)MainGame.Instance; } }

	/// <summary>Steps until the given step takes input (its delay run out), closing the weapon unlock popups on the way.</summary>
	static void NextStep(JobHarness run, S step)
	{
		run.StepUntil(() =>
		{
			GUI_UnlockPopup unlock = (GUI_UnlockPopup)UnityEngine.Object.FindObjectOfType(typeof(GUI_UnlockPopup));
			if (Tutorial.inPopup && unlock != null && unlock.gameObject.activeInHierarchy) JobHarness.Click(JobHarness.Field<XUIButton>(unlock, "m_Button"));
			return Tutorial.stateflag == step && !Tutorial.stepComplete && !Tutorial.inPopup && JobHarness.Field<float>(Tutorial, "delayRemainTime") == 0f;
		}, "control in " + step);
	}

	/// <summary>Holds a key until the step is done.</summary>
	static void HoldUntilDone(JobHarness run, KeyCode key)
	{
		Input.SetKey(key, true);
		run.StepUntil(() => Tutorial.stepComplete, "the end of " + Tutorial.stateflag);
		Input.SetKey(key, false);
	}

	/// <summary>Charges for the time given (the last frame shorter), lets go, follows the shot and returns where it struck.</summary>
	static Vector3 Shoot(JobHarness run, float seconds)
	{
		Input.SetButton("Jump", true);
		run.Steps(1);
		for (; seconds > 0.05f; seconds -= 0.05f) EngineHost.Step(0.05f);
		EngineHost.Step(Mathf.Max(seconds, 0.001f));
		Input.SetButton("Jump", false);
		run.Steps(1);
		run.StepUntil(() => MainGame.Instance.bullets.Count == 0, "the shot");
		return MainGame.Instance.markObj.position;
	}

	/// <summary>Shoots at the dummy, charging more after a shot that fell short of it and less after one that reached it.</summary>
	static void HitTheDummy(JobHarness run)
	{
		MainGame.Instance.markObj = new GameObject("ShotMark").transform;	// the last shot's mark
		float lo = 0.05f, hi = 3.4f;
		for (int shot = 0; shot < 16 && !Tutorial.tutorialEnemy.getHit; shot++)
		{
			run.StepUntil(() => !Tutorial.tutorialPlayer.shooted, "the next try");
			float mid = (lo + hi) / 2f, facing = Tutorial.tutorialEnemy.transform.position.x > Tutorial.tutorialPlayer.transform.position.x ? 1f : -1f;
			Vector3 at = Shoot(run, mid) - Tutorial.tutorialEnemy.transform.position;
			if (at.x * facing < -0.6f) lo = mid; else hi = mid;
		}
		Assert.True(Tutorial.tutorialEnemy.getHit);
	}

	[Fact]
	public void TheTutorialIsPlayedToItsEnd()
	{
		using (JobHarness run = new JobHarness())
		{
			// A keyboard player: declines the first offer, picks the PC controls, accepts the control tutorial.
			AccountTests.EnterWorld(run);
			MiscTests.ChoosePcControls(run);
			Assert.Equal(Localization.instance.Get("Confirm_ControlChange"), AccountTests.PopupText);
			AccountTests.ClosePopup(true);
			run.StepUntil(() => Application.loadedLevelName == "tutorialm" && MainGame.Instance is MainTutorial, "the tutorial map");
			NextStep(run, S.eStateMoveLeft);
			HoldUntilDone(run, KeyCode.A);	// to the cannon
			NextStep(run, S.eStateFirePhysic);
			HitTheDummy(run);
			NextStep(run, S.eStateMoveRight);
			HoldUntilDone(run, KeyCode.D);	// to the staff
			NextStep(run, S.eStateWeaponChange);
			HoldUntilDone(run, KeyCode.Tab);
			NextStep(run, S.eStateFireMagic);
			HitTheDummy(run);
			NextStep(run, S.eStateCameraMove);
			Input.SetMousePosition(new Vector3(Screen.width, Screen.height / 2f, 0f));	// the cursor on the right edge pans
			run.StepUntil(() => Tutorial.stepComplete, "the pan");
			Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
			NextStep(run, S.eStateCameraZoom);
			HoldUntilDone(run, KeyCode.Equals);	// zoom out until the third dummy shows
			NextStep(run, S.eStateWeaponFireFree);
			Input.SetKey(KeyCode.W, true);	// aim up to about 45°
			run.StepUntil(() => Tutorial.tutorialPlayer.CurAimAngle >= 45f, "the aim");
			Input.SetKey(KeyCode.W, false);
			HitTheDummy(run);
			run.StepUntil(() => AccountTests.PopupText == Localization.instance.Get("Tutorial_42"), "the last screen");
			AccountTests.ClosePopup(true);
			Character hero = run.Server.State.Accounts["alice"].Characters[0];
			run.StepUntil(() => { lock (run.Server.State) return hero.TutorialsCompleted == 1; }, "the completion at the server");
			Assert.Equal("yes", PlayerPrefs.GetString("TutorialFinished"));
			run.StepUntil(() => PanelTutorial.Instance.GetTutorialCompleteFlag(PanelTutorial.STEP_CONTROL1), "the PC tutorial's bit echoed back");
			lock (run.Server.State) Assert.Equal(2 | 1 << 17, hero.Tutorial);	// declined first offer, PC controls learnt
			GUI_MatchEnd end = null;
			run.StepUntil(() => (end = (GUI_MatchEnd)UnityEngine.Object.FindObjectOfType(typeof(GUI_MatchEnd))) != null && end.gameObject.activeInHierarchy, "the match-end dialog");
			JobHarness.Click(JobHarness.Field<XUIButton>(end, "m_ContinueButton"));
			run.StepUntil(() => JobHarness.CurrentPanelName == "Arena_Panel" && MainGame.Instance == null, "back in the lobby");
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	/// <summary>A new player (level 1) in a training room, the client's tutorial-mode match: his hit on the robot (an agent of
	/// type 2) moves the match's hint chain on (with no card: to the teleport, state 2) and tells the server.</summary>
	[Fact]
	public void ANewPlayersHitOnTheTrainingRobotStartsTheMatchHints()
	{
		using (JobHarness run = new JobHarness())
		{
			Character hero = RoomTests.Enter(run, 1);
			JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_QuickGame"));
			GUI_QuickGame quick = null;
			run.StepUntil(() => (quick = (GUI_QuickGame)UnityEngine.Object.FindObjectOfType(typeof(GUI_QuickGame))) != null && quick.gameObject.activeInHierarchy, "the quick game");
			run.Steps(2);
			JobHarness.Click(JobHarness.Field<XUIButton>(quick, "m_TrainingBtn"));
			run.StepUntil(() => MainGame.Instance != null && MainGame.Instance.GameStart && MainGame.Instance.cur_player != null && MainGame.Instance.cur_player.isMine(), "the hero's turn");
			Fighter me = hero.Battle.Fighters[0], robot = hero.Battle.Fighters[1];
			Agent target = MainGame.Instance.targets.Find(a => a.id == robot.Id);
			Assert.True(MainGame.Instance.inTutorial);
			Assert.Equal(2, target.agentType);

			// The fire the charge button lets go of, with the charge that lands nearest the robot on the server's own flight.
			Vector3 from = MainGame.Instance.minePlayer.GetGunpoint();
			Vector2 dir = new Vector2(1f, 1f).normalized;
			float best = BattleTests.BestPower(run, hero.Battle, me, robot, from, dir);
			WeaponBase gun = MainGame.Instance.minePlayer.wm.GetCurrentWeapon();
			gun.ShootClient(from + (Vector3)dir, best * gun.MaxPower);
			run.StepUntil(() => MainGame.Instance.TutoralState == 2, "the hint state");
			run.StepUntil(() => (int)target.health == robot.Hp, "the hit on the robot");
			Assert.True(robot.Hp < robot.MaxHp - 10);
			Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));
		}
	}
}
