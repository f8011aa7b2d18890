/*
 * A toggle that flips Value on each button press and hides the tick picture when Value is false.
 * Every Value assignment runs all registered delegates, even if the value did not change. This
 * includes the first assignment in Start from m_DefaultTrue.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_CheckBox : MonoBehaviour
{
    [SerializeField]
    private UIButton m_Button;
    [SerializeField]
    private UIPicture m_Tick;
    [SerializeField]
    private bool m_DefaultTrue;

    private bool m_Value;

    private List<ValueChangeDelegate> m_ValueChangeDelegate = new List<ValueChangeDelegate>();

    public bool Value
    {
        get{ return m_Value; }
        set
        {
            m_Value = value;
            m_Tick.Hide(!m_Value);
            foreach (ValueChangeDelegate func in m_ValueChangeDelegate)
            {
                func();
            }
        }
    }

    public bool ControlIsEnable
    {
        set;
        get;
    }

	// Use this for initialization
	private void Start ()
    {
        m_Button.AddValueChangedDelegate(ButtonDelegate);
        Value = m_DefaultTrue;
        ControlIsEnable = true;
    }

    public void AddValueChangeDelegate(ValueChangeDelegate del)
    {
        m_ValueChangeDelegate.Add(del);
    }

    public void ButtonDelegate(IUIObject obj)
    {
        // ControlIsEnable only blocks button toggles; setting Value directly still works and still
        // notifies.
        if (!ControlIsEnable)
            return;
        Value = !Value;
    }
}
