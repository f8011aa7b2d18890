// Stand-in for the EZGUI UI kit (Above and Beyond Software): SpriteText, SpriteRoot (base of all
// sprites) and AutoSpriteControlBase (base of the controls). Nothing is drawn; texts, colours,
// sizes, UVs and hidden/enabled states are kept. A control is used through OnInput(POINTER_INFO),
// which fires its input delegates and (per control) its value-changed delegates and
// scriptWithMethodToInvoke.methodToInvoke; a drag & drop is delivered with DragDrop(target).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}
}

public abstract class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;
	protected Rect uvRect;
	protected bool m_hidden;

	public virtual void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetUVs(Rect uv)
	{
		uvRect = uv;
	}

	public Rect GetUVs()
	{
		return uvRect;
	}
}

public abstract class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	public SpriteText spriteText;
	public bool isDraggable;
	// Invoked by name (SendMessage) when the control's value changes / it is tapped.
	[HideInInspector] public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	[System.NonSerialized] EZValueChangedDelegate changeDelegate;
	[System.NonSerialized] EZInputDelegate inputDelegate;
	[System.NonSerialized] EZDragDropDelegate dragDropDelegate;
	string m_text = "";
	bool m_controlIsEnabled = true;
	bool m_dragging;
	Vector3 m_dragStart;

	public virtual string Text
	{
		get { return spriteText != null ? spriteText.Text : m_text; }
		set
		{
			m_text = value ?? "";
			if (spriteText != null)
				spriteText.Text = m_text;
		}
	}

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public bool IsDraggable
	{
		get { return isDraggable; }
		set { isDraggable = value; }
	}

	public Transform mTrans
	{
		get { return transform; }
	}

	public bool DropHandled { get; set; }

	GameObject IUIObject.gameObject { get { return gameObject; } }
	Transform IUIObject.transform { get { return transform; } }
	string IUIObject.name { get { return name; } }

	public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }
	public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate -= del; }
	public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }
	public void AddDragDropDelegate(EZDragDropDelegate del) { dragDropDelegate += del; }

	// Pointer input, as the kit's UIManager hands it to the control. Ignored while the control is
	// disabled, hidden or inactive, or while UIManager input is blocked/locked.
	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled || m_hidden || !gameObject.active)
			return;
		UIManager mgr = UIManager.Current;
		if (mgr != null && mgr.InputBlocked)
			return;
		ptr.targetObj = this;
		if (mgr != null)
			mgr.TrackPointer(ptr);
		bool valueFirst = this is UIRadioBtn;	// a radio button's value changes before its input delegates run
		if (valueFirst)
			OnPointer(ptr.evt);
		if (inputDelegate != null)
			inputDelegate(ref ptr);
		if (!valueFirst)
			OnPointer(ptr.evt);
	}

	public void OnInput(POINTER_INFO ptr)
	{
		OnInput(ref ptr);
	}

	// What the control itself does with a pointer event (UIButton: a TAP is a click ...).
	protected virtual void OnPointer(POINTER_INFO.INPUT_EVENT evt)
	{
	}

	protected void ValueChanged()
	{
		if (changeDelegate != null)
			changeDelegate(this);
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.SendMessage(methodToInvoke);
	}

	// Drags this control and drops it on dropTarget (optionally at a world position): the control
	// gets Started, the target's scripts get OnEZDragDrop(Dropped), then the control gets Dropped
	// (drag-drop delegates and its own OnEZDragDrop). Unless a handler set DropHandled, the drag
	// is cancelled and the control returns to where it was.
	public void DragDrop(GameObject dropTarget, Vector3? dropPosition = null)
	{
		if (!isDraggable || !m_controlIsEnabled || m_hidden)
			return;
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
		ptr.targetObj = this;
		m_dragging = true;
		m_dragStart = transform.localPosition;
		DropHandled = false;
		OnEZDragDrop_Internal(new EZDragDropParams(EZDragDropEvent.Started, this, ptr));
		if (dropPosition.HasValue)
			transform.position = dropPosition.Value;
		EZDragDropParams drop = new EZDragDropParams(EZDragDropEvent.Dropped, this, ptr);
		if (dropTarget != null && dropTarget != gameObject)
			dropTarget.SendMessage("OnEZDragDrop", drop, SendMessageOptions.DontRequireReceiver);
		if (this != null)
			OnEZDragDrop_Internal(drop);
		if (!DropHandled)
			CancelDrag();
		m_dragging = false;
	}

	public void OnEZDragDrop_Internal(EZDragDropParams parms)
	{
		if (dragDropDelegate != null)
			dragDropDelegate(parms);
		gameObject.SendMessage("OnEZDragDrop", parms, SendMessageOptions.DontRequireReceiver);
	}

	public void CancelDrag()
	{
		if (!m_dragging)
			return;
		m_dragging = false;
		DropHandled = false;
		if (this != null)
			transform.localPosition = m_dragStart;
	}
}
