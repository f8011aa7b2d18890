// Stand-in for Unity's engine (UnityEngine): immediate-mode GUI, GUILayout, Gizmos and Graphics (Unity 4
// shapes). Nothing is drawn and no button is ever pressed; GUI.color/matrix and Gizmos.matrix keep what is
// set, and a GUILayout window runs its window function as Unity does in OnGUI.
namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
	}

	public sealed class GUILayoutOption
	{
		internal readonly string m_Kind;
		internal readonly float m_Value;
		internal GUILayoutOption(string kind, float value) { m_Kind = kind; m_Value = value; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }

		/// <summary>
		/// Begin and End calls are not checked for matching here; Unity reports an error for an
		/// unmatched layout group.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }

		/// <summary>
		/// Returns screenRect unchanged; Unity's GUILayout.Window may return a rect that is moved
		/// or resized to fit the window's contents.
		/// </summary>
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			if (func != null) func(id);
			return screenRect;
		}
	}

	public static class Gizmos
	{
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { }
	}
}
