/*
 * Types behind ScreenPad's hit tests and key state. Circle and ShapeZone test a screen point
 * against a key's area, KeyInfo carries one key's touch state between frames, and KeyConfig pairs
 * a scene zone with its KeyName.
 */
using UnityEngine;

[System.Serializable]
public class Circle
{
	public Vector2 center;
	public float radius;
	public bool Contains(Vector2 _pos)
	{
		// Comparing squared lengths avoids a square root; a point exactly on the rim counts as
		// inside.
		return (_pos - center).sqrMagnitude <= radius * radius;
	}
}
[System.Serializable]
public class ShapeZone
{
	public enum ZoneType
	{
		Cir,
		Rec,
	}
	public ZoneType type;
	public Circle c = new Circle();
	public Rect r = new Rect();
	
	public bool Contains(Vector2 _pos)
	{
		bool contains = false;
		switch( type )
		{
		case ZoneType.Cir:
			contains = c.Contains(_pos);
			break;
		case ZoneType.Rec:
			contains = r.Contains(_pos);
			break;
		default:
			break;
		}
		return contains;
	}
}

[System.Serializable]
public class KeyInfo
{
	public Transform keyZone;
	public Transform keySubZone;
	public ShapeZone shape = new ShapeZone();

	public bool isKeyDown;
	public bool isKeyPressing;
	public bool isKeyRelease;
	public Touch? finger;
	public bool fingerOn;

	public void Reset()
	{
		isKeyDown = false;
		isKeyPressing = false;
		isKeyRelease = false;
		finger = null;
		fingerOn = false;
	}
	/// <summary>
	/// Unlike Reset, keeps finger and isKeyPressing, so a held key lasts across frames.
	/// </summary>
	public void ClearHistory()
	{
		isKeyDown = false;
		isKeyRelease = false;
		fingerOn = false;
	}
}

[System.Serializable]
public class KeyConfig
{
	public Transform keyZone;
	public ScreenPad.KeyName keyName;
}
