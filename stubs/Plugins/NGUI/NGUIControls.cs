// Stand-in for NGUI (UI kit; UI* classes renamed NGUI*): the input controls - NGUICheckbox, NGUIInput,
// NGUIInputSaved, NGUISlider, NGUIScrollBar, NGUIPopupList, NGUIImageButton. They keep their state and
// notify as NGUI does: a checkbox toggles on OnClick, an input takes typed text through the OnInput(string)
// message while selected, value setters call the change delegates. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class NGUICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	// Scene settings. NGUI's default for startsChecked is true; a checkbox no scene describes starts unchecked.
	public bool startsChecked;
	[HideInInspector] public Transform radioButtonRoot;	// checkboxes under the same root form a radio group
	public bool optionCanBeNone;
	public OnStateChange onStateChange;

	bool mChecked;
	bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
	}

	// Like NGUI, the initial state is announced once when the checkbox starts.
	void Start()
	{
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			return;
		}
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
		{
			foreach (NGUICheckbox cb in radioButtonRoot.gameObject.GetComponentsInChildren<NGUICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		}
		mChecked = state;
		if (onStateChange != null) onStateChange(mChecked);
	}
}

public class NGUIInput : MonoBehaviour
{
	public delegate char Validator(string currentText, char nextChar);

	[HideInInspector] public NGUILabel label;	// shows the text when set
	public Validator validator;

	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}

	// An input is selected while it is NGUICamera.selectedObject (it then receives typed text).
	public bool selected
	{
		get { return NGUICamera.selectedObject == gameObject; }
		set
		{
			if (!value && NGUICamera.selectedObject == gameObject) NGUICamera.selectedObject = null;
			else if (value) NGUICamera.selectedObject = gameObject;
		}
	}

	// Typed characters: '\b' erases, Enter ends the editing, other control characters are ignored, and
	// every character passes the validator ('\0' from it drops the character).
	void OnInput(string input)
	{
		if (!selected || !enabled || input == null) return;
		string s = mText;
		foreach (char c in input)
		{
			if (c == '\b') { if (s.Length > 0) s = s.Substring(0, s.Length - 1); }
			else if (c == '\r' || c == '\n') { text = s; selected = false; return; }
			else if (c >= ' ')
			{
				char ch = (validator != null) ? validator(s, c) : c;
				if (ch != '\0') s += ch;
			}
		}
		text = s;
	}
}

// An input that remembers its text in PlayerPrefs: read when it starts, written by Save().
public class NGUIInputSaved : NGUIInput
{
	// The key the register screen stores the account name under (GUI_Register writes it, this field reads it).
	public string playerPrefsField = "kUserLoginName";

	void Start()
	{
		if (!string.IsNullOrEmpty(playerPrefsField) && PlayerPrefs.HasKey(playerPrefsField))
			text = PlayerPrefs.GetString(playerPrefsField);
	}

	public void Save()
	{
		if (!string.IsNullOrEmpty(playerPrefsField)) PlayerPrefs.SetString(playerPrefsField, text);
	}
}

public class NGUISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public Transform foreground;
	public OnValueChange onValueChange;
	[SerializeField] float rawValue = 1f;

	public float sliderValue { get { return rawValue; } set { Set(value, false); } }

	// Like NGUI, the starting value is announced once when the slider starts.
	void Start() { Set(rawValue, true); }

	void Set(float input, bool force)
	{
		float val = Mathf.Clamp01(input);
		if (!force && val == rawValue) return;
		rawValue = val;
		if (onValueChange != null) onValueChange(val);
	}
}

public class NGUIScrollBar : MonoBehaviour
{
	[SerializeField] float mScroll;
	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
}

public class NGUIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	// Receives functionName(string selection) when the selection changes (NGUI's eventReceiver).
	[HideInInspector] public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	[SerializeField] string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Like NGUI: with nothing chosen yet the first item is selected when the list starts.
	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem)) { if (items.Count > 0) selection = items[0]; }
		else { string s = mSelectedItem; mSelectedItem = null; selection = s; }
	}
}

public class NGUIImageButton : MonoBehaviour
{
	public NGUISprite target;
}
