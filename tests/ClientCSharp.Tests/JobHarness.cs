using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as its start does: the stand-in server on free loopback ports, the host's
/// scene registry, the loader scene, and frames stepped until a job's result shows.
/// </summary>
public sealed class JobHarness : IDisposable
{
	public readonly StandInServer Server = new StandInServer();

	public JobHarness()
	{
		Server.GiftCoinPerDay = 0;	// the daily gift arrives at no fixed time; its coins would upset the tests that count coins
		Server.Start(0, 0);
		EngineHost.Reset();
		EngineHost.WebRedirect = "http://127.0.0.1:" + Server.WebPort;
		typeof(PlayerInfomation).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// A notice left showing when the previous run's objects were destroyed would hold the queue.
		typeof(GUI_FloatingInfo).GetField("m_IsShowing", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Host.Scenes.Register();
		Application.LoadLevel(Host.Scenes.FirstScene);
	}

	/// <summary>Ends the run; a run whose engine raised an exception (a script fault Unity would log) fails.</summary>
	public void Dispose()
	{
		string errors;
		lock (EngineHost.Exceptions) errors = string.Join("\n", EngineHost.Exceptions);
		EngineHost.Reset();
		Server.Dispose();
		Assert.True(errors.Length == 0, "Engine exceptions:\n" + errors);
	}

	/// <summary>Steps frames (in real time, for the network) until the condition holds.</summary>
	public void StepUntil(Func<bool> condition, string what, double seconds = 10)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > seconds)
				throw new TimeoutException("Timed out waiting for " + what + "; engine exceptions: " + string.Join("\n", EngineHost.Exceptions));
			EngineHost.Step(0.05f);
			Thread.Sleep(2);
		}
	}

	/// <summary>Steps frames, in real time as StepUntil does, so the network's replies keep up as they would in a frame.</summary>
	public void Steps(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Step(0.05f);
			Thread.Sleep(2);
		}
	}

	/// <summary>Clicks a control the way the UI kit delivers a click.</summary>
	public static void Click(Component control)
	{
		control.gameObject.SendMessage("OnClick");
	}

	public static T Field<T>(object owner, string name)
	{
		for (Type t = owner.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (f != null)
				return (T)f.GetValue(owner);
		}
		throw new MissingFieldException(owner.GetType().Name, name);
	}

	public static string CurrentPanelName
	{
		get
		{
			if (UnityEngine.Object.FindObjectOfType(typeof(PanelManagerCtrl)) == null)
				return null;
			UIPanel panel = PanelManagerCtrl.CurrentPanel;
			return panel != null ? panel.name : null;
		}
	}
}
