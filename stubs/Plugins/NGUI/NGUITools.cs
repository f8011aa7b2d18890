// Stand-in for NGUI (UI kit): NGUITools, the static helpers the project calls - AddChild, SetActive,
// EncodeColor and StripSymbols (NGUI's colour codes are "[rrggbb]" to start a colour and "[-]" to end it).
using UnityEngine;

static public class NGUITools
{
	// A copy of prefab as a child of parent, at the parent's origin with unit scale, on the parent's layer.
	static public GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// NGUI's rule: deactivating turns off only go; activating turns go on and, when none of its children is
	// active (the older, non-nested way of deactivating a tree), turns the whole tree back on.
	static public void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i));
	}

	// "RRGGBB" (upper-case hex) of a colour, for use in "[RRGGBB]" colour codes.
	static public string EncodeColor(Color c)
	{
		int r = Mathf.FloorToInt(Mathf.Clamp01(c.r) * 255f + 0.5f);
		int g = Mathf.FloorToInt(Mathf.Clamp01(c.g) * 255f + 0.5f);
		int b = Mathf.FloorToInt(Mathf.Clamp01(c.b) * 255f + 0.5f);
		return ((r << 16) | (g << 8) | b).ToString("X6");
	}

	// The text without its colour codes.
	static public string StripSymbols(string text)
	{
		if (text == null) return null;
		for (int i = 0; i < text.Length; )
		{
			if (text[i] == '[')
			{
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { text = text.Remove(i, 3); continue; }
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { text = text.Remove(i, 8); continue; }
			}
			++i;
		}
		return text;
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; ++i)
			if (!System.Uri.IsHexDigit(s[i])) return false;
		return true;
	}
}
