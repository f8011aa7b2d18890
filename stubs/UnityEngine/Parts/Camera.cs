// Stand-in for Unity's engine (UnityEngine): Camera (Unity 4 shape). Draws nothing; it keeps its settings and
// maps screen <-> world points for real: the camera looks along its transform's forward axis, the viewport is
// `rect` clipped to the screen (Screen.width x Screen.height), perspective uses a 60 degree vertical field
// of view, orthographic uses orthographicSize; a screen point's z is the distance in front of the camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float FieldOfView = 60f;

		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public float nearClipPlane { get; set; } = 0.3f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float pixelWidth { get { return PixelRect().width; } }
		public float pixelHeight { get { return PixelRect().height; } }

		// First enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				foreach (Camera c in all) if (c.CompareTag("MainCamera")) return c;
				return all.Length > 0 ? all[0] : null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled) list.Add(c);
				}
				return list.ToArray();
			}
		}

		Rect PixelRect()
		{
			Rect r = rect;
			float x0 = Mathf.Clamp01(r.xMin), y0 = Mathf.Clamp01(r.yMin), x1 = Mathf.Clamp01(r.xMax), y1 = Mathf.Clamp01(r.yMax);
			return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
		}

		// Half the visible height at distance z in front of the camera.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect p = PixelRect();
			Vector3 d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = HalfHeight(d.z), halfW = halfH * p.width / p.height;
			return new Vector3(p.x + (d.x / halfW * 0.5f + 0.5f) * p.width, p.y + (d.y / halfH * 0.5f + 0.5f) * p.height, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = PixelRect();
			float halfH = HalfHeight(position.z), halfW = halfH * p.width / p.height;
			Vector3 d = new Vector3(((position.x - p.x) / p.width - 0.5f) * 2f * halfW, ((position.y - p.y) / p.height - 0.5f) * 2f * halfH, position.z);
			return transform.position + transform.rotation * d;
		}
	}
}
