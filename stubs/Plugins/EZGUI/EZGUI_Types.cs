// Stand-in for the EZGUI UI kit (Above and Beyond Software): the plain types of the kit - pointer
// info, drag & drop parameters and events, the delegate types, the IUIObject / IKeyFocusable
// interfaces and the camera settings of UIManager. Only what the project's files use, plus the few
// members the stand-in's own plumbing needs (POINTER_INFO.targetObj, EZDragDropParams.ptr).
using UnityEngine;

// What a pointer did to a control. A control is "used" by handing it one of these through
// OnInput (the kit raises PRESS on touch, TAP on release over the control, RELEASE_OFF elsewhere).
public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF }

	public INPUT_EVENT evt;
	public IUIObject targetObj;		// the control the pointer acts on (set by OnInput)
}

// The project's kit spells some events its own way: DRAG_DROP, DROPPED and Rejected are the drop
// delivered to the drop target (and to the dragged control itself); Started is the drag beginning.
public enum EZDragDropEvent
{
	Started,
	Dropped,
	DRAG_DROP = Dropped,
	DROPPED = Dropped,
	Rejected = Dropped,
}

public struct EZDragDropParams
{
	public EZDragDropEvent evt;
	public IUIObject dragObj;
	public POINTER_INFO ptr;

	public EZDragDropParams(EZDragDropEvent e, IUIObject obj, POINTER_INFO p)
	{
		evt = e;
		dragObj = obj;
		ptr = p;
	}
}

public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZDragDropDelegate(EZDragDropParams parms);
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

public interface IUIObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
	string name { get; }
	bool DropHandled { get; set; }
	void CancelDrag();
}

public interface IKeyFocusable
{
	string Content { get; }
}

[System.Serializable]
public class EZCameraSettings
{
	public Camera camera;
}
