// Stand-in for Unity's engine (UnityEngine): LayerMask, with a fixed layer table (Unity's built-in layers
// plus the user layers the project names, numbered from 8).
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		static readonly string[] s_Names = BuildNames();

		static string[] BuildNames()
		{
			string[] n = new string[32];
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			n[8] = "GUI"; n[9] = "Ghost"; n[10] = "Terrain";
			return n;
		}

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < s_Names.Length; i++)
				if (s_Names[i] != null && s_Names[i] == layerName) return i;
			return -1;
		}

		public static string LayerToName(int layer)
		{
			return (layer >= 0 && layer < s_Names.Length && s_Names[layer] != null) ? s_Names[layer] : "";
		}
	}
}
