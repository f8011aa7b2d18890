// Stand-in for NGUI (UI kit; UIEventListener renamed NGUIEventListener): turns the input messages that
// NGUICamera (or a test) sends to a GameObject - OnClick, OnDoubleClick, OnPress(bool), OnDrag(Vector2),
// OnHover(bool), OnSelect(bool) - into delegate calls.
using UnityEngine;

public class NGUIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onHover;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	// The listener of a GameObject, added on first use.
	static public NGUIEventListener Get(GameObject go)
	{
		NGUIEventListener listener = go.GetComponent<NGUIEventListener>();
		if (listener == null) listener = go.AddComponent<NGUIEventListener>();
		return listener;
	}
}
