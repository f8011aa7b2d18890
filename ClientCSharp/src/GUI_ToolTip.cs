using UnityEngine;

/// <summary>
/// Hover trigger for a small icon (reward, talent, gem, user type). While the pointer is over it,
/// or it is held down on a touch screen, the tooltip manager shows the item m_ItemID, or the player
/// details held by a GUI_ModelHolder on the same object, or the text m_ToolTipText, and follows the
/// pointer. Works on EZGUI buttons (input delegate) and on NGUI widgets (OnHover/OnPress messages).
/// </summary>
public class GUI_ToolTip : MonoBehaviour
{
	/// <summary>
	/// Item to describe; 0 means none, and the text is shown instead.
	/// </summary>
	public int m_ItemID;

	public string m_ToolTipText = string.Empty;

	private bool m_IsShowing;

	void Start()
	{
		UIButton button = gameObject.GetComponent<UIButton>();
		if (button != null)
		{
			button.AddInputDelegate(ButtonInputDelegate);
		}
	}

	void Update()
	{
		if (m_IsShowing && UIManager.instance != null)
		{
			GUI_ToolTipManager.Instance.DoUpdate();
		}
	}

	void OnDisable()
	{
		ShowTip(false);
	}

	void OnHover(bool isOver)
	{
		ShowTip(isOver);
	}

	void OnPress(bool isPressed)
	{
		ShowTip(isPressed);
	}

	/// <summary>
	/// Moving over the button or pressing it shows the tip; leaving or letting go hides it (a mouse
	/// that is still over the button shows it again with its next move).
	/// </summary>
	void ButtonInputDelegate(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.MOVE:
		case POINTER_INFO.INPUT_EVENT.PRESS:
			if (!m_IsShowing)
			{
				ShowTip(true);
			}
			break;
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
		case POINTER_INFO.INPUT_EVENT.TAP:
			ShowTip(false);
			break;
		}
	}

	void ShowTip(bool isOn)
	{
		GUI_ToolTipManager manager = GUI_ToolTipManager.Instance;
		if (manager == null)
		{
			return;
		}
		if (isOn)
		{
			GUI_ModelHolder holder = gameObject.GetComponent<GUI_ModelHolder>();
			// Unknown item ids show nothing rather than failing in the item lookup.
			if (m_ItemID != 0 && ItemManager.Instance.Items.ContainsKey(m_ItemID))
			{
				manager.Show(m_ItemID);
			}
			else if (holder != null && holder.Info != null)
			{
				manager.Show(holder.Info);
			}
			else if (m_ItemID == 0 && !string.IsNullOrEmpty(m_ToolTipText))
			{
				manager.Show(m_ToolTipText);
			}
			else
			{
				return;
			}
			m_IsShowing = true;
			if (UIManager.instance != null)
			{
				manager.DoUpdate();
			}
		}
		else if (m_IsShowing)
		{
			m_IsShowing = false;
			manager.HideAll();
		}
	}
}
