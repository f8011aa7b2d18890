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
			PveBattleTests.PlayCave(run, hero, "Dark Castle", 102, 0);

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
