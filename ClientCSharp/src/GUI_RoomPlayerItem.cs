/*
 * Drives one seat in a room screen. Set fills the seat from an SRoomPlayerInfo, MakeEmpty clears
 * it, and the server's character-detail reply later fills the model holder. Set sends a details
 * request only when the seat's player ID changes. The handler subscribed in Init applies a reply
 * only if its ID matches the seat's current ID. Init runs once, from Start or from MakeEmpty,
 * whichever comes first; Set does not call it and relies on it having run. LoadModel remembers the
 * last avatar and equipment IDs so it reloads the model only when one of them differs.
 */
using UnityEngine;

public class GUI_RoomPlayerItem : MonoBehaviour
{
    public enum PlayerPositionState { Red, Blue }

    [SerializeField]
    private NGUILabel m_NameText;
    [SerializeField]
    private SpriteText m_LevelText;
    [SerializeField]
    private NGUILabel m_GuildName;
    [SerializeField]
    private NGUITexture m_RankIcon;
    [SerializeField]
    private NGUITexture m_UserTypeIcon;
    [SerializeField]
    private UIPicture m_IsMasterIcon;
    [SerializeField]
    private UIPicture m_IsBusyIcon;
    [SerializeField]
    private UIPicture m_IsReadyIcon;
    [SerializeField]
    private NGUILabel m_MasterText;
    [SerializeField]
    private NGUILabel m_BusyText;
    [SerializeField]
    private NGUILabel m_ReadyText;
    [SerializeField]
    public Transform m_ModelHolder;
    [SerializeField]
    private UIButton m_AddFriendButton;
    [SerializeField]
    private UIButton m_AddBlackButton;
    [SerializeField]
    private UIPicture m_Shadow;
    [SerializeField]
    private Transform m_MeIcon;
    [SerializeField]
    private GUI_HomeDecoDisplay m_RoomDeco;

    /// <summary>
    /// Button state index: teamID*2 for an empty seat and teamID*2+1 for an occupied one, so team 1
    /// gives 2 and 3. The serialized value is applied in Init before any Set or MakeEmpty.
    /// </summary>
    [SerializeField]
    private int m_IconIndex = 0;    //空位置开人切换时需要

    private GUI_ModelHolder m_Chara;

    private UIButton m_Button;

    private bool m_inited = false;

    public int ID
    {
        get { return m_ID; }
    }

    public string PlayerName
    {
        get
        {
            // An empty seat (ID -1, as set by MakeEmpty) reports no name even though the label
            // text is cleared separately.
            return m_ID == -1 ? string.Empty : m_NameText.text;
        }
    }

    public SBagInfo DecoBagInfo
    {
        get;
        set;
    }

    public SRoomPlayerInfo PlayerInfo
    {
        get;
        set;
    }

    /// <summary>
    /// Parts of the last loaded model, -1 until the first LoadModel; LoadModel compares against
    /// them to skip reloading an identical model.
    /// </summary>
    int m_PeviousAvatarId = -1;
    int m_PrevWeaponID = -1;
    int m_PrevSetID = -1;
    int m_PrevWingID = -1;
    int m_PrevMaskID = -1;

    /// <summary>
    /// -1 marks an empty seat; otherwise it holds the seated player's ID, which detail replies are
    /// matched against.
    /// </summary>
    int m_ID = -1;

    void Start()
    {
        Init();
    }

    void Init()
    {
        // Start and MakeEmpty both call Init, so this guard keeps the buttons and the event
        // handler from being wired twice.
        if (m_inited)
            return;

        m_inited = true;

        m_Button = GetComponent<UIButton>();
        // Input is turned off, so the button is used only for the look chosen by its state index.
        m_Button.controlIsEnabled = false;
        m_Button.SetState(m_IconIndex);

        m_Chara = m_ModelHolder.gameObject.GetComponent<GUI_ModelHolder>();
        // The friend and blacklist buttons are wired together, keyed on the blacklist button
        // alone.
        if (m_AddBlackButton != null)
        {
            m_AddFriendButton.AddValueChangedDelegate(AddFriendDelegate);
            m_AddBlackButton.AddValueChangedDelegate(AddBlackDelegate);
        }
        // The event lives on a shared singleton, so the handler must be removed in OnDestroy; the
        // handler also removes itself if it runs after this component is destroyed.
        MenuObject.Instance.onGetCharDetailsInfoResult += On_GetCharDetailsInfoResult;
    }

    void OnDestroy()
    {
        MenuObject.Instance.onGetCharDetailsInfoResult -= On_GetCharDetailsInfoResult;
    }

    /// <summary>
    /// Set UI for this player, currently used in room enter and replace an empty seat with a player
    /// </summary>
    public void Set(SRoomPlayerInfo player, int teamID)
    {
        gameObject.SetActiveRecursively(true);

        // A details request is sent only when a different player takes the seat, so calling Set
        // again for the same player to refresh status sends nothing.
        if (m_ID != player.ID)
        {
            m_ID = player.ID;

            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetCharDetailsInfo(player.ID));
        }

        m_LevelText.Text = "Lv." + player.level;
        if (player.guildID != 0)
        {
            m_GuildName.text = "<" + player.guildName + ">";
        }
        else
        {
            m_GuildName.text = string.Empty;
        }

        if (m_RankIcon != null)
        {
            m_RankIcon.enabled = true;
        }
        // A rank of 0 is treated as 10 and written back into the player object, so the index below
        // is never -1; rank 0 becomes 10, which reads RankIcon[9].
        if (player.pvpRank == 0)
        {
            player.pvpRank = 10;
        }
        if (m_RankIcon != null)
        {
            m_RankIcon.mainTexture = IconManager.Instance.RankIcon[player.pvpRank - 1];
        }
        PlayerInfo = player;

        if (m_UserTypeIcon != null)
        {
            m_UserTypeIcon.enabled = true;
        }
        if (m_UserTypeIcon != null)
        {
            // The icon index comes from the user type and client type together; for example, a WAP
            // user on iPhone maps to texture 4.
            m_UserTypeIcon.mainTexture = IconManager.Instance.UserTypeIcon[IconManager.Instance.GetUserTypeIDX(player.userType, player.clientType)];
        }

        m_IconIndex = teamID * 2 + 1;
        m_Button.SetState(m_IconIndex);

        // playerBool is read as bit flags: 4 master, 2 busy, 1 ready. For 3, busy and ready are
        // both shown; for 5, only the master marks are shown, since a master seat hides busy and
        // ready.
        if ((player.playerBool & 4) == 0)    //空房间昵称默认为masterNickName，使用掩码判断是否队长房间
        {
            m_IsMasterIcon.Hide(true);
            m_MasterText.enabled = false;

            if ((player.playerBool & 2) == 0)    //空房间默认为busy状态
            {
                m_IsBusyIcon.Hide(true);
                m_BusyText.enabled = false;               
           }
            else
            {
                m_IsBusyIcon.Hide(false);
                m_BusyText.enabled = true;
            }

            if ((player.playerBool & 1) == 0)    //空房间默认为非ready状态
            {
                m_IsReadyIcon.Hide(true);
                m_ReadyText.enabled = false;

            }
            else
            {
                m_IsReadyIcon.Hide(false);
                m_ReadyText.enabled = true;
            }
        }
        else
        {
            m_IsMasterIcon.Hide(false);
            m_MasterText.enabled = true;

            m_IsReadyIcon.Hide(true);
            m_ReadyText.enabled = false;

            m_IsBusyIcon.Hide(true);
            m_BusyText.enabled = false;
        }

        m_Shadow.Hide(false);
        m_NameText.text = player.nickname;
        // With an empty home bag, a random decoration is shown and its ID is added to the player's
        // bag, so DecoBagInfo holds that item afterwards; the friend and blacklist buttons stay
        // hidden for such a player.
        if (player.homeBag.iteminfos.Count == 0)
        {
            var id = m_RoomDeco.SetRandom();
            SItemInfo nitem = new SItemInfo();
            nitem.ID = id;
            player.homeBag.iteminfos.Add(nitem);

            if (m_AddBlackButton != null)
            {
                m_AddBlackButton.Hide(true);
                m_AddFriendButton.Hide(true);
            }
        }
        else
        {
            m_RoomDeco.ApplySetting(player.homeBag);

            if (m_AddBlackButton != null)
            {
                m_AddBlackButton.Hide(false);
                m_AddFriendButton.Hide(false);
            }
        }

        DecoBagInfo = player.homeBag;

        // The main weapon ID is also stored on PlayerInfo; without one the model is loaded with -1
        // as its weapon.
        int? weaponId = GetWeaponIdFromList(player.simpleEquipmentlist);
        if (weaponId.HasValue)
        {
            LoadModel(player.avatar, weaponId.Value, player.simpleEquipmentlist);
            PlayerInfo.mainweapon = weaponId.Value;
        }
        else
        {
            LogManager.Log_Error("No main weapon found.");
            LoadModel(player.avatar, -1, player.simpleEquipmentlist);
        }

        // The seat numbers travel on the model holder's IdLink so click handlers can tell which
        // seat was picked.
        m_ModelHolder.GetComponent<IdLink>().Id = player.roomSeat;
        m_ModelHolder.GetComponent<IdLink>().Id2 = player.teamSeat;

        // The me icon is moved under whichever seat holds the local character, at a fixed local
        // offset.
        if (player.ID == PlayerInfomation.Instance.CharacterID && m_MeIcon != null)
        {
            m_MeIcon.parent = transform;
            m_MeIcon.localPosition = new Vector3(-3.24f, -1.94f, -1);
        }
    }

    public void MakeEmpty(int teamID)
    {
        // Init is called here, unlike in Set, so a seat can be emptied before Start has run.
        Init();
        m_ID = -1;
        m_Chara.Clear();

        m_IconIndex = teamID * 2;
        m_Button.SetState(m_IconIndex);

        m_NameText.text = string.Empty;
        m_LevelText.Text = string.Empty;
        m_GuildName.text = string.Empty;

        if (m_RankIcon != null)
        {
            m_RankIcon.enabled = false;
        }
        if (m_UserTypeIcon != null)
        {
            m_UserTypeIcon.enabled = false;
        }

        m_Shadow.Hide(true);
        // A z of 100 moves the model holder away; LoadModel puts it back at -2 when a player is
        // shown.
        m_ModelHolder.localPosition = new Vector3(m_ModelHolder.localPosition.x,  m_ModelHolder.localPosition.y, 100);

        m_RoomDeco.MakeEmpty();
        DecoBagInfo = null;

        PlayerInfo = null;
        m_IsMasterIcon.Hide(true);
        m_MasterText.enabled = false;

        m_IsBusyIcon.Hide(true);
        m_BusyText.enabled = false;

        m_IsReadyIcon.Hide(true);
        m_ReadyText.enabled = false;

        if (m_AddBlackButton != null)
        {
            m_AddBlackButton.Hide(true);
            m_AddFriendButton.Hide(true);
        }

        // -1 in both IDs tells click handlers the seat is empty.
        m_ModelHolder.GetComponent<IdLink>().Id = -1;
        m_ModelHolder.GetComponent<IdLink>().Id2 = -1;
    }

    /// <summary>
    /// Load model for the player model holder
    /// </summary>
    public void LoadModel(int avatarId, int weaponId, vectorPlayerSimpleEquipment equiplist)
    {
        LogManager.Log_Debug("load model" + avatarId);
        // Filled in by GetEquipInfo from the equipment list; 0 stays if it sets nothing.
        int SetID = 0;
        int WingID = 0;
        int MaskID = 0;

        GUI_AvatarModelManager.Instance.GetEquipInfo(equiplist, ref SetID, ref WingID, ref MaskID);

        // Any change among the five IDs reloads the model; for example, the same avatar with a new
        // wing ID reloads, while identical IDs skip straight to positioning.
        if (m_PeviousAvatarId != avatarId || weaponId != m_PrevWeaponID || SetID != m_PrevSetID || WingID != m_PrevWingID || MaskID != m_PrevMaskID)
        {
            LogManager.Log_Debug("load model");

            // The avatar ID indexes the AvatarNames table, and the model goes into the holder's
            // first child.
            GUI_AvatarModelManager.Instance.LoadAvatarModel(GUI_AvatarModelManager.Instance.AvatarNames[avatarId], m_ModelHolder.GetChild(0),
                false, null, equiplist);
            m_PeviousAvatarId = avatarId;
            m_PrevWeaponID = weaponId;
            m_PrevSetID = SetID;
            m_PrevWingID = WingID;
            m_PrevMaskID = MaskID;

        }

        // Runs whether or not the model was reloaded, undoing the z of 100 that MakeEmpty sets.
        m_ModelHolder.localPosition = new Vector3(m_ModelHolder.localPosition.x, m_ModelHolder.localPosition.y, -2);
    }

    void On_GetCharDetailsInfoResult()
    {
        // Unity's destroyed-object check: if the event fires after this component is gone, the
        // handler unsubscribes itself instead of touching destroyed UI.
        if (!this)
        {
            MenuObject.Instance.onGetCharDetailsInfoResult -= On_GetCharDetailsInfoResult;
            return;
        }

        // Every seat receives the one shared reply, so only the seat whose ID matches applies it;
        // empty seats hold -1.
        if (MenuObject.Instance.m_CharDetailsInfo.ID == ID)
        {
            m_ModelHolder.GetComponent<GUI_ModelHolder>().Set(MenuObject.Instance.m_CharDetailsInfo);
        }
    }

    public void UpdateInfo(SPlayerDetailsInfo info)
    {
        LogManager.Log_Debug("updateinfo:" + m_ID);
        // Applies details directly, with no check of the ID against this seat.
        m_Chara.Set(info);
    }

    public void AddClickDelegate(NGUIEventListener.VoidDelegate del)
    {
        m_ModelHolder.GetComponent<XUIButton>().AddClickDelegate(del);
    }

    //Finds the weapon slot in the list and returns its item id, if one is equipped
    int? GetWeaponIdFromList(vectorPlayerSimpleEquipment list)
    {
        // The loop stops at the first Weapon1 slot; an item ID of 0 or less there still ends the
        // search and gives null.
        int? weaponId = null;
        foreach (SPlayerSimpleEquipment simpleEquipment in list)
        {
            if (simpleEquipment.part == EEquipmentSlot.EEquipSlot_Weapon1)
            {
                if (simpleEquipment.itemID > 0)
                {
                    weaponId = simpleEquipment.itemID;
                }
                break;
            }
        }
        return weaponId;
    }

    void AddFriendDelegate(IUIObject obj)
    {
        // Requests use the nickname; PlayerInfo is null on an empty seat, so nothing is sent.
        if (PlayerInfo != null)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.AddFriend(PlayerInfo.nickname));
        }
    }

    void AddBlackDelegate(IUIObject obj)
    {
        if (PlayerInfo != null)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.AddBlack(PlayerInfo.nickname));
        }
    }
}
