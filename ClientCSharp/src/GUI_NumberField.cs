/*
 * Integer spin field: the add and reduce buttons step the value between m_MinValue and m_MaxValue,
 * and typed text is filtered down to a number in that range. Every change goes through Value, so
 * the text field and the registered listeners stay in step.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;


public class GUI_NumberField : MonoBehaviour
{
	[SerializeField] private UIButton m_AddButton;
	[SerializeField] private UIButton m_ReduceButton;
	[SerializeField] private UITextField m_ValueField;
	[SerializeField] private int m_MinValue;
	[SerializeField] private int m_MaxValue;

	private int m_Value;
	private List<ValueChangeDelegate> m_ValueChangeDelegate = new List<ValueChangeDelegate>();

	public int Value
	{
		get { return m_Value; }
		// Each assignment rewrites the text and calls every listener, even when the value is
		// unchanged.
		set 
        { 
            m_Value = value;
            m_ValueField.Text = m_Value.ToString();
            foreach (var action in m_ValueChangeDelegate)
            {
                action();
            }
        }
	}

	void Start()
	{
		m_AddButton.AddValueChangedDelegate(AddDelegate);
		m_ReduceButton.AddValueChangedDelegate(ReduceDelegate);
		m_ValueField.SetValidationDelegate(NumberValidator);
		// Assigning through Value shows the minimum and notifies listeners at start-up.
		Value = m_MinValue;
	}

    public void AddValueChangeDelegate(ValueChangeDelegate del)
    {
        m_ValueChangeDelegate.Add(del);
    }

	void AddDelegate(IUIObject obj)
	{
		// Clamps first, then assigns through Value so the field and listeners see the clamped
		// result.
		m_Value++;
		if(m_Value > m_MaxValue)
		{
			m_Value = m_MaxValue;
		}
        Value = m_Value;
	}

	void ReduceDelegate(IUIObject obj)
	{
		m_Value--;
		if(Value < m_MinValue)
		{
			m_Value = m_MinValue;
		}
        Value = m_Value;
	}

	string NumberValidator(UITextField field, string text)
	{
        // Strips non-digits, then drops trailing digits until the number is in range. With a range
        // of 1 to 50, "123" becomes "12" and sets Value to 12, while "0" becomes empty and leaves
        // Value unchanged.
        text = Regex.Replace (text, "[^0-9]", string.Empty);
        if (text != string.Empty)
        {
            int value = int.Parse(text);
            while (value < m_MinValue || value > m_MaxValue)
            {
                text = text.Substring(0, text.Length - 1);
                if (text == string.Empty)
                {
                    break;
                }
                value = int.Parse(text);
            }
            if (text != string.Empty)
            {
                Value = value;
            }
        }
		return text;
	}
}
