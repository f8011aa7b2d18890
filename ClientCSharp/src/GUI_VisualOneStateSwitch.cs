/*
 * A left/right selector over the keys of a name-to-sprite dictionary. It steps either around a
 * circular list or through a bounded list. Populate must run before any switching, because it
 * builds the list and stores the dictionary and callback. Each change goes through UpdateList,
 * which shows the name and sprite and invokes the callback. A button click disables both arrows
 * and blocks further clicks until a coroutine re-enables them after m_SwitchInterval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_VisualOneStateSwitch : MonoBehaviour 
{
    [SerializeField]
    private bool m_Circular = true;
    [SerializeField]
    private XUIButton m_ButtonLeft;
    [SerializeField]
    private XUIButton m_ButtonRight;
    [SerializeField]
    private NGUISprite m_ButtonCenter;
    [SerializeField]
    private NGUILabel m_LevelName;
    [SerializeField]
    private float m_SwitchInterval = 0.3f;

    /// <summary>
    /// Position in m_Items, used only in non-circular mode; circular mode keeps its position inside
    /// m_CircularList.
    /// </summary>
    private int m_Index;
    private List<string> m_Items;

    [HideInInspector]
    public CircularList<string> m_CircularList;

	private OnSwitchDelegate m_OnSwitchDelegate;
    private Dictionary<string, string> m_DataDict;

    public string CurrentString
    {
        get
        {
            return m_LevelName.text;
        }
    }

    private void Start()
    {
		m_ButtonLeft.AddClickDelegate(SwitchLeftDelegate);
		m_ButtonRight.AddClickDelegate(SwitchRightDelegate);
    }

    public void Populate(Dictionary<string, string> dataDict, OnSwitchDelegate switchFunc)
    {
        if (m_Circular)
        {
            m_CircularList = new CircularList<string>(dataDict.Keys);
        }
        else
        {
            m_Items = new List<string>(dataDict.Keys);
        }

        m_DataDict = dataDict;
		m_OnSwitchDelegate = switchFunc;
    }

    public void SwitchTo(int index)
    {
        if (m_Circular)
        {
            // In circular mode the index is passed to MoveTo without a range check here; in linear
            // mode an out-of-range index only logs an error.
            m_CircularList.MoveTo(index);
            UpdateList();
        }
        else if (index >= 0 && index < m_Items.Count)
        {
            m_Index = index;
            UpdateList();
        }
        else
        {
            Debug.LogError("Invalid index");
        }
    }
	
    private void SwitchLeft()
    {
        if (m_Circular)
        {
            m_CircularList.MovePrevious();
            UpdateList();
        }
        else if (m_Index >= 0)
        {
            // At the first entry the index stays 0 but the view is still refreshed.
            if (m_Index > 0)
            {
                m_Index--;
            }
            else
            {
                this.CancelInvoke("SwitchLeft");
            }
            UpdateList();
        }
    }

    private void SwitchRight()
    {
        if (m_Circular)
        {
            m_CircularList.MoveNext();

            UpdateList();
        }
        else if (m_Index < m_Items.Count - 1)
        {
            m_Index++;
            UpdateList();
        }
        else
        {
            this.CancelInvoke("SwitchRight");
        }
    }

	private IEnumerator unlockTheMapSwitch()
	{
		yield return new WaitForSeconds(m_SwitchInterval);
        Enable();
		switching = false;
	}
	
	private bool switching = false;
	
	private void SwitchLeftDelegate(GameObject go)
	{
        Disable();
		// The arrows are disabled before the guard, so repeated clicks stay blocked until the
		// coroutine re-enables them and clears switching.
		if(switching) return;
		switching = true;
		StartCoroutine(unlockTheMapSwitch());
        SwitchLeft();
    }

    private void SwitchRightDelegate(GameObject go)
	{
        Disable();
		if(switching) return;
		switching = true;
		StartCoroutine(unlockTheMapSwitch());
		SwitchRight();
    }

    public void UpdateList()
    {
        if (m_Circular)
        {
            m_ButtonCenter.spriteName = m_DataDict[m_CircularList.Current];
            m_LevelName.text = m_CircularList.Current;

            if (m_OnSwitchDelegate != null)
            {
                // Circular mode reports -1 instead of an index.
                m_OnSwitchDelegate(m_CircularList.Current, -1);
            }
        }
        else
        {
            // The sprite is looked up by the displayed key, so every key must exist in m_DataDict.
            m_ButtonCenter.spriteName = m_DataDict[m_Items[m_Index]];
            m_LevelName.text = m_Items[m_Index];

            if (m_OnSwitchDelegate != null)
            {
                m_OnSwitchDelegate(m_Items[m_Index], m_Index);
            }
        }
    }
    public void Enable()
    {
        m_ButtonLeft.isEnabled = true;
        m_ButtonRight.isEnabled = true;
    }

    public void Disable()
    {
        m_ButtonLeft.isEnabled = false;
        m_ButtonRight.isEnabled = false;
    }
}
