// Stand-in for Unity's engine (UnityEngine): Resolution, a screen mode (Unity 4 names).
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}
}
