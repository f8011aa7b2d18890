/*
 * Runs the treasure box dialog. Show resets five loot buttons, then fills them in order: an
 * optional money entry first, followed by the items. Button clicks send move, take-all or close
 * requests to the server. The server's replies come back through the MenuObject events and
 * On_MoveAllItemFromBoxOK. These clear buttons, count down the filled slots and close the dialog
 * when it is empty or the box is closed. Starting combat hides the dialog and sets the static
 * isOpened flag, so Restore can show it again later.
 */
using UnityEngine;
using System;

public class GUI_TreasureChest : MonoBehaviour 
{
	/// <summary>
	/// Static so that Restore can reopen the dialog without an instance; it is true only between a
	/// combat-start dismissal and the next Restore or Close.
	/// </summary>
	public static bool isOpened = false;

    [SerializeField]
    private GameObject m_CoinIconPrefab;
    [SerializeField]
    private XUIButton m_DiscardButton;
    [SerializeField]
    private XUIButton m_TakeAllButton;
    [SerializeField]
    private XUIButton m_Loot1Button;
    [SerializeField]
    private XUIButton m_Loot2Button;
    [SerializeField]
    private XUIButton m_Loot3Button;
    [SerializeField]
    private XUIButton m_Loot4Button;
    [SerializeField]
    private XUIButton m_Loot5Button;
    
    /// <summary>
    /// Number of filled loot buttons. Each Create call uses it to pick the next button, and
    /// reaching zero on removal closes the dialog.
    /// </summary>
    private int m_CurrentCount;
    /// <summary>
    /// True when a coin entry occupies the first button, which shifts every server item slot one
    /// button to the right.
    /// </summary>
    private bool m_MoneyInFirst = false;

	private void Start()
    {
        m_DiscardButton.AddClickDelegate(DiscardDelegate);
        m_TakeAllButton.AddClickDelegate(TakeAllDelegate);
        m_Loot1Button.AddClickDelegate(Loot1Delegate);
        m_Loot2Button.AddClickDelegate(Loot2Delegate);
        m_Loot3Button.AddClickDelegate(Loot3Delegate);
        m_Loot4Button.AddClickDelegate(Loot4Delegate);
        m_Loot5Button.AddClickDelegate(Loot5Delegate);

        MenuObject.Instance.onDestroyItemInBox += On_DestroyItemInBox;
        MenuObject.Instance.onCloseTreasureBoxResult += On_CloseTreasureBoxResult;
        // Combat start only hides the dialog; the contents stay, so Restore can bring it back.
        MenuObject.Instance.onCombatStart += On_CloseTemporary;
    }

    private void OnDestroy()
    {
        MenuObject.Instance.onDestroyItemInBox -= On_DestroyItemInBox;
        MenuObject.Instance.onCloseTreasureBoxResult -= On_CloseTreasureBoxResult;
        MenuObject.Instance.onCombatStart -= On_CloseTemporary;

    }

    public void Show(int coin, vectorItemInfos iteminfos)
    {
        // Reset must run first so that m_CurrentCount starts at zero and the money entry lands on
        // the first button.
        Reset();
        PanelManagerCtrl.ShowDialog("TreasureBox_Dlg");

        // No money entry is made for zero or negative coin, so items then begin at the first
        // button.
        if (coin > 0) 
        {
            CreateMoneyItem(coin);
            m_MoneyInFirst = true;
        }

        foreach (SItemInfo info in iteminfos)
        {
            CreateItem(info);
        }
    }

    public static void Restore()
    {
        if (isOpened)
        {
            isOpened = false;
            PanelManagerCtrl.ShowDialog("TreasureBox_Dlg");
        }
    }

    public void Close()
    {
		isOpened = false;
        PanelManagerCtrl.DestroyDialog("TreasureBox_Dlg");
    }

    public void On_DestroyItemInBox(uint slot)
    {
        if (!this)
        {
            MenuObject.Instance.onDestroyItemInBox -= On_DestroyItemInBox;
            return;
        }

        GUI_ToolTipManager.Instance.HideAll();

        // Server item slots count from zero without the coin; when the coin takes the first
        // button, slot n maps to button n+1. Slot 5 stands for the coin itself and is not shifted.
        // For example, with coin present, slot 2 becomes 3 and clears the fourth button, which is
        // the button whose click sends slot 2.
        if (m_MoneyInFirst && slot != 5)
        {
            slot++;
        }

        LogManager.Log_Debug("On_DestroyItemInBox: " + slot);
        m_CurrentCount--;

        switch (slot)
        {
            case 0:
                m_Loot1Button.GetComponent<GUI_TreasureItem>().Reset();
                break;
            case 1:
                m_Loot2Button.GetComponent<GUI_TreasureItem>().Reset();
                break;
            case 2:
                m_Loot3Button.GetComponent<GUI_TreasureItem>().Reset();
                break;
            case 3:
                m_Loot4Button.GetComponent<GUI_TreasureItem>().Reset();
                break;
            case 4:
                m_Loot5Button.GetComponent<GUI_TreasureItem>().Reset();
                break;
            case 5:
                // Slot 5 is only valid when a coin entry exists; it always sits on the first
                // button.
                if (m_MoneyInFirst)
                {
                    m_Loot1Button.GetComponent<GUI_TreasureItem>().Reset();
                }
                else
                {
                    LogManager.Log_Error("Unexpected");
                }
                break;
            default:
                break;
        }

        // Removing the last filled entry closes the dialog without waiting for a close reply.
        if (m_CurrentCount == 0)
        {
            Close();
        }
    }

    public void On_CloseTemporary()
    {
        // A destroyed Unity object compares false here, so the stale subscription removes itself.
        if (!this)
        {
            MenuObject.Instance.onCombatStart -= On_CloseTemporary;
            return;
        }

		// Dismiss rather than destroy keeps the dialog alive for Restore.
		isOpened = true;
        PanelManagerCtrl.DismissDialog("TreasureBox_Dlg");
    }

    public void On_CloseTreasureBoxResult(EServerErrorType result)
    {
        if (!this)
        {
            MenuObject.Instance.onCloseTreasureBoxResult -= On_CloseTreasureBoxResult;
            return;
        }

        if (result.Get() == 0)
        {
            //success
        }
        else
        {
            LogManager.Log_Error(result.GetString());
        }

        // The dialog closes whether the server reports success or an error; errors are only
        // logged.
        Close();
    }

    public void On_MoveAllItemFromBoxOK()
    {
        Close();
    }

    /// <summary>
    /// Clears every button's icon and text and disables it, so a later Show fills from a blank
    /// state.
    /// </summary>
    private void Reset()
    {
        m_CurrentCount = 0;
        m_MoneyInFirst = false;

        m_Loot1Button.GetComponent<GUI_TreasureItem>().Reset();
        m_Loot1Button.isEnabled = false;

        m_Loot2Button.GetComponent<GUI_TreasureItem>().Reset();
        m_Loot2Button.isEnabled = false;

        m_Loot3Button.GetComponent<GUI_TreasureItem>().Reset();
        m_Loot3Button.isEnabled = false;

        m_Loot4Button.GetComponent<GUI_TreasureItem>().Reset();
        m_Loot4Button.isEnabled = false;

        m_Loot5Button.GetComponent<GUI_TreasureItem>().Reset();
        m_Loot5Button.isEnabled = false;
    }

    private void DiscardDelegate(GameObject obj)
    {
        // Discarding needs confirmation; the popup result arrives in DestoryPopupDelegate.
        GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("Confirm_ChestSell"), DestoryPopupDelegate);
    }

    private void TakeAllDelegate(GameObject obj)
    {
        // With nothing left to take, "take all" just asks the server to close the box.
        if (m_CurrentCount == 0)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CloseTreasureBox());
        }
        else
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.MoveAllItemFromBox());
        }
    }

    private void Loot1Delegate(GameObject obj)
    {
        // These delegates reverse the mapping in On_DestroyItemInBox. A coin button always sends
        // slot 5. Otherwise button k sends k-1 when the coin is first, or k when it is not; for
        // example, the third button sends 1 with a coin and 2 without.
        int slot = m_Loot1Button.GetComponent<GUI_TreasureItem>().IsMoneyItem ? 5 : 0;
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.MoveItemFromBox((uint)slot, 2));
    }

    private void Loot2Delegate(GameObject obj)
    {
        int slot = (m_Loot2Button.GetComponent<GUI_TreasureItem>().IsMoneyItem) ? 5 : ((m_MoneyInFirst) ? 0 : 1);
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.MoveItemFromBox((uint)slot, 2));
    }

    private void Loot3Delegate(GameObject obj)
    {
        int slot = (m_Loot3Button.GetComponent<GUI_TreasureItem>().IsMoneyItem) ? 5 : ((m_MoneyInFirst) ? 1 : 2);
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.MoveItemFromBox((uint)slot, 2));
    }

    private void Loot4Delegate(GameObject obj)
    {
        int slot = (m_Loot4Button.GetComponent<GUI_TreasureItem>().IsMoneyItem) ? 5 : ((m_MoneyInFirst) ? 2 : 3);
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.MoveItemFromBox((uint)slot, 2));
    }

    private void Loot5Delegate(GameObject obj)
    {
        int slot = (m_Loot5Button.GetComponent<GUI_TreasureItem>().IsMoneyItem) ? 5 : ((m_MoneyInFirst) ? 3 : 4);
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.MoveItemFromBox((uint)slot, 2));
    }

    private void CreateItem(SItemInfo itemInfo)
    {
        ItemData data;

        // The item is shown only if both its data and an icon prefab for its type exist. A missing
        // prefab skips the item silently and does not advance m_CurrentCount.
        if (ItemManager.Instance.Items.TryGetValue(itemInfo.ID, out data))
        {
            GameObject iconPrefab;
            if (IconManager.Instance.ItemPrefabs.TryGetValue(data.Type, out iconPrefab))
            {
                GameObject obj = (GameObject)Instantiate(iconPrefab);
                GUI_DraggableItem draggableItem = obj.GetComponent<GUI_DraggableItem>();
                draggableItem.Set(itemInfo, data, false);
                // Box icons are not draggable; taking an item goes through the button click
                // instead.
                obj.GetComponent<UIButton>().IsDraggable = false;

                switch (m_CurrentCount)
                {
                    case 0:
                        m_Loot1Button.GetComponent<GUI_TreasureItem>().Set(data.Name, obj.transform);
                        m_Loot1Button.isEnabled = true;
                        break;
                    case 1:
                        m_Loot2Button.GetComponent<GUI_TreasureItem>().Set(data.Name, obj.transform);
                        m_Loot2Button.isEnabled = true;
                        break;
                    case 2:
                        m_Loot3Button.GetComponent<GUI_TreasureItem>().Set(data.Name, obj.transform);
                        m_Loot3Button.isEnabled = true;
                        break;
                    case 3:
                        m_Loot4Button.GetComponent<GUI_TreasureItem>().Set(data.Name, obj.transform);
                        m_Loot4Button.isEnabled = true;
                        break;
                    case 4:
                        m_Loot5Button.GetComponent<GUI_TreasureItem>().Set(data.Name, obj.transform);
                        m_Loot5Button.isEnabled = true;
                        break;

                    default:
                        break;
                }

                // Advanced only after a successful fill, so the next item takes the next free
                // button.
                m_CurrentCount++;
            }
        }
        else
        {
            LogManager.Log_Error("Item could not be found.");
        }
    }

    private void CreateMoneyItem(int amount)
    {
        // The coin icon comes from the prefab registered under key -1.
        GameObject obj = (GameObject)Instantiate(IconManager.Instance.ItemPrefabs[-1]);
        obj.GetComponent<UIButton>().IsDraggable = false;
        GUI_TreasureItem item = null;

        switch (m_CurrentCount)
        {
            case 0:
                item = m_Loot1Button.GetComponent<GUI_TreasureItem>();
                item.Set(amount.ToString(), obj.transform);
                item.IsMoneyItem = true;
                m_Loot1Button.isEnabled = true;
                break;
            case 1:
                item = m_Loot2Button.GetComponent<GUI_TreasureItem>();
                item.Set(amount.ToString(), obj.transform);
                item.IsMoneyItem = true;
                m_Loot2Button.isEnabled = true;
                break;
            case 2:
                item = m_Loot3Button.GetComponent<GUI_TreasureItem>();
                item.Set(amount.ToString(), obj.transform);
                item.IsMoneyItem = true;
                m_Loot3Button.isEnabled = true;
                break;
            case 3:
                item = m_Loot3Button.GetComponent<GUI_TreasureItem>();
                item.Set(amount.ToString(), obj.transform);
                item.IsMoneyItem = true;
                m_Loot4Button.isEnabled = true;
                break;
            case 4:
                item = m_Loot4Button.GetComponent<GUI_TreasureItem>();
                item.Set(amount.ToString(), obj.transform);
                item.IsMoneyItem = true;
                m_Loot5Button.isEnabled = true;
                break;
            default:
                break;
        }

        m_CurrentCount++;
    }

    private void DestoryPopupDelegate(PopupEndResult res)
    {
        // The popup can finish after the dialog is gone; Unity's null comparison catches the
        // destroyed component.
        if (this == null)
        {
            return;
        }

        // Only an accepted confirmation sends the close request; any other result leaves the box
        // open.
        if (res == PopupEndResult.POPUP_ACCEPT)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CloseTreasureBox());
        }
    }
}
