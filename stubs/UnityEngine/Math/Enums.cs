// Stand-in for Unity's engine (UnityEngine): plain enums, with Unity 4's numeric values.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32, Minus = 45, Alpha6 = 54, Alpha8 = 56, Equals = 61,
		A = 97, D = 100, S = 115, W = 119, KeypadMinus = 269, KeypadPlus = 270,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, F1 = 282, F2 = 283, F5 = 286
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public enum CollisionFlags { None = 0, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1 }

	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
}
