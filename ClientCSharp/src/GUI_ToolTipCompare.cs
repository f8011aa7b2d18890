using UnityEngine;

/// <summary>
/// Second box of the weapon tooltip showing the item the player has equipped in the same place.
/// GUI_ToolTipWeapon fills it, moves it into its panel's container and shows it; it is hidden
/// together with that panel.
/// </summary>
public class GUI_ToolTipCompare : MonoBehaviour
{
	/// <summary>
	/// Body that draws the equipped item; a tooltip body marked as a compare tip, so it does not
	/// open a compare box of its own.
	/// </summary>
	[SerializeField]
	private GUI_ToolTipBehaviour m_Behaviour;

	private SItemInfo m_ItemInfo;

	/// <summary>
	/// Guards against a body that would fill this box again from its own Set.
	/// </summary>
	private bool m_IsSetting;

	public void Set(SItemInfo itemInfo)
	{
		if (m_IsSetting || itemInfo == null)
		{
			return;
		}
		m_ItemInfo = itemInfo;
		if (m_Behaviour == null)
		{
			m_Behaviour = gameObject.GetComponentInChildren<GUI_ToolTipBehaviour>();
		}
		if (m_Behaviour != null)
		{
			m_IsSetting = true;
			try
			{
				m_Behaviour.Set(m_ItemInfo);
			}
			finally
			{
				m_IsSetting = false;
			}
		}
	}

	public void Show()
	{
		// Nothing to compare with before the first Set.
		if (m_ItemInfo == null)
		{
			return;
		}
		NGUITools.SetActive(gameObject, true);
	}
}
