/*
 * Shows one card slot in the battle UI. Set stores a type-5 item, enables the button and loads its
 * icon, and MakeEmpty clears it. Pressing the button uses the card only on the local player's own
 * turn before they have shot: teleport cards (sub-type 5) switch the player into teleport control,
 * and other cards send a use request with the slot minus 11.
 */
using UnityEngine;

public class GUI_IngameCardItem : MonoBehaviour {
    [SerializeField] UIPicture m_Icon;
    [SerializeField] UIButton m_BackgroundButton;
    ItemData m_ItemData;
    SItemInfo m_ItemInfo;
    /// <summary>
    /// True when bit 2 of the shop entry's SaleDescription is set; needs m_ItemData to be set
    /// first.
    /// </summary>
    public bool IsVIP {
        get {
            return (ItemManager.Instance.ShopItems[m_ItemData.Id].SaleDescription & (1 << 2)) > 0;
        }
        
    }

    public bool HasItem {
        get {
            return (m_ItemInfo != null);
        }
    }

    void Start() {
        m_BackgroundButton.AddValueChangedDelegate(UseCardDelegate);
    }
    
    /// <summary>
    /// 获取位置
    /// </summary>
    public Vector3 GetPosition() {
        return m_Icon.transform.position;
    }

    /// <summary>
    /// Only items of type 5 are stored. The button and icon are then enabled, and the draggable
    /// component gets the item info.
    /// </summary>
    public void Set(ItemData data, SItemInfo itemInfo) {
        if (data.Type == 5) {
            m_ItemData = data;
            m_ItemInfo = itemInfo;
        } else {
            LogManager.Log_Error("Wrong type supplied.");
        }
        m_Icon.renderer.enabled = true;
        m_BackgroundButton.Hide(false);
        m_BackgroundButton.controlIsEnabled = true;
        m_BackgroundButton.GetComponent<GUI_DraggableItem>().ItemInfo = itemInfo;
        // The icon loads asynchronously in a coroutine on this component.
        StartCoroutine(IconManager.LoadIcon(data.BundleName, m_Icon.gameObject));
    }

    /// <summary>
    /// Clears both item references, which makes HasItem false and blocks UseCardDelegate, and hides
    /// the icon and button.
    /// </summary>
    public void MakeEmpty() {
        m_ItemInfo = null;
        m_ItemData = null;
        m_Icon.renderer.enabled = false;
        m_BackgroundButton.controlIsEnabled = false;
        m_BackgroundButton.Hide(true);
    }


    void UseCardDelegate(IUIObject obj) {
        UIButton but = obj as UIButton;
        if (but != null) {
            // 判断是否可以使用卡片
            if (m_ItemData != null && MainGame.Instance.cur_player.isMine() && !MainGame.Instance.cur_player.shooted)
            {
                // Resets the button state and spawns the card-use effect on the icon, placed one
                // unit in front of it.
                m_BackgroundButton.SetState(0);
                Transform fx = Instantiate(GameUI.Instance.m_CardUsingVFX) as Transform;
                fx.parent = m_Icon.transform;
                fx.localPosition = new Vector3(0, 0, -1);

                GUI_ToolTipManager.Instance.Hide(m_ItemInfo.ID);
                //隐藏提示的窗口


                if (m_ItemData.SubType == 5) {
                    LogManager.Log_Debug("Use teleport");
                    //使用瞬移控制
                    Player l_player = (Player)MainGame.Instance.cur_player;
                    // A teleport card is not sent here; the player object keeps the card index for
                    // the teleport action that follows.
                    l_player.teleportControl = true;
                    // Slot 12 becomes card index 1.
                    l_player.teleportCardIndex = (sbyte)(m_ItemInfo.slot - 11);
                } else {
                    LogManager.Log_Debug("Use item");
                    //其他卡片
                    if (CS_Main.Instance)
                    {
                        CS_Main.Instance.g_commModule.SendMessage(ProtocolBattle_SendRequest.AgentTryUseCard((sbyte)(m_ItemInfo.slot - 11)));
                    }
                }
            } else {
                LogManager.Log_Error("Data not set on this object.");
            }

        }
    }
}
