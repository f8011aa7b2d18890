// Stand-in for the EZGUI UI kit (Above and Beyond Software): the controls the project uses -
// UIButton, UIScrollKnob, UIPicture, UIRadioBtn, UIStateToggleBtn, UIProgressBar, UITextField,
// UISlider and UIScrollList. They keep their values and fire the kit's delegates when used:
// a TAP given to OnInput clicks a button / selects a radio button; UITextField.SetInputText is
// typed text (validated, then value-changed) and Commit() the Enter key.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	int m_State;

	public void SetState(int stateNum)
	{
		m_State = stateNum;
	}

	protected override void OnPointer(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.TAP)
			ValueChanged();
	}
}

public class UIScrollKnob : UIButton
{
	Vector3 m_StartPos;
	float m_MaxScroll;

	public void SetStartPos(Vector3 pos)
	{
		m_StartPos = pos;
	}

	public void SetMaxScroll(float max)
	{
		m_MaxScroll = max;
	}

	// pos 0..1 along the slider.
	public void SetPosition(float pos)
	{
		transform.localPosition = m_StartPos + new Vector3(m_MaxScroll * pos, 0f, 0f);
	}
}

// The project's picture control: a sprite with the control features (text, drag & drop).
public class UIPicture : AutoSpriteControlBase
{
}

// Radio buttons whose parent is the same transform form a group: setting one true sets the
// others false. Every change of Value fires the value-changed delegates; a TAP sets it true.
public class UIRadioBtn : AutoSpriteControlBase
{
	public bool disableHoverEffect;
	bool m_Value;

	public bool Value
	{
		get { return m_Value; }
		set
		{
			bool prev = m_Value;
			m_Value = value;
			if (value && transform.parent != null)
			{
				Transform group = transform.parent;
				for (int i = 0; i < group.childCount; i++)
				{
					UIRadioBtn other = group.GetChild(i).GetComponent<UIRadioBtn>();
					if (other != null && other != this && other.m_Value)
						other.Value = false;
				}
			}
			if (prev != value)
				ValueChanged();
		}
	}

	protected override void OnPointer(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.TAP)
			Value = true;
	}
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	string m_StateName = "";

	public string StateName
	{
		get { return m_StateName; }
	}

	public void SetToggleState(string stateName)
	{
		m_StateName = stateName;
	}
}

public class UIProgressBar : AutoSpriteControlBase
{
	float m_Value;

	public float Value
	{
		get { return m_Value; }
		set { m_Value = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	public delegate string ValidationDelegate(UITextField field, string text);

	[System.NonSerialized] List<ValidationDelegate> m_Validators;
	[System.NonSerialized] EZKeyboardCommitDelegate commitDelegate;

	public string Content
	{
		get { return Text; }
	}

	public void AddValidationDelegate(ValidationDelegate del)
	{
		if (m_Validators == null)
			m_Validators = new List<ValidationDelegate>();
		m_Validators.Add(del);
	}

	public void SetValidationDelegate(ValidationDelegate del)
	{
		m_Validators = null;
		AddValidationDelegate(del);
	}

	public void AddCommitDelegate(EZKeyboardCommitDelegate del)
	{
		commitDelegate += del;
	}

	// Text typed into the field: every validation delegate may rewrite it (in the order added),
	// the result becomes the field's text and, if it changed, the value-changed delegates fire.
	// Returns the text kept; insertPt is clamped to it.
	public string SetInputText(string inputText, ref int insertPt)
	{
		string text = inputText ?? "";
		if (m_Validators != null)
			foreach (ValidationDelegate v in m_Validators.ToArray())
				text = v(this, text) ?? "";
		bool changed = text != Text;
		Text = text;
		if (insertPt > text.Length)
			insertPt = text.Length;
		if (changed)
			ValueChanged();
		return text;
	}

	// The Enter key: the commit delegates and scriptWithMethodToInvoke.methodToInvoke.
	public void Commit()
	{
		if (commitDelegate != null)
			commitDelegate(this);
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.SendMessage(methodToInvoke);
	}
}

public class UISlider : AutoSpriteControlBase
{
	public Vector2 knobSize;
	public float stopKnobFromEdge;
	UIScrollKnob m_Knob;

	public UIScrollKnob GetKnob()
	{
		if (m_Knob == null)
			m_Knob = GetComponentInChildren<UIScrollKnob>();
		if (m_Knob == null)
		{
			GameObject go = new GameObject(name + " - Knob");
			go.transform.parent = transform;
			m_Knob = go.AddComponent<UIScrollKnob>();
		}
		return m_Knob;
	}

	// The knob's local start position: the slider's left end, stopKnobFromEdge inside.
	public Vector3 CalcKnobStartPos()
	{
		return new Vector3(-width * 0.5f + stopKnobFromEdge, 0f, 0f);
	}
}

// A vertical list. Its items are its child controls (sprites), stacked top-down from the top of
// viewableArea by PositionItems and shifted by the scroll position (0 = top, 1 = bottom).
public class UIScrollList : MonoBehaviour
{
	public UISlider slider;
	public Vector2 viewableArea;
	float m_ContentExtents;
	float m_ScrollPos;

	public float ContentExtents
	{
		get { return m_ContentExtents; }
	}

	public void PositionItems()
	{
		List<SpriteRoot> items = new List<SpriteRoot>();
		m_ContentExtents = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			SpriteRoot item = transform.GetChild(i).GetComponent<SpriteRoot>();
			if (item != null && item != slider)
			{
				items.Add(item);
				m_ContentExtents += item.height;
			}
		}
		float y = viewableArea.y * 0.5f + m_ScrollPos * System.Math.Max(0f, m_ContentExtents - viewableArea.y);
		foreach (SpriteRoot item in items)
		{
			Vector3 p = item.transform.localPosition;
			p.y = y - item.height * 0.5f;
			item.transform.localPosition = p;
			y -= item.height;
		}
	}

	public void ScrollListTo(float pos)
	{
		m_ScrollPos = pos < 0f ? 0f : (pos > 1f ? 1f : pos);
		PositionItems();
	}
}
