using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The giant of the EDF map (Dark Castle): a fall (weather 4) plays its attack.</summary>
public class GiantTests
{
	[Fact]
	public void OnTheDarkCastleAFallPlaysTheGiantsAttackAndTheCameraViewsTheWholeMap()
	{
		using (JobHarness run = new JobHarness())
		{
			Character hero = RoomTests.Enter(run);	// level 10, as the castle needs
			JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_Arena>("Arena_Panel"), "m_CreateGame"));
			GUI_CreateRoom dlg = null;
			run.StepUntil(() => (dlg = (GUI_CreateRoom)Object.FindObjectOfType(typeof(GUI_CreateRoom))) != null && dlg.gameObject.activeInHierarchy, "the create-room dialog");
			run.Steps(2);
			JobHarness.Click(JobHarness.Field<NGUICheckbox>(dlg, "m_GameModePVE"));
			run.Steps(1);
			GUI_VisualOneStateSwitch maps = JobHarness.Field<GUI_VisualOneStateSwitch>(dlg, "m_RoomMapSwitch");
			for (int i = 0; i < maps.m_CircularList.Count; i++)
				if (maps.m_CircularList[i] == "Dark Castle") maps.SwitchTo(i);
			JobHarness.Click(JobHarness.Field<XUIButton>(dlg, "m_startButton"));
			run.StepUntil(() => JobHarness.CurrentPanelName == "Room_Panel" && hero.Room != null, "the room");
			run.Steps(2);
			Assert.Equal(102, hero.Room.MapId);
			JobHarness.Click(JobHarness.Field<XUIButton>(PanelManagerCtrl.GetPanelComponent<GUI_InRoomPanel>("Room_Panel"), "m_GoButton"));
			run.StepUntil(() => MainGame.Instance != null && MainGame.Instance.GameStart && MainGame.Instance.cur_player != null, "the first turn");

			// The giant idles (its looping idle runs on) until a fall.
			Animation giant = GameObject.Find("/CH_LP_Giant").animation;
			AnimationState idle = giant["LP_Giant_Ilde_1"];
			run.Steps(50);
			Assert.True(idle.time > 2f);
			Assert.NotEqual("CameraPosition", MainGame.Instance.GetCameraScrolling().target.name);

			// Weather 4: the giant attacks (the idle is queued again after it) and the camera views the whole map.
			run.Server.PushWeather(hero.Battle, 4, 0);
			run.StepUntil(() => MainGame.Instance.GetCameraScrolling().target.name == "CameraPosition", "the view of the whole map");
			Assert.True(idle.time < 0.5f);
			Assert.True(giant.IsPlaying("LP_Giant_Ilde_1"));
			Assert.DoesNotContain(EngineHost.Exceptions, e => e.StackTrace.Contains("Giant") || e.StackTrace.Contains("WeatherManager"));
		}
	}
}
