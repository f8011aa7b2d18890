/*
 * Drives a chat panel. It reads typed text, works out the channel or private recipient from slash
 * prefixes or the channel dropdown, and sends a ChatRequest through CS_Main's comm module;
 * broadcasts first pass a confirmation popup. Incoming messages arrive through MenuObject events
 * and are added to the scrolling list with a colour tag, and outside in-game chat, system,
 * broadcast and notice lines are also pushed to GUI_BroadCaster. m_CurrentChatType and
 * m_CurrentTargetName are the shared send state that ParseInput, OnSelectionChange, SetChatType
 * and the server callbacks all rewrite. ResetChannelList rebuilds the dropdown from what the
 * player may use now, and runs again on show, on clear, on server request and for new private
 * partners.
 */
using System;
using System.Text;
using UnityEngine;



 public class GUI_Chat : MonoBehaviour
{
    /// <summary>
    /// Dropdown entries for the fixed channels. OnSelectionChange and SetChatType match these exact
    /// strings, so any other entry is read as a private target name.
    /// </summary>
    private const string WorldChannelName = "Channel_World";
    private const string BroadCastChannelName = "Channel_Broadcast";
    private const string TeamChannelName = "Channel_Team";
    private const string ClanChannelName = "Channel_Clan";

    [SerializeField]
    private NGUIInput m_InputField;
    [SerializeField]
    private UIButton m_InputButton;
    [SerializeField]
    private NGUITextListScroll m_MessageListNGUI;
    [SerializeField]
    private NGUIPopupList m_DropdownPanelNGUI;
    [SerializeField]
    private bool m_IsIngameChat = false;

    //Chat Vars
    private EChatType m_CurrentChatType = new EChatType(EChatType.ALL);
    /// <summary>
    /// Holds a broadcast's text from the moment SendChat opens the confirmation popup until
    /// On_ConfirmBroadCast sends it.
    /// </summary>
    private string m_BroadCastMessage;
    /// <summary>
    /// Recipient for private messages. It is passed to every ChatRequest whatever the channel, and
    /// ParseInput, OnSelectionChange, replies and failures overwrite it.
    /// </summary>
    private string m_CurrentTargetName = string.Empty;
    /// <summary>
    /// Slash commands that ParseInput recognises; each counts only when followed by a space or the
    /// end of the input.
    /// </summary>
    private static string[] m_ChannelPrefixes = { "/w", "/t", "/b", "/c", "/r" };

    private UIPanel m_Panel;
    /// <summary>
    /// How many callers currently want the dialog shown; see BringIn and DisMiss.
    /// </summary>
    private int refCount = 0;
    /// <summary>
    /// Backing store for resetToChannel; 0 means there is no pending channel to restore.
    /// </summary>
    private int mResetChannel = 0;

    /// <summary>
    /// True while ResetChannelList rebuilds the dropdown, so OnSelectionChange ignores the
    /// selection changes that the rebuild causes.
    /// </summary>
    private bool m_Reseting = false;

    private void Awake()
    {
        // In-game chat starts on the room channel instead of the lobby-wide ALL channel.
        if (m_IsIngameChat)
        {
            m_CurrentChatType.Set(EChatType.ROOM);
        }

        m_Panel = gameObject.GetComponent<UIPanel>();
        m_InputField.validator = Validate;
    }

    private char Validate(string text, char ch)
    {
        // Rejects brackets and braces; returning '\0' tells the input to drop the character.
        // Without this, square brackets would let typed text form the [rrggbb]...[-] colour tags
        // that incoming lines are wrapped in.
        if (ch == '[' || ch == ']' || ch == '{' || ch == '}')
        {
            return '\0';
        }

        return ch;
    }

	// Use this for initialization
	private void Start ()
    {
        m_InputButton.AddValueChangedDelegate(CommitChatButtonDelegate);

        // Transitions 0 and 1 clear the input when the panel finishes entering, and 2 and 3 when
        // it finishes leaving, so old text never survives a show or hide.
        GetComponent<UIPanel>().GetTransition(0).AddTransitionEndDelegate(ClearOnEnterDelegate);
        GetComponent<UIPanel>().GetTransition(1).AddTransitionEndDelegate(ClearOnEnterDelegate);
        GetComponent<UIPanel>().GetTransition(2).AddTransitionEndDelegate(ClearOnExitDelegate);
        GetComponent<UIPanel>().GetTransition(3).AddTransitionEndDelegate(ClearOnExitDelegate);
        ResetChannelList();

        // OnDestroy undoes these subscriptions, and each handler also unsubscribes itself if it
        // runs after the component is destroyed.
        MenuObject.Instance.onChatResponse += On_ChatResponse;
        MenuObject.Instance.onChatFailed += On_ChatFailed;
        MenuObject.Instance.onChatResetChannel += ResetChannelList;
	}

    private void OnDestroy()
    {
        MenuObject.Instance.onChatResponse -= On_ChatResponse;
        MenuObject.Instance.onChatFailed -= On_ChatFailed;
        MenuObject.Instance.onChatResetChannel -= ResetChannelList;
    }

    public void BringIn()
    {
        // Reference-counted show: only the first BringIn opens Chat_Dlg, but every call rebuilds
        // the channel list. For example, two callers bringing it in give refCount 2 and one
        // ShowDialog.
        refCount++;

        if (refCount == 1)
        {
            PanelManagerCtrl.ShowDialog("Chat_Dlg");
        }

        ResetChannelList();
    }

    public void DisMiss()
    {
        // The dialog closes only when the last caller dismisses it. The count is clamped at 0, so
        // extra DisMiss calls cannot push it negative and delay the next show.
        refCount--;

        if (refCount <= 0)
        {
            refCount = 0;
            PanelManagerCtrl.DismissDialog("Chat_Dlg");
        }
    }

    public void On_ChatResponse(EChatType chatType, string senderName, string chatMsg)
    {
        // Unity's bool test on this is false once the component is destroyed. The event may still
        // hold this handler, so it removes itself and stops.
        if(!this)
        {
            MenuObject.Instance.onChatResponse -= On_ChatResponse;
            return;
        }

        LogManager.Log_Debug(senderName + " sent: " + chatMsg + " channel: " + chatType.GetString());

        bool isNewTarget;

        // In tutorial mode, system, broadcast and notice messages are dropped entirely.
        bool isTutorial = MainGame.Instance != null && MainGame.Instance is MainTutorial;

        switch (chatType.Get())
        {
            // System logs go to the broadcaster banner outside in-game chat, and reach the list
            // only when ShowSystemMsg is on. Their channel name is empty, so list lines read "[
            // sender ]: text".
            case EChatType.SYSTEM_LOG:
                {
                    if (isTutorial == true) return;
                    if (!m_IsIngameChat)
                    {
                        GUI_BroadCaster.Add(chatMsg, GetChannelColor(chatType));
                    }
                    if (PlayerInfomation.Instance.ShowSystemMsg == false)
                        return;
                    break;
                }
            case EChatType.BROADCAST:
                {
                    if (isTutorial == true) return;
                    // BroadCast
                    if (!m_IsIngameChat)
                    {
                        GUI_BroadCaster.Add(GetChannelName(chatType) + "[ " + senderName + " ]: " + chatMsg, GetChannelColor(chatType));
                    }

                    // Broadcasts from the sender named System appear only in the banner; other
                    // broadcasts also fall through into the list.
                    if (senderName == "System")
                        return;
                } break;
            case EChatType.NOTICE_CHAT:
                {
                    if (isTutorial == true) return;
                    // Notice
                    if (!m_IsIngameChat)
                    {
                        GUI_BroadCaster.Add(GetChannelName(chatType) + "[ " + senderName + " ]: " + chatMsg, GetChannelColor(chatType));
                    }

                    // Notices are never written to the list.
                    return;
                }
            // A private sender is recorded as a chat target and as ChatTargetLast, which /r
            // replies to. When addChatTarget returns false, the name is appended straight to the
            // dropdown. When it returns true, the list is rebuilt with resetToChannel set, so the
            // current channel is selected again afterwards.
            case EChatType.PRIVATE:
                isNewTarget = PlayerInfomation.Instance.addChatTarget(senderName);
                if (!isNewTarget)
                {
                    m_DropdownPanelNGUI.items.Add(senderName);
                }
                else
                {
                    resetToChannel = m_CurrentChatType.Get();
                    ResetChannelList();
                }
                PlayerInfomation.Instance.ChatTargetLast = senderName;
                break;
            case EChatType.REPLY:
                // A reply makes the other party the current private target and selects them in the
                // dropdown.
                m_CurrentTargetName = senderName;

                isNewTarget = PlayerInfomation.Instance.addChatTarget(senderName);
                if (!isNewTarget)
                {
                    m_DropdownPanelNGUI.items.Add(senderName);
                }
                else
                {
                    resetToChannel = m_CurrentChatType.Get();
                    ResetChannelList();
                }
                m_DropdownPanelNGUI.selection = m_CurrentTargetName;

                // The list line shows the partner instead of the sender. For example, senderName
                // Bob becomes "[Private][ to Bob ]: text".
                senderName = string.Format("{0} {1}", "to", m_CurrentTargetName);
                break;
            default:
                break;
        }

        // Empty messages add no line. NPC lines show only the coloured text; all other lines get
        // the channel name and sender, wrapped in an NGUI colour tag that [-] closes.
        if (!string.IsNullOrEmpty(chatMsg))
        {
            if (chatType.Get() == EChatType.NPC_CHAT)
            {
                m_MessageListNGUI.Add("[" + NGUITools.EncodeColor(GetChannelColor(chatType)) + "]" + chatMsg + "[-]");
            }
            else
            {
                m_MessageListNGUI.Add("[" + NGUITools.EncodeColor(GetChannelColor(chatType)) + "]" + GetChannelName(chatType) + "[ " + senderName + " ]: " + chatMsg + "[-]");
            }
        }
    }

    public void On_ChatFailed(EServerErrorType reason)
    {
        if(!this)
        {
            MenuObject.Instance.onChatFailed -= On_ChatFailed;
            return;
        }

        // After a failed send, the private target is dropped and the channel falls back to room,
        // then tournament, then lobby chat, the same order ResetChannelList uses.
        m_CurrentTargetName = string.Empty;

        if (CanRoomChat())
            SetChatType(EChatType.ROOM, null);
        else if (canTournamentChat())
            SetChatType(EChatType.TOURNAMENT, null);
        else
            SetChatType(EChatType.ALL, null);

        // The error reason's string is used as a localisation key.
        m_MessageListNGUI.Add("[" + NGUITools.EncodeColor(Color.red) + "]" + "[ERROR]: " + Localization.instance.Get(reason.GetString()) + "[-]");
    }

    public void SetReceiverName(string charaName)
    {
        // Prefixes the name as a slash command, so ParseInput turns it into a private target on
        // send. For example, charaName Bob and text hi give "/Bob hi".
        m_InputField.text = "/" + charaName + " " + m_InputField.text;
        m_InputField.selected = true;
    }

    public void ClearChat()
    {
        m_MessageListNGUI.Clear();
        ResetChannelList();
    }

    /// <summary>
    /// A one-shot channel to restore on the next ResetChannelList, which clears it after use.
    /// On_ChatResponse sets it before rebuilding for a new private partner.
    /// </summary>
    public int resetToChannel
    {
        get { return mResetChannel; }
        set
        {
            mResetChannel = value;
        }
    }

    public void ResetChannelList()
    {
        if (!this)
        {
            MenuObject.Instance.onChatResetChannel -= ResetChannelList;
            return;
        }

        m_Reseting = true;
        // The dropdown is rebuilt in a fixed order. World and Broadcast are always added and Team
        // and Clan only when allowed; then the channel is selected, and saved private targets are
        // appended last.
        m_DropdownPanelNGUI.items.Clear();

        m_DropdownPanelNGUI.items.Add(WorldChannelName);
        m_DropdownPanelNGUI.items.Add(BroadCastChannelName);

        if (CanTeamChat())
        {
            m_DropdownPanelNGUI.items.Add(TeamChannelName);
        }
        if (CanClanChat())
        {
            m_DropdownPanelNGUI.items.Add(ClanChannelName);
        }

        // A pending resetToChannel takes priority and is passed the current target, so a private
        // channel keeps its partner. Otherwise the default is room, then tournament, then lobby.
        if (resetToChannel != 0)
        {
            SetChatType(resetToChannel, m_CurrentTargetName);
            resetToChannel = 0;
        }
        else if (CanRoomChat())
        {
            SetChatType(EChatType.ROOM, null);
        }
        else if (canTournamentChat())
        {
            SetChatType(EChatType.TOURNAMENT, null);
        }
        else
            SetChatType(EChatType.ALL, null);

        for (int i = 0, imax = PlayerInfomation.Instance.ChatTargets.Count; i < imax; i++)
        {
            m_DropdownPanelNGUI.items.Add(PlayerInfomation.Instance.ChatTargets[i]);
        }
        m_Reseting = false;
    }
    
    /// <summary>
    /// Both transition handlers only empty the input; Start wires them to the panel's enter and
    /// exit transitions.
    /// </summary>
    private void ClearOnEnterDelegate(EZTransition transition)
    {
        m_InputField.text = string.Empty;
    }
    private void ClearOnExitDelegate(EZTransition transition)
    {
        m_InputField.text = string.Empty;
    }

    private void CommitChatButtonDelegate(IUIObject obj)
    {
        // Sends only when the event came from a UIButton.
        UIButton button = obj as UIButton;

        if (button != null)
        {
            SendChat(false);
        }
    }

    private void OnSelectionChange(string val)
    {
        // Ignores empty values and the changes ResetChannelList makes while rebuilding, so a
        // rebuild never changes the chat type by itself.
        if (!string.IsNullOrEmpty(val) && !m_Reseting)
        {
            switch (val)
            {
                case WorldChannelName:
                    // World maps to the most specific public channel the player is in: room, else
                    // tournament, else lobby.
                    if (CanRoomChat())
                    {
                        SetChatType(EChatType.ROOM, null);
                    }
                    else if (canTournamentChat())
                    {
                        SetChatType(EChatType.TOURNAMENT, null);
                    }
                    else
                    {
                        SetChatType(EChatType.ALL, null);
                    }
                    break;
                case BroadCastChannelName:
                    SetChatType(EChatType.BROADCAST, null);
                    break;
                case TeamChannelName:
                    // Team uses TEAM_PLAY when the player is in a team. SetChatType refuses either
                    // team type when CanTeamChat is false, which leaves the current channel in
                    // place.
                    if (PlayerInfomation.Instance.InTeam)
                    {
                        SetChatType(EChatType.TEAM_PLAY, null);
                    }
                    else
                    {
                        SetChatType(EChatType.TEAM, null);
                    }
                    break;
                case ClanChannelName:
                    SetChatType(EChatType.GUILD, null);
                    break;
                default:
                    // Any entry that is not a fixed channel is a saved private target name.
                    m_CurrentTargetName = val;
                    SetChatType(EChatType.PRIVATE, m_CurrentTargetName);
                    break;
            }
        }
    }

    public void SendChat(bool selectLater)
    {
        string messageWithPrefix = m_InputField.text;
        LogManager.Log_Info("Sending: " + messageWithPrefix);
        // ParseInput may change m_CurrentChatType and m_CurrentTargetName first, so the log and
        // the send below use whatever channel a slash prefix chose.
        string message = ParseInput(messageWithPrefix);

        LogManager.Log_Info("To: [" + m_CurrentChatType.GetString() + "] " + m_CurrentTargetName);
        // Sends when there is text, or on a private channel with a target even if the text is
        // empty. For example, "/Bob" alone sends an empty message to Bob.
        if (!string.IsNullOrEmpty(message) || (m_CurrentChatType.Get() == EChatType.PRIVATE && !string.IsNullOrEmpty(m_CurrentTargetName)))
        {
            // Broadcasts wait for the confirmation popup, and the text is kept in
            // m_BroadCastMessage until On_ConfirmBroadCast runs.
            if (m_CurrentChatType.Get() == EChatType.BROADCAST)
            {
                m_BroadCastMessage = message;
                GUI_PopUpManager.Instance.ShowSimplePopup("Confirm", Localization.instance.Get("Confirm_BroadCast"), On_ConfirmBroadCast);
            }
            else
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ChatRequest(m_CurrentChatType, m_CurrentTargetName, 0, message));
            }

        }
        // The input is cleared and deselected whether or not anything was sent.
        m_InputField.text = string.Empty;
        m_InputField.selected = false;
    }

    private Color GetChannelColor(EChatType chatType)
    {
        // Channels with no colour set here, such as lobby, room, tournament and NPC, stay white.
        Color channelColor = Color.white;
        switch (chatType.Get())
        {
            case EChatType.ALL:
                break;
            case EChatType.TOURNAMENT:
                break;
            case EChatType.ROOM:
                break;
            case EChatType.TEAM:
            case EChatType.TEAM_PLAY:
                channelColor = new Color(0f, 0.5f, 1f); //nice bluteal
                break;
            case EChatType.GUILD:
                channelColor = new Color(1f, 0.416f, 0f); //steel orange
                break;
            case EChatType.PRIVATE:
            case EChatType.REPLY:
                channelColor = Color.yellow;
                break;
            case EChatType.BROADCAST:
                channelColor = Color.red;
                break;
            case EChatType.NOTICE_CHAT:
            case EChatType.NOTICE_LOG:
                channelColor = Color.green;
                break;
            case EChatType.NPC_CHAT:
                break;
            case EChatType.SYSTEM_LOG:
                channelColor = Color.red;
                break;
            case EChatType.SOLUTION:
                break;
            default:
                break;
        }
        return channelColor;
    }

    private string GetChannelName(EChatType chatType)
    {
        // Unlisted types, including ALL_TOP and SOLUTION, show "UnKnown"; notices and system logs
        // get an empty name.
        string channelName = "UnKnown";
        switch (chatType.Get())
        {
            case EChatType.ALL_TOP:
                break;
            case EChatType.ALL:
                channelName = "[Lobby]";
                break;
            case EChatType.ROOM:
                channelName = "[Room]";
                break;
            case EChatType.TEAM:
            case EChatType.TEAM_PLAY:
                channelName = "[Team]";
                break;
            case EChatType.TOURNAMENT:
                channelName = "[Tournament]";
                break;
            case EChatType.GUILD:
                channelName = "[Clan]";
                break;
            case EChatType.PRIVATE:
            case EChatType.REPLY:
                channelName = "[Private]";
                break;
            case EChatType.BROADCAST:
                channelName = "[Broadcast]";
                break;
            case EChatType.NOTICE_CHAT:
            case EChatType.SYSTEM_LOG:
            case EChatType.NOTICE_LOG:
                channelName = string.Empty;
                break;
            case EChatType.NPC_CHAT:
                channelName = "[NPC]";
                break;
            case EChatType.SOLUTION:
                break;
            default:
                break;
        }
        return channelName;
    }

    private string ParseInput(string message)
    {
        // The input is trimmed first, so leading spaces don't hide a slash and trailing spaces
        // don't count as a separator.
        message = message.Trim();
        
        if (message.Length > 0 && message[0] == '/')
        {
            //look for some prefixes.
            for (int i = 0; i < m_ChannelPrefixes.Length; i++)
            {
                // Matching ignores case, but a prefix counts only if the input ends after two
                // characters or the third character is a space. For example, "/T hi" selects team,
                // while "/Wolf hi" falls through to a private message for Wolf.
                if (message.StartsWith(m_ChannelPrefixes[i], StringComparison.OrdinalIgnoreCase))
                {
                    //prefix detected
                    if (message.Length == 2 || message[2] == ' ')
                    {
                        switch(m_ChannelPrefixes[i])
                        {
                            case "/w":
                                if (CanRoomChat())
                                    SetChatType(EChatType.ROOM, null);
                                else if (canTournamentChat())
                                    SetChatType(EChatType.TOURNAMENT, null);
                                else
                                    SetChatType(EChatType.ALL, null);
                                break;
                            case "/t":
                                // /t picks TEAM_PLAY only when the player is in both a tournament
                                // and a team.
                                if (PlayerInfomation.Instance.InTournament && PlayerInfomation.Instance.InTeam)
                                {
                                    SetChatType(EChatType.TEAM_PLAY, null);
                                }
                                else
                                {
                                    SetChatType(EChatType.TEAM, null);
                                }
                                break;
                            case "/b":
                                SetChatType(EChatType.BROADCAST, null);
                                break;
                            case "/c":
                                SetChatType(EChatType.GUILD, null);
                                break;
                            case "/r":
                                // /r replies to the last private sender. With no last sender, it
                                // returns empty text so nothing is sent, and the channel stays
                                // unchanged.
                                if (!string.IsNullOrEmpty(PlayerInfomation.Instance.ChatTargetLast))
                                {
                                    SetChatType(EChatType.PRIVATE, PlayerInfomation.Instance.ChatTargetLast);
                                }
                                else
                                {
                                    // no viable reply channel available, return
                                    return string.Empty;
                                }
                                break;
                            default:
                                break;
                        }
                        

                        // Drops the prefix and its space. For example, "/t hello" gives
                        // Substring(3) = "hello", and "/t" gives Substring(2) = "".
                        return message.Substring((message.Length > 2) ? 3 : 2);
                    }
                }
            }
            //not a channel, check if a pm.
            int endOfTargetName = message.IndexOf(' ');
            // Any other slash input is a private message, and the text between the slash and the
            // first space is the target. For example, "/Bob hi there" targets Bob and returns " hi
            // there" with its leading space.
            if (endOfTargetName >= 0)
            {
                m_CurrentTargetName = message.Substring(1, endOfTargetName - 1).Trim();
                SetChatType(EChatType.PRIVATE, m_CurrentTargetName);
                return message.Substring(endOfTargetName);
            }
            else
            {
                // Without a space, everything after the slash is the name and no text is returned.
                m_CurrentTargetName = message.Substring(1, message.Length - 1);
                SetChatType(EChatType.PRIVATE, m_CurrentTargetName);
                return string.Empty;
            }
        }

        return message;
    }

    public void SetChatType(int type, string optionalTargetName)
    {
        // Selecting the current type again does nothing, except for PRIVATE, which always runs so
        // a new target name reaches the dropdown.
        if (m_CurrentChatType.Get() != type || type == EChatType.PRIVATE)
        {
            // Team types are refused outright when team chat isn't allowed, keeping the previous
            // type and selection.
            if ((type == EChatType.TEAM || type == EChatType.TEAM_PLAY) && !CanTeamChat())
            {
                return;
            }

            m_CurrentChatType.Set(type);
            string valueToShow = String.Empty;
            switch (m_CurrentChatType.Get())
            {
                case EChatType.ALL_TOP:
                    //don't even permit this!!!
                    break;
                case EChatType.ALL:
                    valueToShow = WorldChannelName;
                    break;
                case EChatType.ROOM:
                    valueToShow = WorldChannelName;
                    break;
                case EChatType.TOURNAMENT:
                    valueToShow = WorldChannelName;
                    break;
                case EChatType.GUILD:
                    valueToShow = ClanChannelName;
                    break;
                case EChatType.TEAM:
                    valueToShow = TeamChannelName;
                    break;
                case EChatType.TEAM_PLAY:
                    valueToShow = TeamChannelName;
                    break;
                case EChatType.PRIVATE:
                    if (!string.IsNullOrEmpty(optionalTargetName))
                    {
                        valueToShow = optionalTargetName;
                    }
                    break;
                case EChatType.BROADCAST:
                    valueToShow = BroadCastChannelName;
                    break;
                default:
                    break;
            }
            // Types with no label here, and PRIVATE without a name, set the selection to an empty
            // string.
            m_DropdownPanelNGUI.selection = valueToShow;
        }
    }

    private bool CanClanChat()
    {
        bool cGuildChat = false;
        if (PlayerInfomation.Instance.GuildID > 0)
        {
            cGuildChat = true;
        }
        return cGuildChat;
    }

    /// <summary>
    /// Team chat needs a room setting or a tournament. In a tournament, being in a team is enough.
    /// Otherwise the player must be able to room chat, and the room's game type must be Team,
    /// Chaser, Exchange or Paintball with the FreeForAll game mode.
    /// </summary>
    private bool CanTeamChat()
    {
        if (PlayerInfomation.Instance.RoomSetting == null && !PlayerInfomation.Instance.InTournament)
        {
            return false;
        }

        if (PlayerInfomation.Instance.InTournament && PlayerInfomation.Instance.InTeam)
        {
            return true;
        }

        return (CanRoomChat() && PlayerInfomation.Instance.RoomSetting != null && ((PlayerInfomation.Instance.RoomSetting.gameType.Get() == CSConstants.GameType_Team
             || PlayerInfomation.Instance.RoomSetting.gameType.Get() == CSConstants.GameType_Chaser
             || PlayerInfomation.Instance.RoomSetting.gameType.Get() == CSConstants.GameType_Exchange
             || PlayerInfomation.Instance.RoomSetting.gameType.Get() == CSConstants.GameType_Paintball)
                && PlayerInfomation.Instance.RoomSetting.gameMode.Get() == CSConstants.GameMode_FreeForAll));
    }

    /// <summary>
    /// Room chat is open while the player is in a room or while a game is running.
    /// </summary>
    private bool CanRoomChat()
    {
        bool cIngameChat = false;
        if (PlayerInfomation.Instance.InRoom)
        {
            cIngameChat = true;
        }
        else if (MainGame.Instance != null &&
            MainGame.Instance.GameStart)
        {
            cIngameChat = true;
        }

        return cIngameChat;
    }

    private bool canTournamentChat()
    {
        if (PlayerInfomation.Instance.InTournament)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Popup callback. Unity's == null is true once this component is destroyed, so a popup closed
    /// after the chat is gone does nothing.
    /// </summary>
    public void On_ConfirmBroadCast(PopupEndResult result)
    {
        // when quit chat window, invoked 
        if (this == null)
        {
            return;
        }

        // Only OK sends, and the stored text is cleared after sending; on cancel it stays until
        // the next broadcast overwrites it.
        if (result == PopupEndResult.OK)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.ChatRequest(m_CurrentChatType, m_CurrentTargetName, 0, m_BroadCastMessage));
            m_BroadCastMessage = null;
        }
    }
}
