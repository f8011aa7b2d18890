using System;
using UnityEngine;
using Xunit;
public class CraftDbgTests
{
	[Fact]
	public void Dbg()
	{
		using (JobHarness run = new JobHarness())
		{
			GameObject t = (GameObject)Resources.Load("UI/Panels/Crafting_Panel", typeof(GameObject));
			GUI_Crafting c = t.GetComponent<GUI_Crafting>();
			foreach (var f in typeof(GUI_Crafting).GetFields(System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public))
				Console.WriteLine("DBG " + f.Name + " = " + (f.GetValue(c) == null ? "NULL" : "ok"));
			Console.WriteLine("DBG ex " + string.Join("\n", EngineHost.Exceptions));
		}
	}
}
