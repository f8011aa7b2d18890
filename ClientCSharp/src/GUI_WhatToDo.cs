/*
 * Fills a hint panel with the player's next steps: experience left to the next level, PvP points
 * with the next rank's icon, how many items can be upgraded, and the status of five PvE maps.
 * Start only wires the buttons. The panel's text changes only when UpdateContent is called. The
 * buttons dismiss the panel and then open the arena panel, the crafting panel or the booster tab
 * of the store.
 */
using UnityEngine;

public class GUI_WhatToDo : MonoBehaviour
{
	public SpriteText ExpText;

	public SpriteText PVPText;

	public SpriteText EquipText;

	[SerializeField]
	private NGUITexture m_RankIcon;

	[SerializeField]
	private UIButton m_CloseButton;

	[SerializeField]
	private GUI_PVEStatus_Button[] m_PVEButton;

	[SerializeField]
	private UIButton[] m_ArenaButton;

	[SerializeField]
	private UIButton[] m_BoosterButton;

	[SerializeField]
	private UIButton m_FurnanceButton;

	[SerializeField]
	private int[] PVEMapID;

	private float m_NoInputTime;

	[SerializeField]
	private UIPanel parentPanel;

	[SerializeField]
	private GUI_Store m_Store;

	private Vector3 mousePos;

	private void Start()
	{
		m_CloseButton.AddValueChangedDelegate(CloseDelegate);
		// m_ArenaButton and m_BoosterButton each need at least two entries, because indexes 0 and
		// 1 are wired.
		m_ArenaButton[0].AddValueChangedDelegate(ArenaButtonDelegate);
		m_ArenaButton[1].AddValueChangedDelegate(ArenaButtonDelegate);
		m_BoosterButton[0].AddValueChangedDelegate(BuyBoosterDelegate);
		m_BoosterButton[1].AddValueChangedDelegate(BuyBoosterDelegate);
		m_FurnanceButton.AddValueChangedDelegate(FurnanceButtonDelegate);
	}

	public void UpdateContent()
	{
		ExpText.Text = "You still have " + (PlayerInfomation.Instance.NeededExp - PlayerInfomation.Instance.CurrentExp) + " experience to Next Level";
		PVPText.Text = "You have " + PlayerInfomation.Instance.TotalPvpExp + " PVP point. Next rank is ";
		// The next rank is one below the current PvpRank, with 0 raised to 1. Rank 5 gives 4 and
		// icon index 3; rank 1 gives 1 and icon index 0.
		int nextRank = PlayerInfomation.Instance.PvpRank - 1;
		if (nextRank == 0)
		{
			nextRank = 1;
		}
		if (m_RankIcon != null)
		{
			m_RankIcon.mainTexture = IconManager.Instance.RankIcon[nextRank - 1];
		}
		// The furnace button is enabled only above level 5. At level 5 or below it is disabled and
		// its text is drawn black.
		if (PlayerInfomation.Instance.Level > 5)
		{
			EquipText.Text = "You still have " + UpgradableWeaponCount() + " equipment can upgrade";
			m_FurnanceButton.controlIsEnabled = true;
		}
		else
		{
			EquipText.Text = "You have to reach lv5 to unlock this";
			m_FurnanceButton.controlIsEnabled = false;
			m_FurnanceButton.spriteText.SetColor(Color.black);
		}
		// m_PVEButton and PVEMapID both need at least five entries, paired by index.
		for (int i = 0; i < 5; i++)
		{
			m_PVEButton[i].UpdateContent(PVEMapID[i]);
		}
	}

	private int UpgradableWeaponCount()
	{
		int count = 0;
		// The tier goes up by one every five levels: levels 1 to 5 give 1, 6 to 10 give 2, and
		// level 12 gives 11/5 + 1 = 3.
		int tier = (PlayerInfomation.Instance.Level - 1) / 5 + 1;
		foreach (SItemInfo current in MenuObject.Instance.GetCurrentBagItemList())
		{
			// An item counts when its ID is strictly between 200000 and 700000 and its last two
			// digits are below the tier. At tier 3, ID 300102 counts because 2 < 3. Bag items and
			// equipped items are both counted.
			if (current.ID > 200000 && current.ID < 700000 && current.ID % 100 < tier)
			{
				count++;
			}
		}
		foreach (SItemInfo current2 in MenuObject.Instance.GetCurrentEquipmentList())
		{
			if (current2.ID > 200000 && current2.ID < 700000 && current2.ID % 100 < tier)
			{
				count++;
			}
		}
		return count;
	}

	private void CloseDelegate(IUIObject obj)
	{
		UIButton uIButton = obj as UIButton;
		if (uIButton != null)
		{
			base.GetComponent<UIPanel>().Dismiss();
		}
	}

	private void ArenaButtonDelegate(IUIObject obj)
	{
		UIButton uIButton = obj as UIButton;
		if (uIButton != null)
		{
			base.GetComponent<UIPanel>().Dismiss();
			PanelManagerCtrl.BringIn("Arena_Panel");
			GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, "You can either create room or join quick game", "create room", "quickgame", ArenaButtonPopupDelegate);
		}
	}

	private void ArenaButtonPopupDelegate(PopupEndResult res)
	{
	}

	private void FurnanceButtonDelegate(IUIObject obj)
	{
		UIButton uIButton = obj as UIButton;
		if (uIButton != null)
		{
			base.GetComponent<UIPanel>().Dismiss();
		}
		// The crafting panel opens even when obj is not a UIButton; only the dismissal depends on
		// the cast.
		PanelManagerCtrl.BringIn("Crafting_Panel");
	}

	private void BuyBoosterDelegate(IUIObject obj)
	{
		UIButton uIButton = obj as UIButton;
		if (uIButton != null)
		{
			base.GetComponent<UIPanel>().Dismiss();
		}
		// Like the crafting button, the store opens whatever the cast result.
		GoToStore();
	}

	private void GoToStore()
	{
		m_Store.OpenTab(GUI_Store.StoreCategory.Booster);
	}
}
