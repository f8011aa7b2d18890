/*
 * Popup outcome values, popup kinds, and the callback that receives an outcome.
 */
using UnityEngine;

public enum PopupEndResult
{
	OK,
	CANCEL,
	ALT
};

public enum PopupType
{
	POP_WAIT,
	POP_SIMPLE,
	POP_ERROR,
	POP_ICON,
	POP_ALT,
};

public delegate void PopUpEndEvent(PopupEndResult result);
