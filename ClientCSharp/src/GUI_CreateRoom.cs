/*
 * Runs the create-room dialog. Start wires the buttons and input validators, fills the map
 * switcher and restores the remembered choices. Toggling the PVP checkbox flips between an
 * editable PVP layout and a locked PVE layout, where MapSwitchDelegate sets counts, levels and
 * difficulty from the selected level's data. The static levelData, set by map selection, feeds
 * GetMapID, GetPlayerCount and GetPlayerLevel. OnStartClick gathers these getters into an
 * SRoomSettingInfo and sends a create-room request; in PVE with too little energy it shows a popup
 * instead. The default* fields keep the PVP layout as checkbox indices so it can be restored after
 * a trip through PVE.
 */
using System;
using UnityEngine;

public class GUI_CreateRoom : MonoBehaviour
{
    [SerializeField]
    private XUIButton m_cancelButton;

    [SerializeField]
    private XUIButton m_startButton;

    [SerializeField]
    private GUI_VisualOneStateSwitch m_RoomMapSwitch;

    [SerializeField]
    private NGUICheckbox m_GameModePVE;
    [SerializeField]
    private NGUICheckbox m_GameModePVP;
    
    [SerializeField]
    private GUI_InRoomPanel m_InRoomPanel;

    [SerializeField]
    private NGUIInput m_RoomName;

    [SerializeField]
    private NGUIInput m_RoomPassword;

    [SerializeField]
    private NGUILabel m_MapName;

    [SerializeField]
    private NGUICheckbox[] m_GameTypeButton;

    [SerializeField]
    private NGUICheckbox[] m_PlayerCountButton;
    [SerializeField]
    private NGUICheckbox[] m_PlayerLevelButton;
    [SerializeField]
    private NGUICheckbox[] m_OptionItemButton;
    [SerializeField]
    private NGUICheckbox[] m_OptionWindButton;
    [SerializeField]
    private NGUICheckbox[] m_OptionFriendFireButton;
    [SerializeField]
    private NGUICheckbox[] m_OptionDeadEyeButton;
    [SerializeField]
    private NGUICheckbox[] m_OptionBetButton;

    [SerializeField]
    private NGUIInput m_BetValue;

    [SerializeField]
    private NGUIWidget m_LockPic;

    [SerializeField]
    private NGUIPanel m_Difficulty;

    [SerializeField]
    private NGUILabel m_DifficultText;

    [SerializeField]
    private NGUILabel m_MapEnergy;

    /// <summary>
    /// True while the PVE layout is shown; it makes the getters read from levelData instead of from
    /// the checkboxes.
    /// </summary>
    private bool inPveMode;

    /// <summary>
    /// The default* ints are indices into the matching checkbox arrays, written by recordSettings
    /// and read by loadSettings. Here defaultMode 1 selects the second game-type button, and
    /// defaultNPlayer 3 selects the fourth player-count button, which GetPlayerCount turns into
    /// (3+1)*2 = 8 players.
    /// </summary>
    private int defaultMode = 1;
    private int defaultNPlayer = 3;
    /// <summary>
    /// Static, so the last selected map outlives the dialog and GetMapID needs no instance; null
    /// stands for the "Random" entry or no selection yet.
    /// </summary>
    private static LevelData levelData;
    private int defaultLvl = 0;
    private int defaultOPItem = 0;
    private int defaultOPWind = 0;
    private int defaultOPFriendFire = 0;
    private int defaultOPDeadEye = 1;
    private string defaultBetValue = string.Empty;

    /// <summary>
    /// Guards Start against wiring delegates twice; it is cleared when the dialog quits or a
    /// request is sent.
    /// </summary>
    private bool inited = false;

    /// <summary>
    /// Holds the settings built by OnStartClick while the not-enough-energy popup is open, so
    /// CreateRoomPopupDelegate can send them later.
    /// </summary>
    private SRoomSettingInfo m_CreateRoomSetting;

    void Start()
    {
        if (inited)
        {
            return;
        }
        inited = true;
        m_BetValue.validator += BetValueValidator;

        PlayerInfomation playerInfo = PlayerInfomation.Instance;
        // The PVE checkbox is only clickable at player level 3 or higher.
        if (playerInfo.Level >= 3)
        {
            m_GameModePVE.GetComponent<XUIButton>().isEnabled = true;
        }
        else
        {
            m_GameModePVE.GetComponent<XUIButton>().isEnabled = false;
        }

        m_cancelButton.AddClickDelegate(OnQuitClick);
        m_startButton.AddClickDelegate(OnStartClick);
        m_RoomName.validator += RoomNameValidator;

        inPveMode = false;
        // The switcher first lists every level; the PVE branch of GameModeChangeDelegate swaps in
        // only the PVE levels.
        m_RoomMapSwitch.Populate(DataManager.Instance.AllLevelDict, MapSwitchDelegate);
        m_GameModePVP.isChecked = true;

        loadSettings();
        // The subscription is added after the PVP box is already checked, so no event fires for
        // that change; the direct call below applies the PVP layout instead.
        m_GameModePVP.onStateChange += GameModeChangeDelegate;
        GameModeChangeDelegate(true);

        ShowDiffculty(false);
    }

    public string GetMapName()
    {
        return m_RoomMapSwitch.CurrentString;
    }

    /// <summary>
    /// Returns -1 when "Random" is chosen or no map has been selected.
    /// </summary>
    public static int GetMapID()
    {
        if (levelData != null)
        {
            return levelData.Id;
        }
        return -1;
    }

    /// <summary>
    /// In PVE the count comes from the level. In PVP the last checked button at index i gives
    /// (i+1)*2, so index 2 gives 6 players; if no button is checked, the result is 8.
    /// </summary>
    public int GetPlayerCount()
    {
        if (inPveMode)
        {
            return levelData.PlayerCount;
        }
        else
        {
            int count = 8;
            for (int i = 0, imax = m_PlayerCountButton.Length; i < imax; ++i)
            {
                if (m_PlayerCountButton[i].isChecked)
                {
                    count = (i + 1) * 2;
                }
            }

            return count;
        }
    }

    /// <summary>
    /// In PVP, index i gives i*10, so index 3 gives level 30; if no button is checked, the result
    /// is 0.
    /// </summary>
    public int GetPlayerLevel()
    {
        if (inPveMode)
        {
            return levelData.Level;
        }
        
        int level = 0;
        for (int i = 0, imax = m_PlayerLevelButton.Length; i < imax; ++i)
        {
            if (m_PlayerLevelButton[i].isChecked)
            {
                level = i * 10;
            }
        }

        return level;
    }

    /// <summary>
    /// Copies the current PVP layout into the default* indices so loadSettings can restore it. In
    /// two-button groups, 1 is stored whenever the first button is not checked.
    /// </summary>
    private void recordSettings()
    {
        defaultMode = m_GameTypeButton[0].isChecked ? 0 : 1;

        for (int i = 0, imax = m_PlayerCountButton.Length; i < imax; ++i)
        {
            if(m_PlayerCountButton[i].isChecked)
                defaultNPlayer = i;
        }

        for (int i = 0, imax = m_PlayerLevelButton.Length; i < imax; ++i)
        {
            if (m_PlayerLevelButton[i].isChecked)
                defaultLvl = i;
        }

        defaultOPItem = m_OptionItemButton[0].isChecked ? 0 : 1;
        defaultOPDeadEye = m_OptionDeadEyeButton[0].isChecked ? 0 : 1;
        defaultOPWind = m_OptionWindButton[0].isChecked ? 0 : 1;
        defaultOPFriendFire = m_OptionFriendFireButton[0].isChecked ? 0 : 1;
        defaultBetValue = m_BetValue.text;
    }

    /// <summary>
    /// Each stored index must lie within its array, because it is used directly as a subscript.
    /// </summary>
    private void loadSettings()
    {
        m_GameTypeButton[defaultMode].isChecked = true;
        m_PlayerCountButton[defaultNPlayer].isChecked = true;
        m_PlayerLevelButton[defaultLvl].isChecked = true;
        m_OptionWindButton[defaultOPWind].isChecked = true;
        m_OptionDeadEyeButton[defaultOPDeadEye].isChecked = true;
        m_OptionItemButton[defaultOPItem].isChecked = true;
        m_OptionFriendFireButton[defaultOPFriendFire].isChecked = true;
        m_BetValue.text = defaultBetValue;

    }

    /// <summary>
    /// Only defaultMode changes here (isPVE gives 1, otherwise 0), and it takes effect at the next
    /// loadSettings.
    /// </summary>
    public void SwitchTo(int mapID, bool isPVE)
    {
        defaultMode = isPVE ? 1 : 0;
    }

    /// <summary>
    /// PVE always returns the fixed value 7. In PVP, an EGameSetting flag is ORed in for each
    /// option whose first button is checked, so all four checked sets all four flags.
    /// </summary>
    public int GetSetting()
    {
        int setting = 0;

        if (inPveMode)
        {
            setting = 7;
        }
        else
        {
            if (m_OptionItemButton[0].isChecked)
            {
                setting |= EGameSetting.eGameSetting_Item;
            }
            if (m_OptionWindButton[0].isChecked)
            {
                setting |= EGameSetting.eGameSetting_Wind;
            }
            if (m_OptionFriendFireButton[0].isChecked)
            {
                setting |= EGameSetting.eGameSetting_FriendDmg;
            }
            if (m_OptionDeadEyeButton[0].isChecked)
            {
                setting |= EGameSetting.eGameSetting_DeadEye;
            }
        }

        return setting;
    }

    /// <summary>
    /// value is the PVP checkbox's new state: false switches to PVE and true returns to PVP.
    /// </summary>
    private void GameModeChangeDelegate(bool value)
    {
        LogManager.Log_Debug("game mode change");


        if (value == false)
        {
            // Records only when leaving PVP, so a repeated false event cannot overwrite the saved
            // PVP choices with the locked PVE ones.
            if (!inPveMode)
            {
                recordSettings();
            }


            inPveMode = true;
            ShowDiffculty(true);

            // Every option button is unchecked and disabled, then game type 1 and fixed option
            // choices are checked, so the controls show PVE rules the player cannot edit.
            for (int i = 0; i < m_GameTypeButton.Length; ++i)
            {
                m_GameTypeButton[i].isChecked = false;
                m_GameTypeButton[i].GetComponent<XUIButton>().isEnabled = false;
            }

            m_GameTypeButton[1].isChecked = true;

            for (int i = 0; i < m_PlayerCountButton.Length; ++i)
            {
                m_PlayerCountButton[i].isChecked = false;
                m_PlayerCountButton[i].GetComponent<XUIButton>().isEnabled = false;
            }
            for (int i = 0; i < m_PlayerLevelButton.Length; ++i)
            {
                m_PlayerLevelButton[i].isChecked = false;
                m_PlayerLevelButton[i].GetComponent<XUIButton>().isEnabled = false;
            }
            for (int i = 0; i < m_OptionItemButton.Length; ++i)
            {
                m_OptionItemButton[i].isChecked = false;
                m_OptionItemButton[i].GetComponent<XUIButton>().isEnabled = false;
            }
            for (int i = 0; i < m_OptionWindButton.Length; ++i)
            {
                m_OptionWindButton[i].isChecked = false;
                m_OptionWindButton[i].GetComponent<XUIButton>().isEnabled = false;
            }
            for (int i = 0; i < m_OptionFriendFireButton.Length; ++i)
            {
                m_OptionFriendFireButton[i].isChecked = false;
                m_OptionFriendFireButton[i].GetComponent<XUIButton>().isEnabled = false;
            }
            for (int i = 0; i < m_OptionDeadEyeButton.Length; ++i)
            {
                m_OptionDeadEyeButton[i].isChecked = false;
                m_OptionDeadEyeButton[i].GetComponent<XUIButton>().isEnabled = false;
            }
            for (int i = 0; i < m_OptionBetButton.Length; ++i)
            {
                m_OptionBetButton[i].isChecked = false;
                m_OptionBetButton[i].GetComponent<XUIButton>().isEnabled = false;
            }

            m_OptionItemButton[0].isChecked = true;
            m_OptionWindButton[0].isChecked = true;
            m_OptionFriendFireButton[0].isChecked = true;
            m_OptionDeadEyeButton[1].isChecked = true;

            m_BetValue.GetComponent<XUIButton>().isEnabled = false;
            m_BetValue.enabled = false;
            m_BetValue.text = string.Empty;

            // Refilling the switcher with PVE levels leads to MapSwitchDelegate, which sets the
            // counts from the chosen level.
            m_RoomMapSwitch.Populate(DataManager.Instance.PVELevelDict, MapSwitchDelegate);
            m_RoomMapSwitch.UpdateList();
        }
        else
        {
            // Restores the PVP choices saved by recordSettings before re-enabling the controls.
            loadSettings();

            inPveMode = false;
            ShowDiffculty(false);

            for (int i = 0; i < m_GameTypeButton.Length; ++i)
            {
                m_GameTypeButton[i].GetComponent<XUIButton>().isEnabled = true;
            }
            for (int i = 0; i < m_PlayerCountButton.Length; ++i)
            {
                m_PlayerCountButton[i].GetComponent<XUIButton>().isEnabled = true;
            }
            for (int i = 0; i < m_PlayerLevelButton.Length; ++i)
            {
                m_PlayerLevelButton[i].GetComponent<XUIButton>().isEnabled = true;
            }
            for (int i = 0; i < m_OptionItemButton.Length; ++i)
            {
                m_OptionItemButton[i].GetComponent<XUIButton>().isEnabled = true;
            }
            for (int i = 0; i < m_OptionWindButton.Length; ++i)
            {
                m_OptionWindButton[i].GetComponent<XUIButton>().isEnabled = true;
            }
            for (int i = 0; i < m_OptionFriendFireButton.Length; ++i)
            {
                m_OptionFriendFireButton[i].GetComponent<XUIButton>().isEnabled = true;
            }
            for (int i = 0; i < m_OptionDeadEyeButton.Length; ++i)
            {
                m_OptionDeadEyeButton[i].GetComponent<XUIButton>().isEnabled = true;
            }
            for (int i = 0; i < m_OptionBetButton.Length; ++i)
            {
                m_OptionBetButton[i].GetComponent<XUIButton>().isEnabled = true;
            }
            m_BetValue.GetComponent<XUIButton>().isEnabled = true;
            m_BetValue.enabled = true;

            m_RoomMapSwitch.Populate(DataManager.Instance.AllLevelDict, MapSwitchDelegate);
            m_RoomMapSwitch.UpdateList();
        }
    }

#region PVE
    [System.Serializable]
    class LevelInfoConfig
    {
        public int Id = 0;
        public int Id2 = 0;
        public string name = string.Empty;
    }

    private void ShowDiffculty(bool visible)
    {
        m_Difficulty.enabled = visible;
    }

    private void ShowLock(bool visible)
    {
        m_LockPic.enabled = visible;
    }

#endregion

    /// <summary>
    /// Called by the map switcher with the shown map name. It finds levelData by matching ShowName
    /// across DataManager.Instance.LevelData, and the first match wins. If no name matches,
    /// levelData keeps its previous value.
    /// </summary>
    private void MapSwitchDelegate(string datastring, int index)
    {
        LogManager.Log_Debug("MAP SWITCH: " + datastring + index);
        ShowLock(false);

        if (datastring == "Random")
        {
            levelData = null;
        }
        else
        {
            foreach (var map in DataManager.Instance.LevelData)
            {
                if (map.Value.ShowName == datastring)
                {
                    levelData = map.Value;
                    break;
                }
            }
        }
        // In PVE the player-count and level buttons mirror the level's fixed values.
        if (inPveMode)
        {
            for (int i = 0; i < m_GameTypeButton.Length; ++i)
            {
                m_GameTypeButton[i].isChecked = false;
                m_GameTypeButton[i].GetComponent<XUIButton>().isEnabled = false;
            }

            m_GameTypeButton[1].isChecked = true;

            for (int i = 0; i < m_PlayerCountButton.Length; ++i)
            {
                m_PlayerCountButton[i].isChecked = false;
                m_PlayerCountButton[i].GetComponent<XUIButton>().isEnabled = false;
            }

            // A PlayerCount of 2, 4, 6 or 8 maps to index 0 to 3 (6 gives 2), the inverse of
            // GetPlayerCount's (i+1)*2.
            m_PlayerCountButton[(levelData.PlayerCount / 2) - 1].isChecked = true;

            for (int i = 0; i < m_PlayerLevelButton.Length; ++i)
            {
                m_PlayerLevelButton[i].isChecked = false;
                m_PlayerLevelButton[i].GetComponent<XUIButton>().isEnabled = false;
            }

            // Level/10 would give index 5 for level 50, so that case is pinned to index 4, the
            // same button as level 40; level 30 gives index 3.
            if (levelData.Level == 50)
            {
                m_PlayerLevelButton[4].isChecked = true;
            }
            else
            {
                m_PlayerLevelButton[levelData.Level / 10].isChecked = true;
            }

            // The lock picture appears when the level's Level is above the player's; nothing here
            // stops the start button.
            if (levelData.Level > PlayerInfomation.Instance.Level)
            {
                this.ShowLock(true);
            }

            // A PVEDifficulty outside 1 to 3 leaves the previous text and colour in place.
            if (levelData.PVEDifficulty == 1)
            {
                m_DifficultText.text = "NORMAL";
                m_DifficultText.color = new Color(0.8901961f, 0.8431373f, 0.45882353f);
            }
            else if (levelData.PVEDifficulty == 2)
            {
                m_DifficultText.text = "HARD";
                m_DifficultText.color = new Color(0.95686275f, 0.40784314f, 0.16470589f);
            }
            else if (levelData.PVEDifficulty == 3)
            {
                m_DifficultText.text = "EXTREME";
                m_DifficultText.color = new Color(0.9098039f, 0.0f, 0.42745098f);
            }

            // This Gold value is the energy cost that OnStartClick compares with the player's
            // Energy.
            m_MapEnergy.text = levelData.Gold.ToString();
        }
    }

    private void OnQuitClick(GameObject go)
    {
        inited = false;
        PanelManagerCtrl.DestroyDialog("CreateRoom_Dlg");
    }

    private void OnStartClick(GameObject go)
    {
        LogManager.Log_Debug("--- SendMsg  CreateRoom --- ");

        EGameType egametype = new EGameType();
        if (m_GameTypeButton[0].isChecked)
        {
            egametype.Set(0);
        }
        else
        {
            egametype.Set(1);
        }

        EGameMode egamemode = new EGameMode();
        // In PVE the game type is forced to 1 whatever button is checked. In PVP the current
        // choices are recorded so loadSettings can bring them back.
        if (m_GameModePVE.isChecked)
        {
            egamemode.Set(1);
            egametype.Set(1);
        }
        else
        {
            egamemode.Set(0);
            recordSettings();
        }

        // The request carries a single map id, which is -1 for "Random".
        vectorInt mapidlist = new vectorInt();
        mapidlist.Add(GetMapID());

        LogManager.Log_Debug("Room map id: " + GetMapID());

        // All game-rule counts are sent as zero.
        SGameRules gameRule = new SGameRules();
        gameRule.flags = 0;
        gameRule.heads = 0;
        gameRule.kills = 0;
        gameRule.lives = 0;

        SRoomSettingInfo createRoomSetting = new SRoomSettingInfo();
        createRoomSetting.gameType = egametype;
        createRoomSetting.gameMode = egamemode;
        createRoomSetting.maxNum = GetPlayerCount();
        createRoomSetting.level = GetPlayerLevel();
        createRoomSetting.setting = GetSetting();
        // The money type starts at 1 and becomes 2 when the first bet button is checked.
        createRoomSetting.moneyType = new EMoneyType(1);

        if (m_OptionBetButton[0].isChecked)
        {
            createRoomSetting.moneyType.Set(2);
        }

        // TryParse sets moneyVal to 0 for empty bet text. The validator allows only digits, but a
        // digit string too long for an int also yields 0.
        int.TryParse(m_BetValue.text, out createRoomSetting.moneyVal);
        
        createRoomSetting.mapIDs = mapidlist;
        // An empty room name falls back to the map name label's text.
        createRoomSetting.roomName = string.IsNullOrEmpty(m_RoomName.text) ? m_MapName.text : m_RoomName.text;
        createRoomSetting.password = m_RoomPassword.text;
        createRoomSetting.gameRules = gameRule;

        // In PVE, if the player's Energy is below the map's Gold cost, the settings are kept and a
        // popup is shown, and the method returns without sending.
        if (m_GameModePVE.isChecked)
        {
            int mapid = GetMapID();
            int gold = DataManager.Instance.LevelData[mapid].Gold;
            if (PlayerInfomation.Instance.Energy < gold)
            {
                m_CreateRoomSetting = createRoomSetting;
                GUI_PopUpManager.Instance.ShowSimplePopup(string.Empty, Localization.instance.Get("ePvEMapCDTimeError_NotEnoughEnergy"),
                                                   "NO", "YES", PVEUnlockDelegate);
                return;
            }
        }

        // After sending, a wait popup is shown and the dialog is left open.
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CreateRoom(createRoomSetting));
        GUI_PopUpManager.Instance.ShowWaitPopup();

        inited = false;
    }

    /// <summary>
    /// On OK, sends the settings kept in m_CreateRoomSetting. The this == null check uses Unity's
    /// object equality, which is true once the component has been destroyed, for example when the
    /// dialog closes before the popup is answered.
    /// </summary>
    private void CreateRoomPopupDelegate(PopupEndResult res)
    {
        if (this == null)
        {
            return;
        }

        if (res == PopupEndResult.POPRESULT_OK)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.CreateRoom(m_CreateRoomSetting));
            GUI_PopUpManager.Instance.ShowWaitPopup();

            inited = false;
        }
    }

    /// <summary>
    /// On OK, opens the Buy dialog set to the shop item keyed 830001 and closes this dialog; other
    /// results change nothing.
    /// </summary>
    private void PVEUnlockDelegate(PopupEndResult res)
    {
        if (this == null)
        {
            return;
        }

        if (res == PopupEndResult.POPRESULT_OK)
        {
            PanelManagerCtrl.GetDialogComponent<GUI_Buy>("Buy_Dlg").Set(new ShopItem(ItemManager.Instance.ShopItems[830001]), false);
            PanelManagerCtrl.ShowDialog("Buy_Dlg");
            inited = false;
            PanelManagerCtrl.DestroyDialog("CreateRoom_Dlg");
        }
    }

    /// <summary>
    /// Returning '\0' rejects the typed character, so square brackets never enter the room name.
    /// </summary>
    private Char RoomNameValidator(String cur, char ch)
    {
        if (ch == '[' || ch == ']')
        {
            return '\0';
        }

        return ch;
    }

    /// <summary>
    /// Only ASCII digits pass, so the bet text is always empty or digits only.
    /// </summary>
    private Char BetValueValidator(String cur, char ch)
    {
        if (ch < '0' || ch > '9')
        {
            return '\0';
        }

        return ch;
    }
}
