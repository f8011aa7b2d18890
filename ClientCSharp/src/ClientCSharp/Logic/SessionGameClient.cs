/*
 * Turns server callbacks into client state changes and UI updates. Each handler writes received
 * values into the shared PlayerInfomation singleton and hands the event on to MenuObject or
 * RelationsManager. Failures are shown through GUI_PopUpManager, with text looked up in
 * Localization by the error's string name. Some handlers send follow-up requests through
 * CS_Main.Instance.g_commModule, and their replies come back into other handlers here, so some
 * handlers expect state an earlier one stored: an account and character list from login, a current
 * CharacterID from character selection, a RoomID and RoomSetting from room creation or joining,
 * and a GuildID or GuildDetailInfo from guild replies. Wherever a result code is checked, a value
 * of 0 is taken as success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ClientCSharp.Logic
{
    internal class SessionGameClient : ProtocolGame_ICallbackReceiver
    {
        /// <summary>
        /// Joins the three GUID parts with hyphens in worldID, gameID, serialID order. For example,
        /// parts 3, 12 and 4567 give "3-12-4567". It is used only to format item GUIDs for log and
        /// console output.
        /// </summary>
        public string ConvertGuidToString(ItemGuid guid)
        {
            return Convert.ToString(guid.worldID) + "-" + Convert.ToString(guid.gameID) + "-" + Convert.ToString(guid.serialID);
        }

        /// <summary>
        /// Converts a count of seconds since 1970-01-01 into a printable date, for log output of
        /// item valid times and friend-added times.
        /// </summary>
        public string ConvertTimeToString(long data)
        {
            DateTime converted = DateTime.MinValue;
            // The 1970-01-01 base is first shifted into the machine's current time zone, and then
            // data is added as whole seconds. A value of 60 therefore prints one minute past that
            // local base, and the text uses the current culture's default DateTime format.
            converted = (TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).AddSeconds(data);
            return converted.ToString();
        }

        /// <summary>
        /// Handles a successful login. It stores the account fields on PlayerInfomation, closes the
        /// wait popup, tells the menu that login worked, and then rebuilds the local character list
        /// from charVec. The last step refreshes the character management screen.
        /// </summary>
        public void On_UserLoginOK(bool reconnected, SAccountInfo accountInfo, vectorCharSimpleData charVec)
        {
            LogManager.Log_Debug("--- On_UserLoginOK --- ");

            // hasLogin and the account fields are set before MenuObject.On_LoginOk runs, so menu
            // code reached from that call already sees the logged-in account.
            PlayerInfomation.Instance.hasLogin = true;
            PlayerInfomation.Instance.AccountID = accountInfo.id;
            PlayerInfomation.Instance.AccountName = accountInfo.account;
            PlayerInfomation.Instance.RechargeGold = (int)accountInfo.wholeGold;
            PlayerInfomation.Instance.FirstBuy = accountInfo.firstBuy;

            GUI_PopUpManager.Instance.HideWaitPopup();

            MenuObject.Instance.On_LoginOk();

            // Later handlers depend on this stored AccountInfo. On_NotifyGoldCharNum writes into
            // it directly, so it must be set before that notification arrives.
            PlayerInfomation.Instance.AccountInfo = accountInfo;

            if (accountInfo != null)
            {
                LogManager.Log_Debug("--- account --- " + accountInfo.account);
                LogManager.Log_Debug("--- createTime --- " + accountInfo.createTime);
                LogManager.Log_Debug("--- id --- " + accountInfo.id);
                LogManager.Log_Debug("--- type --- " + accountInfo.type);
                LogManager.Log_Debug("--- status --- " + accountInfo.status);
                LogManager.Log_Debug("--- totalOnlineTime --- " + accountInfo.totalOnlineTime);
                LogManager.Log_Debug("--- statusChangeTime --- " + accountInfo.statusChangeTime);
                LogManager.Log_Debug("--- nickName --- " + accountInfo.nickName);
            }

            // The character dictionary and CharacterCount are reset together and then refilled in
            // step, so the count ends equal to the number of entries in charVec. Creating a
            // character and fully deleting one keep that match by adding or subtracting one.
            PlayerInfomation.Instance.m_myCharacterData.Clear();
            PlayerInfomation.Instance.CharacterCount = 0;

            // Each character is keyed by its ID. Characters flagged as not valid are still added
            // here, and the management screen receives them along with the valid ones.
            foreach (SCharacterSimpleData character in charVec)
            {
                PlayerInfomation.Instance.m_myCharacterData.Add(character.ID, character);
                PlayerInfomation.Instance.CharacterCount++;
                LogManager.Log_Debug("--- logininfo.name --- " + character.nickName);
                LogManager.Log_Debug("--- logininfo.id --- " + character.ID);
                LogManager.Log_Debug("--- logininfo.valid --- " + character.valid);
                LogManager.Log_Debug("--- logininfo.retentiontimeover --- " + character.retentiontimeover);
            }

            LogManager.Log_Debug("--- CharacterCount --- " + (PlayerInfomation.Instance.CharacterCount));

            // The full-screen check and the character screen refresh run only after the list is
            // rebuilt, so the screen draws from the new data.
            MenuObject.Instance.CheckFullScreen();

            MenuObject.Instance.RefreshCharacterManagementInfo();
        }

        /// <summary>
        /// A login failure shows a popup with the localized text for the error. bantime is not
        /// used.
        /// </summary>
        public void On_UserLoginFailed(EServerErrorType error, long bantime)
        {
            LogManager.Log_Debug("--- On_UserLoginFailed --- ");
            Console.WriteLine("On_UserLoginFailed");

            GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(error.GetString()), null);
        }

        public void On_UserLeaveChannelResult(EServerErrorType result)
        {
            Console.WriteLine("On_UserLeaveChannelResult result:{0} ", result.GetString());
        }

        /// <summary>
        /// Leaving the world is reported to the menu whatever the result is. The menu decides what
        /// to do on success or failure.
        /// </summary>
        public void On_UserLeaveWorldResult(EServerErrorType result)
        {
            Console.WriteLine("On_UserLeaveWorldResult result:{0} ", result.GetString());

            LogManager.Log_Debug("--- On_UserLeaveWorldResult --- " + result.GetString());

            MenuObject.Instance.On_UserLeaveWorldResult(result);
        }

        /// <summary>
        /// A newly created character goes straight into the local dictionary, and CharacterCount
        /// rises by one, so no new full list is needed. The menu then gets the new ID so it can
        /// select or show that character.
        /// </summary>
        public void On_UserCreateCharacterOK(SCharacterSimpleData characterInfo)
        {
            LogManager.Log_Debug("--- On_UserCreateCharacterOK nickName:--- " + characterInfo.nickName);
            Console.WriteLine("On_UserCrOn_UserCreateCharacterOK charID :{0} ,Nickname :{1}", characterInfo.ID, characterInfo.nickName);

            PlayerInfomation.Instance.m_myCharacterData.Add(characterInfo.ID, characterInfo);
            PlayerInfomation.Instance.CharacterCount++;

            MenuObject.Instance.On_UserCreateCharacterOK(characterInfo.ID);
        }

        public void On_UserCreateCharacterFailed(EServerErrorType error)
        {
            LogManager.Log_Debug("--- On_UserCreateCharacterFailed error:--- " + error.GetString());
            Console.WriteLine("On_UserCreateCharacterFailed error:{0} ", error.GetString());

            GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(error.GetString()), null);
        }

        /// <summary>
        /// Makes the given character the current one. It copies the basic data into
        /// PlayerInfomation, clears GainExp, and tells the menu whether the tutorial has any
        /// progress. It then asks the server for character details and, if the character is in a
        /// guild, for guild data; those replies arrive in On_GetCharDetailsInfoResult,
        /// On_GetGuildInfoResult and On_GetGuildDetailInfoResult.
        /// </summary>
        public void On_UserSelectCharacterOK(SCharacterInfoBasic characterData)
        {
            LogManager.Log_Debug("--- On_UserSelectCharacterOK --- " + characterData.nickname);

            // CharacterID is stored here first because later handlers, such as
            // On_UpdateCharacterAttribute, use PlayerInfomation.Instance.CharacterID to request
            // details again.
            PlayerInfomation.Instance.CharacterID = characterData.ID;
            PlayerInfomation.Instance.NickName = characterData.nickname;
            PlayerInfomation.Instance.CharacterType = characterData.avatar;
            PlayerInfomation.Instance.Level = characterData.level;

            PlayerInfomation.Instance.Level = characterData.level;
            PlayerInfomation.Instance.PvpRank = characterData.pvpRank;
            PlayerInfomation.Instance.TotalPvpExp = characterData.pvpexp;
            PlayerInfomation.Instance.CurrentExp = characterData.exp;
            PlayerInfomation.Instance.CurrentExp = characterData.exp;
            PlayerInfomation.Instance.GainExp = 0;
            PlayerInfomation.Instance.NeededExp = characterData.nextexp;
            PlayerInfomation.Instance.NeededExp = characterData.nextexp;
            PlayerInfomation.Instance.TutorialState = characterData.tutorial;
            PlayerInfomation.Instance.FightPower = characterData.fightpower;
            PlayerInfomation.Instance.GuildID = characterData.guildID;
            PlayerInfomation.Instance.GuildName = characterData.guildName;
            // GuildPrivilege is set to the fixed value 3 here, not read from characterData.
            // On_CreateGuildOK later stores 1 for the guild's creator.
            PlayerInfomation.Instance.GuildPrivilege = 3;
            PlayerInfomation.Instance.TournamentScore = characterData.tournamentScore;
            PlayerInfomation.Instance.Spirit = characterData.spirit;
            PlayerInfomation.Instance.Energy = characterData.energy;
            PlayerInfomation.Instance.VipData = characterData.vipdata;

            LogManager.Log_Debug("--- On_UserSelectCharacterOK --- Level: " + characterData.level + " Exp: " + characterData.exp + 
                " NextExp: " + characterData.nextexp + " Pvp Rank: " + characterData.pvpRank);

            // True only when the tutorial state is exactly 0. Any bit set, for example 1 or 4,
            // counts as progress.
            bool noTutorialProgress = (characterData.tutorial == 0);
            MenuObject.Instance.On_UserSelectCharacterOK(noTutorialProgress);

            // The request goes out after the menu has been told, so the details reply reaches a
            // menu that already knows the selected character.
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetCharDetailsInfo(characterData.ID));

            // A guildID of 0 means no guild in this code, so the two guild requests are sent only
            // for a non-zero ID. On_UpdatePlayerGuildInfo and On_QuitGuildResult use the same
            // convention.
            if (characterData.guildID != 0)
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildInfo(characterData.guildID));
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildDetailInfo(characterData.guildID));
            }

            // UnlockManager is reset as the last step, after all character fields above have been
            // replaced.
            UnlockManager.Instance.Reset();
        }

        public void On_UserSelectCharacterFailed(EServerErrorType error)
        {
            Console.WriteLine("On_UserSelectCharacterFailed error:{0} ", error.GetString());
            LogManager.Log_Debug("--- On_UserSelectCharacterFailed --- ");

            // The wait popup is hidden before the error popup is shown, so the error is not left
            // behind a waiting indicator.
            GUI_PopUpManager.Instance.HideWaitPopup();
            GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(error.GetString()), null);
        }

        /// <summary>
        /// Soft delete. The character stays in the dictionary but is marked not valid,
        /// retentiontimeover is cleared, and deltime is set to the server's protecttime.
        /// CharacterCount is not changed. The character's ID must already be a key in
        /// m_myCharacterData.
        /// </summary>
        public void On_UserDelCharacterOK(int characterID, long protecttime)
        {
            LogManager.Log_Debug("--- On_UserDelCharacterOK --- protecttime:" + protecttime);

            PlayerInfomation.Instance.m_myCharacterData[characterID].valid = false;
            PlayerInfomation.Instance.m_myCharacterData[characterID].retentiontimeover = false;
            PlayerInfomation.Instance.m_myCharacterData[characterID].deltime = protecttime;

            MenuObject.Instance.RefreshCharacterManagementInfo();

            GUI_PopUpManager.Instance.HideWaitPopup();
        }

        public void On_UserDelCharacterFailed(EServerErrorType error)
        {
            LogManager.Log_Debug("--- On_UserDelCharacterFailed --- ");
            Console.WriteLine("On_UserDelCharacterFailed error:{0} ", error.GetString());

            GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(error.GetString()), null);
        }

        /// <summary>
        /// Full delete. With a 0 result, the entry is removed and CharacterCount drops by one,
        /// matching the single add made for it. The early return skips the error popup. Any other
        /// result shows the localized error and leaves the list as it is.
        /// </summary>
        public void On_UserRealDelCharacterResult(int characterID, EServerErrorType result)
        {
            LogManager.Log_Debug("--- On_UserRealDelCharacterResult --- ");

            if (result.Get() == 0)
            {
                PlayerInfomation.Instance.m_myCharacterData.Remove(characterID);
                PlayerInfomation.Instance.CharacterCount--;

                MenuObject.Instance.RefreshCharacterManagementInfo();

                GUI_PopUpManager.Instance.HideWaitPopup();

                return;
            }

            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
        }

        public void On_UserRecoverCharacter(int characterID)
        {
            LogManager.Log_Debug("--- On_UserRecoverCharacter --- ");
        }

        public void On_UpdateJoule(ulong joule)
        {
            Console.WriteLine("On_UpdateJoule joule:{0}", joule);
        }

        /// <summary>
        /// Money values are not stored in PlayerInfomation here. They go only to the menu, which
        /// owns their display.
        /// </summary>
        public void On_UpdateMoneyInfo(SMoneyInfo money)
        {
            Console.WriteLine("On_UpdateMoneyInfo Coin:{0} Gold:{1}", money.coin, money.gold);

            MenuObject.Instance.On_UpdateMoneyInfo(money);
        }

        public void On_OpenTreasureBoxFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_OpenTreasureBoxFailed, error:{0}", reason.GetString());

            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
        }

        /// <summary>
        /// Opened box contents are passed on unchanged, and the menu handles listing the coins and
        /// items.
        /// </summary>
        public void On_OpenTreasureBoxOK(int coin, vectorItemInfos iteminfos)
        {
            LogManager.Log_Info("On_OpenTreasureBoxOK: Coins: " + coin);

            MenuObject.Instance.On_OpenTreasureBoxOK(coin, iteminfos);
        }

        public void On_MoveItemFromBoxFailed(EServerErrorType reason)
        {
            MenuObject.Instance.On_MoveItemFromBoxFailed(reason);
        }

        public void On_MoveAllItemFromBoxOK()
        {
            Console.WriteLine("On_MoveAllItemFromBoxOK");
            MenuObject.Instance.On_MoveAllItemFromBoxOK();
        }

        public void On_MoveAllItemFromBoxFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_MoveAllItemFromBoxFailed, error:{0}", reason.GetString());

            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
        }

        public void On_DestroyItemInBox(uint slot)
        {
            MenuObject.Instance.On_DestroyItemInBox(slot);
        }

        public void On_CloseTreasureBoxResult(EServerErrorType result)
        {
            MenuObject.Instance.On_CloseTreasureBoxResult(result);
        }

        /// <summary>
        /// A failed rent is reported through the same menu path as a failed purchase.
        /// </summary>
        public void On_RentItemFailed(EServerErrorType result)
        {
            MenuObject.Instance.On_BuyItemFailed(result);
        }

        public void On_UpdateDaliyGotFreeItemList(vectorInt itemlist)
        {
        }

        public void On_ClearDaliyGotFreeItem()
        {
        }

        public void On_UpdateDaliyGotFreeItem(int itemID)
        {
        }

        /// <summary>
        /// Logs the crafted item in detail and then passes it to the menu. The flag is printed in
        /// base 2, so a flag of 5 prints as "101". The validTime is printed through
        /// ConvertTimeToString.
        /// </summary>
        public void On_CraftingItemOK(byte bagID, SItemInfo iteminfo)
        {
            LogManager.Log_Debug("On_CraftingItemOK");
            Console.WriteLine("On_CraftingItemOK bag:{0}, slot:{1} id:{2} guid:{3} count:{4} flag:{5},renttime:{6}", bagID, iteminfo.slot, iteminfo.ID, ConvertGuidToString(iteminfo.guid), iteminfo.count, Convert.ToString(iteminfo.flag, 2), ConvertTimeToString(iteminfo.validTime));

            // Base attributes are printed on one console line, with a name and value per attribute
            // and a single line break after the loop. An empty list prints nothing, not even its
            // header.
            if (iteminfo.property.Count > 0)
            {
                Console.WriteLine("Base: ");
                foreach (SItemAttributeInfo attr in iteminfo.property)
                {
                    // Each attribute ID is wrapped in SItemAttribTypeEnum only to turn it into its
                    // string name for the output.
                    SItemAttribTypeEnum item = new SItemAttribTypeEnum(attr.attrID);
                    Console.Write("Attrib :{0} baseValue:{1} ", item.GetString(), attr.attrVal);
                }
                Console.WriteLine(string.Empty);
            }

            // Special attributes use the same one-line format as the base attributes above.
            if (iteminfo.specialproperty.Count > 0)
            {
                Console.WriteLine("Special:");
                foreach (SItemAttributeInfo attr in iteminfo.specialproperty)
                {
                    SItemAttribTypeEnum item = new SItemAttribTypeEnum(attr.attrID);
                    Console.Write("Attrib :{0} baseValue:{1} ", item.GetString(), attr.attrVal);
                }
                Console.WriteLine(string.Empty);
            }

            MenuObject.Instance.On_CraftingItemOK(bagID, iteminfo);
        }

        public void On_CraftingItemFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_CraftingItemFailed, error:{0}", reason.GetString());

            LogManager.Log_Debug("On_CraftingItemFailed " + reason.GetString());

            MenuObject.Instance.On_CraftingItemFailed(reason);
        }

        /// <summary>
        /// Announces another player's craft in chat only when the crafted item's configured Level
        /// is 7 or higher. For a Level 8 item made by a player named Ann, the message reads " Ann
        /// has successfully crafted a Lv.8 " followed by the item's Name and "!". The item ID must
        /// exist in ItemManager.Instance.Items for the lookup to succeed.
        /// </summary>
        public void On_BroadCastCraftingItemOK(int charID, string nickname, SItemShowInfo iteminfo)
        {
            if (ItemManager.Instance.Items[iteminfo.ID].Level >= 7)
            {
                // The chat type is built from the number 12, and "SysCraft" is passed as the
                // sender name, so the message appears under that sender and not as a player's
                // chat.
                MenuObject.Instance.On_ChatResponse(new EChatType(12), "SysCraft", " " + nickname + " has successfully crafted a Lv." + ItemManager.Instance.Items[iteminfo.ID].Level + " " + ItemManager.Instance.Items[iteminfo.ID].Name + "!");
            }
        }

        public void On_LevelUp(int level)
        {
            Console.WriteLine("On_LevelUp level:{0} ", level);
        }

        /// <summary>
        /// Shows a fixed English message, whatever kickType is.
        /// </summary>
        public void On_KickPlayerOffline(EKickType kickType)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, "You have been kicked offline", null);
        }

        public void On_UserCharacterInfo(SCharacterInfoBasic characterData)
        {
        }

        /// <summary>
        /// Stores the new fight power and passes the attributes to the menu. It then asks for a
        /// fresh character details reply, so panels built from SPlayerDetailsInfo pick up the
        /// change through On_GetCharDetailsInfoResult.
        /// </summary>
        public void On_UpdateCharacterAttribute(int fightpower, vectorSCharacterAttributeInfos attrData)
        {
            LogManager.Log_Debug("On_UpdateCharacterAttribute");
            PlayerInfomation.Instance.FightPower = fightpower;

            MenuObject.Instance.On_UpdateCharacterAttribute(attrData);

            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetCharDetailsInfo(PlayerInfomation.Instance.CharacterID));
        }

        /// <summary>
        /// The win, lose and runaway counts are not used directly. A full details request is sent
        /// instead, and the reply carries the updated statistics.
        /// </summary>
        public void On_UpdateCharacterCombatstatistics(int win, int lose, int runaway)
        {
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetCharDetailsInfo(PlayerInfomation.Instance.CharacterID));
        }

        /// <summary>
        /// The menu gets the new level and experience values, and the change amount is kept in
        /// GainExp. GainExp stays until the next update or until a character is selected again,
        /// which resets it to 0.
        /// </summary>
        public void On_UpdateCharacterExp(int level, int exp, int nextexp, int expDelta)
        {
            MenuObject.Instance.On_UpdateCharacterExp(level, exp, nextexp);
            PlayerInfomation.Instance.GainExp = expDelta;
        }

        /// <summary>
        /// Only logs each channel's name and player count. Nothing is stored.
        /// </summary>
        public void On_GetChannelListResult(vectorChannelServerInfos channelList)
        {
            LogManager.Log_Debug("--- On_GetChannelListResult --- ");
            foreach (SChannelInfo c in channelList)
            {
                LogManager.Log_Debug("--- instanceName: --- " + c.instanceName);
                LogManager.Log_Debug("--- playerCount: --- " + c.playerCount);
                Console.WriteLine("channelList, instanceName:{0} playerCount:{1}", c.instanceName, c.playerCount);
            }
        }

        public void On_JoinChannelOK(string channelName, vectorRoomInfos roomList, vectorChannelPlayerInfo channelPlayerList)
        {
            LogManager.Log_Debug("--- On_JoinChannelOK --- ");
        }

        public void On_JoinChannelFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("--- On_JoinChannelFailed --- ");
        }

        public void On_PlayerJoinChannel(SChannelPlayerInfo channelPlayerInfo)
        {
            LogManager.Log_Debug("--- On_PlayerJoinChannel --- ");
        }

        public void On_PlayerLeaveChannel(int ID)
        {
            LogManager.Log_Debug("--- On_PlayerLeaveChannel --- ");
        }

        /// <summary>
        /// Enters a room. It marks the player as in a room, allows a vote-kick again, stores the
        /// room ID and settings, and builds the room's player data from the full list before the
        /// menu is told.
        /// </summary>
        public void On_JoinRoomOK(int roomID, int seat, vectorRoomPlayerInfo playerList, SRoomSettingInfo roomSetting)
        {
            LogManager.Log_Debug("--- On_JoinRoomOK --- ");

            PlayerInfomation.Instance.InRoom = true;
            PlayerInfomation.Instance.CanVoteKick = true;
            PlayerInfomation.Instance.RoomID = roomID;
            PlayerInfomation.Instance.RoomSetting = roomSetting;
            PlayerInfomation.Instance.InitRoomInfo(playerList);

            MenuObject.Instance.On_JoinRoomOK();
        }

        public void On_UpdateChannelPlayerInfo(SChannelPlayerInfo channelPlayerInfo)
        {
            LogManager.Log_Debug("--- On_UpdateChannelPlayerInfo --- ");
        }

        public void On_UpdateRoomInfo(SRoomInfo tableInfo)
        {
            LogManager.Log_Debug("--- On_UpdateRoomInfo --- ");
        }

        /// <summary>
        /// For error code 169, shows the localized Warn_EnergyNotEnough text; other codes show
        /// nothing. In every case the room player info is refreshed, so the ready state shown
        /// matches the data the client holds.
        /// </summary>
        public void On_RoomReadyFailed(EServerErrorType reason)
        {
            if (reason.Get() == 169)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_EnergyNotEnough"), null);
            }

            PlayerInfomation.Instance.On_UpdataRoomPlayerInfo();
        }

        public void On_RoomReadyResult(EServerErrorType reason)
        {
            Console.WriteLine("On_RoomReadyResult, reason:{0}", reason.ToString());
        }

        public void On_JoinRoomFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("--- On_JoinRoomFailed --- ");
            MenuObject.Instance.On_JoinRoomFailed(reason);
        }

        /// <summary>
        /// After creating a room, the player data starts empty through InitRoomInfo(null). The
        /// player list is then requested from the server. RoomID is set before the request is sent,
        /// so the reply passes the room check in On_GetRoomPlayerListResult. The log line reads
        /// mapIDs[0], so the settings must carry at least one map.
        /// </summary>
        public void On_CreateRoomOK(int roomID, SRoomSettingInfo roomSettingInfo)
        {
            LogManager.Log_Debug("--- On_CreateRoomOK --- ");
            LogManager.Log_Debug("On_CreateRoomOK, roomID:" + roomID + " mapName: " + (int)roomSettingInfo.mapIDs[0]);

            PlayerInfomation.Instance.InRoom = true;
            PlayerInfomation.Instance.RoomID = roomID;
            PlayerInfomation.Instance.RoomSetting = roomSettingInfo;

            PlayerInfomation.Instance.InitRoomInfo(null);

            MenuObject.Instance.On_CreateRoomOK(roomID, roomSettingInfo);
            CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetRoomPlayerList(PlayerInfomation.Instance.RoomID));
        }

        public void On_CreateRoomFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("--- On_CreateRoomFailed --- ");
            MenuObject.Instance.On_CreateRoomFailed(reason);
        }

        public void On_SelectPositionOK(int pos)
        {
            LogManager.Log_Debug("--- On_SelectPositionOK --- ");
        }

        public void On_SelectPositionFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("--- On_SelectPositionFailed --- ");
        }

        public void On_kickPlayerOK(int pos)
        {
            LogManager.Log_Debug("--- On_kickPlayerOK --- ");
        }

        public void On_KickPlayerFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("--- On_KickPlayerFailed --- ");

            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
        }

        /// <summary>
        /// Acts only when no MainGame instance exists. If the player was in a room, InRoom is
        /// cleared and the panel stack steps back, unless the player is busy. Because InRoom is
        /// cleared first, a second leave result for the same room does nothing.
        /// </summary>
        public void On_LeaveRoomResult(vectorRoomChangeInfos roomChangeInfoList)
        {
            LogManager.Log_Debug("--- On_LeaveRoomResult --- ");

            if (MainGame.Instance == null)
            {
                LogManager.Log_Warn("leave room " + (PlayerInfomation.Instance.InRoom) + (PlayerInfomation.Instance.IsBusy));
                if (PlayerInfomation.Instance.InRoom)
                {
                    PlayerInfomation.Instance.InRoom = false;

                    if (!PlayerInfomation.Instance.IsBusy)
                        PanelManagerCtrl.MoveBack();
                }
            }
        }

        public void On_updateRoomNotify(vectorRoomChangeInfos roomChangeInfoList)
        {
            LogManager.Log_Debug("--- On_updateRoomNotify --- ");
        }

        public void On_createRoomNotify(SRoomInfo roomInfo)
        {
            LogManager.Log_Debug("--- On_createRoomNotify --- ");
        }

        public void On_deleteRoomNotify(int roomID)
        {
            LogManager.Log_Debug("--- On_deleteRoomNotify --- ");
        }

        /// <summary>
        /// Room list paging values and the rooms themselves are stored together on
        /// PlayerInfomation.
        /// </summary>
        public void On_GetRoomListResult(short maxNum, short curNum, vectorRoomInfos roomList)
        {
            PlayerInfomation.Instance.UpdateRoomList(maxNum, curNum, roomList);
        }

        public void On_GetRoomIDListResult(vectorInt On_SendBagInfo)
        {
            LogManager.Log_Debug("--- On_GetRoomIDListResult --- ");
        }

        public void On_GetRoomInfoListResult(vectorRoomInfos roomList)
        {
            LogManager.Log_Debug("--- On_GetRoomInfoListResult --- ");
        }

        /// <summary>
        /// Quick join updates the room settings and adds the other player's entry. Unlike
        /// On_JoinRoomOK, it does not set InRoom or RoomID.
        /// </summary>
        public void On_QuickJoinRoomOK(SRoomSettingInfo roomSettingInfo, SRoomPlayerInfo otherPlayerInfo)
        {
            LogManager.Log_Debug("--- On_QuickJoinRoomOK --- ");

            PlayerInfomation.Instance.RoomSetting = roomSettingInfo;
            PlayerInfomation.Instance.AddRoomPlayerInfo(otherPlayerInfo);

            MenuObject.Instance.On_QuickJoinRoomOK(roomSettingInfo, otherPlayerInfo);
        }

        public void On_QuickJoinRoomFailed(EServerErrorType errType)
        {
            LogManager.Log_Debug("--- On_QuickJoinRoomFailed --- ");

            MenuObject.Instance.On_QuickJoinRoomFailed(errType);
        }

        /// <summary>
        /// A reply is applied only if it is for the room currently stored in RoomID. A late reply
        /// for a room already left is ignored.
        /// </summary>
        public void On_GetRoomPlayerListResult(int roomID, vectorRoomPlayerInfo playerList)
        {
            LogManager.Log_Debug("--- On_GetRoomPlayerListResult --- ");
            if (roomID == PlayerInfomation.Instance.RoomID)
            {
                PlayerInfomation.Instance.InitRoomInfo(playerList);
            }
        }

        public void On_GetChannelPlayerInfoListResult(vectorChannelPlayerInfo playerList)
        {
            PlayerInfomation.Instance.On_GetChannelPlayerInfoListResult(playerList);
        }

        /// <summary>
        /// The log lines keep their {0}, {1} and {2} markers as literal text, because they are
        /// joined with + and not passed to a formatter.
        /// </summary>
        public void On_UpdateRoomPlayerInfo(SRoomPlayerInfo roomPlayerInfo)
        {
            LogManager.Log_Debug("--- On_UpdateRoomPlayerInfo --- ");
            LogManager.Log_Debug("--- roleName:{0} --- "+ roomPlayerInfo.nickname);
            LogManager.Log_Debug("--- seat:{1} --- " + roomPlayerInfo.roomSeat);
            LogManager.Log_Debug("--- isMaster:{2} --- " + roomPlayerInfo.playerBool);

            PlayerInfomation.Instance.On_UpdataRoomPlayerInfo(roomPlayerInfo);
        }

        /// <summary>
        /// Hides the wait popup and shows the localized error. Code 169 is the only one handled
        /// differently: it shows the fixed Warn_EnergyNotEnough text with an empty title. Code 48
        /// and all other codes show the error's own localized text under the title "Error".
        /// </summary>
        public void On_StartCombatFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("--- On_StartCombatFailed --- ");

            Console.WriteLine("On_StartRoomFailed, reason:{0}", reason.GetString());
            GUI_PopUpManager.Instance.HideWaitPopup();

            if (reason.Get() == 48)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(reason.GetString()), null);
            }
            else if (reason.Get() == 169)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_EnergyNotEnough"), null);
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(reason.GetString()), null);
            }
        }

        /// <summary>
        /// Starts the switch into a match. It tells the menu, resets the PvP experience gained to
        /// 0, and creates the loading screen prefab from Resources. The prefab's GameLoading
        /// component is given the scene to load. The mapID must have an entry in
        /// DataManager.Instance.LevelData.
        /// </summary>
        public void On_OnCombatStart(int mapID)
        {
            LogManager.Log_Debug("--- On_OnCombatStart --- ");

            Console.WriteLine("On_OnRoomStart");
            MenuObject.Instance.On_OnCombatStart();

            PlayerInfomation.Instance.GainPvpExp = 0;

            // The scene name is the level's Name in lower case. A Name of "Arena_01" loads the
            // scene "arena_01".
            string levelData = DataManager.Instance.LevelData[mapID].Name;

            // The prefab is created at the world origin with no rotation. The as-cast gives null
            // if the loaded asset is not a GameObject.
            GameObject loadingObj = UnityEngine.Object.Instantiate(Resources.Load("GameLoadingScreenMobile", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;

            
            GameLoading loading = loadingObj.GetComponent<GameLoading>();
            loading.LoadScene = levelData.ToLower();
            // The wait popup is hidden only after the loading screen exists, so the screen never
            // shows an empty gap.
            GUI_PopUpManager.Instance.HideWaitPopup();
        }

        /// <summary>
        /// Only logs each player's accountID from the combat result. Results are not stored.
        /// </summary>
        public void On_OnCombatOver(SCombatResult combatResults)
        {
            LogManager.Log_Debug("--- On_OnCombatOver --- ");

            Console.WriteLine("On_OnCombatOver");

            foreach (SPlayerCombatInfo res in combatResults.playerCombatResultVec)
            {
                Console.WriteLine("combatResult, charID:{0}", res.accountID);
            }
        }

        /// <summary>
        /// The map list from the server replaces the room's stored list. Only clients that are not
        /// the room master redraw the map here, and every client has its ready state reset. mapIDs
        /// must hold at least one entry, and RoomSetting must already be set by a create or join.
        /// </summary>
        public void On_ChangeMapNotify(vectorInt mapIDs)
        {
            LogManager.Log_Debug("--- On_ChangeMapNotify --- " + (int)mapIDs[0]);

            PlayerInfomation.Instance.RoomSetting.mapIDs = mapIDs;
            if (!PlayerInfomation.Instance.IsRoomMaster)
            {
                MenuObject.Instance.ChangeRoomMap((int)mapIDs[0]);
            }

            MenuObject.Instance.ReadyReset();
        }

        /// <summary>
        /// A failed map change stores the map list the server sent back and redraws its first map,
        /// so the display returns to the room's real map.
        /// </summary>
        public void On_ChangeMapFailed(EServerErrorType reason, vectorInt mapIDs)
        {
            LogManager.Log_Debug("--- On_ChangeMapFailed --- ");
            PlayerInfomation.Instance.RoomSetting.mapIDs = mapIDs;
            MenuObject.Instance.ChangeRoomMap((int)mapIDs[0]);
        }

        public void On_GetCharDetailsInfoResult(SPlayerDetailsInfo charDetailsInfo)
        {
            LogManager.Log_Debug("--- On_GetCharDetailsInfoResult --- ");

            MenuObject.Instance.On_GetCharDetailsInfoResult(charDetailsInfo);
        }

        public void On_GetCharDetailsInfoFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("--- On_GetCharDetailsInfoFailed --- ");
            Console.WriteLine("On_GetCharDetailsInfoFailed");
        }

        public void On_BroadcastGameResult(SCombatResult gameResult)
        {
            LogManager.Log_Debug("--- On_GetCharDetailsInfoResult --- ");

            Console.WriteLine("On_BroadcastGameResult gameResult:{0}", gameResult.vip1);
        }

        public void  On_SendRoomMsgToServer(Packet data)
        {
            LogManager.Log_Debug("--- On_SendRoomMsgToServer --- ");
        }
        
        /// <summary>
        /// The whole bag group is passed to the menu, which builds the inventory from it.
        /// </summary>
        public void On_SendBagInfo(SBagGroup baggroupinfo)
        {
            LogManager.Log_Debug("--- On_SendBagInfo --- ");
            Console.WriteLine("On_SendBagInfo, BagInfo");
            MenuObject.Instance.On_SendBagInfo(baggroupinfo);
        }

        public void On_BuyItemFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_BuyItemFailed, Reason {0} ", reason.GetString());
            MenuObject.Instance.On_BuyItemFailed(reason);
        }
 
        public void On_TryItemFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_BuyTrialItemFailed, Reason {0} ", reason.GetString());
        }

        public void On_BuyTrialItemFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_BuyTrialItemFailed, Reason {0} ", reason.GetString());
        }

        public void On_SaleItemFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_SaleItemFailed, Reason {0} ", reason.GetString());
            MenuObject.Instance.On_SaleItemFailed(reason);
        }

        public void On_SplitItemFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_SplitItemFailed, Reason {0} ", reason.GetString());
        }

        public void On_SwapItemFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("On_SwapItemFailed, Reason: " + reason.GetString());
            MenuObject.Instance.On_SwapItemFailed(reason);
        }

        public void On_DelItemFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_DelItemFailed, Reason {0} ", reason.GetString());
        }

        public void On_ActiveBagAddItemFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_ActiveBagAddItemFailed, Reason {0} ", reason.GetString());
        }

        /// <summary>
        /// The swap is passed on with both bag and slot pairs, so the menu can move the two item
        /// views.
        /// </summary>
        public void On_NotifyItemSwap(byte srcbagID, uint srcslot, byte dstbagID, uint dstslot)
        {
            LogManager.Log_Debug("On_NotifyItemSwap , from srcbag: " + srcbagID + " srcslot: " + srcslot + " to dstbag: " + dstbagID + " dstslot: " + dstslot);
            MenuObject.Instance.On_NotifyItemSwap(srcbagID, srcslot, dstbagID, dstslot);
        }

        public void On_NotifyItemUpdate(byte bagID, SItemInfo iteminfo)
        {
            LogManager.Log_Debug("On_NotifyItemUpdate , bag: " + bagID + " slot: " + iteminfo.slot + " guid: " + ConvertGuidToString(iteminfo.guid) + " count: " + iteminfo.count);
            MenuObject.Instance.On_NotifyItemUpdate(bagID, iteminfo);
        }

        public void On_NotifyItemDestroy(byte bagID, uint slot)
        {
            LogManager.Log_Debug("On_NotifyItemDestroy , bagID: " + bagID +  " slot: " + slot);
            MenuObject.Instance.On_NotifyItemDestroy(bagID, slot);
        }

        public void On_NotifyItemTrialEnded(int slot)
        {
            Console.WriteLine("On_NotifyItemTrialEnded , slot:{0} ", slot);
        }

        /// <summary>
        /// An equip failure shows the localized error and then lets the menu undo its equip state.
        /// The reason is not passed on.
        /// </summary>
        public void On_EquipErrorFailed(EServerErrorType reason)
        {
            LogManager.Log_Warn("On_EquipErrorFailed, Reason:" + reason.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
            MenuObject.Instance.On_EquipErrorFailed();
        }

        public void On_UnEquipErrorFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_UnEquipErrorFailed, Reason {0} ", reason.GetString());
        }

        public void On_ChangeBatteryFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_ChangeBatteryFailed, Reason {0} ", reason.GetString());
        }

        public void On_RepairCharacterFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_RepairCharacterFailed, Reason {0} ", reason.GetString());
        }

        public void On_UseItemFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug(String.Format("On_UseItemFailed, {0}", reason.GetString()));
        }

        /// <summary>
        /// Every incoming chat line goes to the menu. System messages built in this class, such as
        /// craft announcements and kick notices, reach the menu through the same On_ChatResponse
        /// entry point.
        /// </summary>
        public void On_ChatResponse(EChatType chatType, string senderName, string chatMsg)
        {
            LogManager.Log_Debug(String.Format("On_ChatResponse, chatType:{0}, senderName:{1}, chatMsg:{2}", chatType.Get(), senderName, chatMsg));

            MenuObject.Instance.On_ChatResponse(chatType, senderName, chatMsg);
        }

        public void On_ChatFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_ChatFailed, reason:{0}", reason.GetString());
            LogManager.Log_Warn("ChatFailed, reason: " + reason.GetString());

            MenuObject.Instance.On_ChatFailed(reason);
        }

        public void On_UpdatePvPExp(ulong pvpExp)
        {
            Console.WriteLine("On_UpdatePvPExp, pvpExp:{0}", pvpExp);

            MenuObject.Instance.On_UpdatePvPExp(pvpExp);
        }

        /// <summary>
        /// The wing ID is only stored. No UI is refreshed here.
        /// </summary>
        public void On_UpdateCharWing(int wingID)
        {
            Console.WriteLine("On_UpdateCharWing, wingID:{0}", wingID);

            PlayerInfomation.Instance.wingID = wingID;
        }

        /// <summary>
        /// Friend and blacklist events are passed to RelationsManager, which keeps the relation
        /// lists. The handlers below only log and forward.
        /// </summary>
        public void On_AddFriendOK(SFriendInfo friendinfo)
        {
            Console.WriteLine("On_AddFriendOK, id:{0} nickname:{1},level:{2},online:{3},addedtime:{4}", friendinfo.characterID, friendinfo.nickname, friendinfo.level, friendinfo.onlineflag, ConvertTimeToString(friendinfo.addedtime));

            RelationsManager.Instance.On_AddFriendOK(friendinfo);
        }

        public void On_AddFriendFailed(EServerErrorType reason)
        {
            Console.WriteLine("On_AddFriendFailed, reason:{0}", reason.GetString());

            RelationsManager.Instance.On_AddFriendFailed(reason);
        }

        public void On_DelFriendOK(int characterID)
        {
            Console.WriteLine("On_DelFriendOK, ID:{0}", characterID);

            RelationsManager.Instance.On_DelFriendOK(characterID);
        }

        public void On_DelFriendFailed(int characterID, EServerErrorType reason)
        {
            Console.WriteLine("On_DelFriendFailed, reason:{0}", reason.GetString());

            RelationsManager.Instance.On_DelFriendFailed(characterID, reason);
        }

        public void On_OnlineFriend(int characterID, int level)
        {
            RelationsManager.Instance.On_OnlineFriend(characterID, level);
        }

        public void On_OfflineFriend(int characterID)
        {
            RelationsManager.Instance.On_OfflineFriend(characterID);
        }

        public void On_SendRelationInfo(vectorFriendInfos friendlist, vectorFriendInfos blacklist)
        {
            RelationsManager.Instance.On_SendRelationInfo(friendlist, blacklist);
        }

        public void On_AddBlackOK(SFriendInfo blackinfo)
        {
            RelationsManager.Instance.On_AddBlackOK(blackinfo);
        }

        public void On_AddBlackFailed(EServerErrorType reason)
        {
            RelationsManager.Instance.On_AddBlackFailed(reason);
        }

        public void On_DelBlackOK(int characterID)
        {
            RelationsManager.Instance.On_DelBlackOK(characterID);
        }

        public void On_DelBlackFailed(int characterID, EServerErrorType reason)
        {
            RelationsManager.Instance.On_DelBlackFailed(characterID, reason);
        }

        public void On_ChangeRelationOK(bool toFriend, int characterID)
        {
            RelationsManager.Instance.On_ChangeRelationOK(toFriend, characterID);
        }

        public void On_ChangeRelationFailed(EServerErrorType reason)
        {
            RelationsManager.Instance.On_ChangeRelationFailed(reason);
        }

        /// <summary>
        /// With a 0 result, the sent mail goes to the front of the outbox, so the outbox lists
        /// newest first. The wait popup is hidden and the menu is told. Any other result shows the
        /// localized error, and the wait popup is not hidden in that branch.
        /// </summary>
        public void On_SendMailResult(SMailInfo mailInfo, EServerErrorType result)
        {
            if ( result.Get() == 0)
            {
                GUI_PopUpManager.Instance.HideWaitPopup();

                PlayerInfomation.Instance.OutboxMailList.Insert(0, mailInfo);

                MenuObject.Instance.On_SendMailResult(mailInfo, result);
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(result.GetString()), null);
            }
        }

        /// <summary>
        /// On success, finds the inbox mail by ID and sets its state to 2. The mail must be in
        /// InboxMailList, because p is used without a null check.
        /// </summary>
        public void On_GetMailMoneyResult(int mailID, EServerErrorType result)
        {
            if (result.Get() == 0)
            {
                // Find returns a reference into the list, so changing p.state changes the stored
                // mail.
                SMailInfo p = PlayerInfomation.Instance.InboxMailList.Find(x => x.id == mailID);
                p.state.Set(2);
                MenuObject.Instance.On_MailStateChange();
            }
        }

        /// <summary>
        /// A new mail goes in front of the inbox, matching the newest-first order that the bulk
        /// loads below produce.
        /// </summary>
        public void On_RecvNewMail(SMailInfo mailInfo)
        {
            PlayerInfomation.Instance.InboxMailList.Insert(0, mailInfo);
            MenuObject.Instance.On_MailStateChange();
        }

        /// <summary>
        /// Mails are added to the inbox without clearing it first. Each one is inserted at index 0,
        /// so the order of the map is reversed: mails enumerated as A, B, C end up as C, B, A,
        /// ahead of any mails already there.
        /// </summary>
        public void On_SendRecvMails(mapMailInfo mailInfo)
        {
            LogManager.Log_Debug("On_SendRecvMails count:" + mailInfo.Count);

            foreach (var data in mailInfo)
            {
                PlayerInfomation.Instance.InboxMailList.Insert(0, data.Value);
            }

            MenuObject.Instance.On_MailStateChange();
        }

        /// <summary>
        /// Sent mails are added to the outbox the same way, each at the front, so their order is
        /// reversed and they sit before the existing entries.
        /// </summary>
        public void On_SendSendMails(mapMailInfo mailInfo)
        {
            LogManager.Log_Debug("On_SendSendMails count:" + mailInfo.Count);

            foreach (var data in mailInfo)
            {
                PlayerInfomation.Instance.OutboxMailList.Insert(0, data.Value);
            }

            MenuObject.Instance.On_MailStateChange();
        }

        /// <summary>
        /// On success, the mail's item list is emptied, so the menu stops offering items that were
        /// already taken. The whole list is cleared, whatever itemSlotID is. Failures show the
        /// localized error.
        /// </summary>
        public void On_GetMailItemResult(EServerErrorType result, int mailID, int itemSlotID)
        {
            LogManager.Log_Debug("On_GetMailItemResult result:" + result.GetString() + " slot =" + itemSlotID);

            if (result.Get() == 0 )
            {
                SMailInfo p = PlayerInfomation.Instance.InboxMailList.Find(x => x.id == mailID);
                p.itemVec.Clear();
                MenuObject.Instance.On_MailStateChange();
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup("Error", Localization.instance.Get(result.GetString()), null);
            }
        }

        public void On_AckCurrentActivity(mapActivityInfos mapActivityInfos)
        {
            LogManager.Log_Debug("On_AckCurrentActivity");

            MenuObject.Instance.On_AckCurrentActivity(mapActivityInfos);
        }

        public void On_AckActivityResult(EServerErrorType result, int ID, vectorActivityPlayerLeaderboardInfos info)
        {
        }

        /// <summary>
        /// Market listings are passed to the menu as received.
        /// </summary>
        public void On_SendMarketItems(vectorMarketItemInfo itemVec)
        {
            LogManager.Log_Debug("On_SendMarketItems");

            MenuObject.Instance.On_SendMarketItems(itemVec);
        }

        public void On_SellToMarketSucceed(short srcBagID, uint srcSlot, SMarketItemInfo marketItemInfo)
        {
            LogManager.Log_Debug("On_SellToMarketSucceed, slot: " + marketItemInfo.slotID.ToString());
            MenuObject.Instance.On_SellToMarketSucceed(srcBagID, srcSlot, marketItemInfo);
        }

        /// <summary>
        /// A failed market sale is only logged. The slot and price limits sent with it are not
        /// used.
        /// </summary>
        public void On_SellToMarketFailed(EServerErrorType err, short srcBagID, uint srcSlot, byte destSlot, uint minPrice, uint maxPrice)
        {
            LogManager.Log_Debug("On_SellToMarketFailed, err: " + err.GetString());
        }

        /// <summary>
        /// Market results below reach the menu only with a 0 result code. Other results are only
        /// logged.
        /// </summary>
        public void On_CancelMarketSellResult(EServerErrorType result, byte slotID)
        {
            LogManager.Log_Debug("On_CancelMarketSellResult, result: " + result.GetString());
            if (result.Get() == 0)
            {
                MenuObject.Instance.On_CancelMarketSell(slotID);
            }
        }

        public void On_MoveToBagResult(EServerErrorType result, byte slot)
        {
            LogManager.Log_Debug("On_MoveToBagResult, result: " + result.GetString());
            if (result.Get() == 0)
            {
                MenuObject.Instance.On_MoveToBagResult(slot);
            }
        }

        /// <summary>
        /// A market purchase result goes to the menu whether it succeeded or not, along with the
        /// seller, slot and price.
        /// </summary>
        public void On_BuyMarketItemResult(EServerErrorType result, int sellerID, int slotID, int price)
        {
            LogManager.Log_Debug("On_BuyMarketItemResult, result: " + result.GetString());
            MenuObject.Instance.On_BuyMarketItemResult(result, sellerID, slotID, price);
        }

        public void On_SearchMarketItemsResult(EServerErrorType result, int curPageIdx, vectorMarketItemInfo itemInfoVec)
        {
            LogManager.Log_Debug("On_SearchMarketItemsResult, curPageIdx: " + curPageIdx.ToString() + " result: " + result.GetString());

            if (result.Get() == 0)
            {
                MenuObject.Instance.On_SearchMarketItemsResult(itemInfoVec, curPageIdx);
            }
        }

        public void On_NewBuyerNotify(int slotID, int price, int buyerID, string buyerName)
        {
            LogManager.Log_Warn("On_NewBuyerNotify, slot: " + slotID + " price: " + price + " by: " + buyerName);
        }

        /// <summary>
        /// The menu is told about the login reward only on success. continueday is the
        /// consecutive-day count the server returned.
        /// </summary>
        public void On_RequestDailyLoginRewardResult(EServerErrorType reason, int continueday)
        {
            LogManager.Log_Warn("On_RequestDayWardResult, error: " + reason.GetString());

            if (reason.Get() == 0)
            {
                MenuObject.Instance.On_RequestDayWardOK(continueday);
            }
        }

        /// <summary>
        /// Rebuilds the map cooldown table from scratch. Entries are keyed by mapID, and the
        /// ContainsKey check lets a later entry with the same mapID replace an earlier one instead
        /// of adding a second key.
        /// </summary>
        public void On_UpdateMapCDTimeList(mapMapCDTimeInfo maplist)
        {
            LogManager.Log_Debug("On_UpdateMapCDTimeList");

            PlayerInfomation.Instance.PVEMapStatus.Clear();

            foreach (var cd in maplist)
            {
                if (PlayerInfomation.Instance.PVEMapStatus.ContainsKey(cd.Value.mapID))
                {
                    PlayerInfomation.Instance.PVEMapStatus[cd.Value.mapID] = cd.Value;
                }
                else
                {
                    PlayerInfomation.Instance.PVEMapStatus.Add(cd.Value.mapID, cd.Value);
                }
            }
        }

        /// <summary>
        /// Updates one map's cooldown, adding the map if it is not in the table yet. No UI refresh
        /// follows.
        /// </summary>
        public void On_UpdateMapCDTime(SMapCDTimeInfo maplist)
        {
            LogManager.Log_Debug("On_UpdateMapCDTime");

            if (PlayerInfomation.Instance.PVEMapStatus.ContainsKey(maplist.mapID))
            {
                PlayerInfomation.Instance.PVEMapStatus[maplist.mapID] = maplist;
            }
            else
            {
                PlayerInfomation.Instance.PVEMapStatus.Add(maplist.mapID, maplist);
            }

        }

        /// <summary>
        /// Does the same add-or-replace as On_UpdateMapCDTime, then lets the menu redraw the map
        /// cooldowns.
        /// </summary>
        public void On_UnlockMapCDTimeOK(SMapCDTimeInfo mapID)
        {
            LogManager.Log_Debug("On_UpdateMapCDTime OK");

            if (PlayerInfomation.Instance.PVEMapStatus.ContainsKey(mapID.mapID))
            {
                PlayerInfomation.Instance.PVEMapStatus[mapID.mapID] = mapID;
            }
            else
            {
                PlayerInfomation.Instance.PVEMapStatus.Add(mapID.mapID, mapID);
            }

            MenuObject.Instance.On_UpdateMapCDTime();
        }

        /// <summary>
        /// Both branches show the same localized error popup, so code 168 looks the same to the
        /// user as any other failure.
        /// </summary>
        public void On_UnlockMapCDTimeFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("On_UpdateMapCDTime Faied. reason: " + reason.GetString());
            if (reason.Get() == 168)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
            }
        }

        /// <summary>
        /// The tutorial state is logged in base 2, so a state of 6 logs as "110". It is then stored
        /// as given.
        /// </summary>
        public void On_SetPlayerTutorialResult(int tutorial)
        {
            LogManager.Log_Debug("On_SetPlayerTutorialResult. state = " + Convert.ToString(tutorial, 2));

            PlayerInfomation.Instance.TutorialState = tutorial;
        }

        public void On_UpdateCharacterLeaderboardInfo(SCharacterLeaderboardInfo leaderboardInfo)
        {
            LogManager.Log_Debug("On_UpdateCharacterLeaderboardInfo");
        }

        public void On_AckLeaderboard(LeaderboardEnum type, SLeaderboardTable leaderboardtable)
        {
            LogManager.Log_Warn("On_AckLeaderboard:" + type.GetString());
            MenuObject.Instance.On_AckLeaderboard(type, leaderboardtable);     
        }

        public void On_ItemSelledNotify(int slotID, int price, int buyerID, string buyerName)
        {
            LogManager.Log_Debug("On_ItemSelledNotify " + slotID);
            MenuObject.Instance.On_ItemSelledNotify(slotID, price, buyerID, buyerName);
        }

        public void On_ItemTimeoutNotify(int slotID)
        {
            LogManager.Log_Debug("On_ItemTimeoutNotify " + slotID);
            MenuObject.Instance.On_ItemTimeoutNotify(slotID);
        }

        public void  On_VisitHomeOK(SPlayerHomeInfo homeinfo)
        {
            LogManager.Log_Debug("On_VisitHomeOK");
            MenuObject.Instance.On_VisitHomeOK(homeinfo);
        }

        public void On_VisitHomeFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("On_VisitHomeFailed result: " + reason.GetString());
        }

        /// <summary>
        /// Replaces the stored simple data for that character and redraws the character screen.
        /// CharacterCount is not changed.
        /// </summary>
        public void On_UpdateCharacterSimpleData(SCharacterSimpleData characterInfo)
        {
            LogManager.Log_Debug("On_UpdateCharacterSimpleData ");

            PlayerInfomation.Instance.m_myCharacterData[characterInfo.ID] = characterInfo;

            MenuObject.Instance.RefreshCharacterManagementInfo();
        }

        /// <summary>
        /// Gift buy and gift rent results both go to the same menu handler, which receives only the
        /// reason.
        /// </summary>
        public void On_GiftBuyItemResult(EServerErrorType reason, int charID, SBuyitemInfo info)
        {
            LogManager.Log_Debug("On_GiftBuyItemResult :" + reason.GetString());
            MenuObject.Instance.On_GiftItemResult(reason);
        }

        public void On_GiftRentItemResult(EServerErrorType reason, int charID, int rentID)
        {
            LogManager.Log_Debug("On_GiftRentItemResult :" + reason.GetString());
            MenuObject.Instance.On_GiftItemResult(reason);
        }

        /// <summary>
        /// The menu gets the amount just added, while RechargeGold keeps the new total from the
        /// server.
        /// </summary>
        public void On_RechargeGold(int gold, int wholegold)
        {
            MenuObject.Instance.On_RechargeGold(gold);
            PlayerInfomation.Instance.RechargeGold = wholegold;
        }

        /// <summary>
        /// Rebuilds the quest list, then sorts it so that finished quests come first and, within
        /// each group, newmission is in descending order. The menu receives the original, unsorted
        /// trackinfos.
        /// </summary>
        public void On_SendDayMissionTrackInfos(vectorMissionTrackInfos trackinfos)
        {
            LogManager.Log_Debug("On_SendDayMissionTrackInfos :");

            PlayerInfomation.Instance.QuestList.Clear();
            foreach (SMissionTrackInfo info in trackinfos)
            {
                PlayerInfomation.Instance.QuestList.Add(info);
            }

            PlayerInfomation.Instance.QuestList.Sort((a, b) => {
                // The comparison runs from b to a, which gives descending order. If a is not
                // finished and b is, true.CompareTo(false) returns 1, so b is placed before a.
                if (b.finish != a.finish) return b.finish.CompareTo(a.finish);
                return b.newmission.CompareTo(a.newmission);
            });

            MenuObject.Instance.On_SendDayMissionTrackInfos(trackinfos);
        }

        /// <summary>
        /// Updates one tracked quest in place and sorts the list again. Because the quest objects'
        /// fields are assigned in the loop, SMissionTrackInfo is a reference type, so the objects
        /// in QuestList change directly.
        /// </summary>
        public void On_UpdateDayMissionTrackInfo(SMissionTrackInfo trackinfo)
        {
            LogManager.Log_Debug("On_UpdateDayMissionTrackInfo :");

            foreach (var t in PlayerInfomation.Instance.QuestList)
            {
                if (t.id == trackinfo.id)
                {
                    t.nowcount = trackinfo.nowcount;
                    // finish and reward are copied before the check below, so that check sees the
                    // new values.
                    t.finish = trackinfo.finish;
                    t.reward = trackinfo.reward;

                    // If the newmission flag changed, only the flag is updated. Otherwise, a
                    // finished quest whose reward is taken is removed, and a finished quest whose
                    // reward is not yet taken gets a "Quest Complete" notice. A player below level
                    // 5 also gets tooltip 203.
                    if (t.newmission != trackinfo.newmission)
                    {
                        t.newmission = trackinfo.newmission;
                    }
                    else if (t.finish)
                    {
                        // The quest is removed from QuestList while it is being looped over. The
                        // break below ends the loop at once, so the loop never moves on over the
                        // changed list.
                        if (t.reward) PlayerInfomation.Instance.QuestList.Remove(t);
                        else
                        {
                            GUI_FloatingInfo.Add("Quest Complete", string.Format("You have just completed quest: {0}", DataManager.Instance.QuestData[t.id].Name));

                            if (PlayerInfomation.Instance.Level < 5)
                            {
                                PanelTutorial.Instance.ShowToolTip(203, true);
                            }
                        }
                    }
                    break;
                }
            }

            // The list is sorted again with the same order, so a quest that has just finished
            // moves up.
            PlayerInfomation.Instance.QuestList.Sort((a, b) => {
                if (b.finish != a.finish) return b.finish.CompareTo(a.finish);
                return b.newmission.CompareTo(a.newmission);
            });

            MenuObject.Instance.On_UpdateDayMissionTrackInfo(trackinfo);
        }

        public void On_AckDayMissionReward(EServerErrorType result, int ID)
        {
            LogManager.Log_Debug("On_AckDayMissionReward :" + result.GetString());
            MenuObject.Instance.On_AckDayMissionReward(result, ID);
        }

        /// <summary>
        /// Finds the quest by its old ID and overwrites it, including its id, with the new mission.
        /// This keeps its place in the list; no new sort is done. An ID that is not found leaves
        /// the list unchanged, but the menu is still told.
        /// </summary>
        public void On_ChangeDayMissionOK(int ID, SMissionTrackInfo trackinfo)
        {
            LogManager.Log_Debug("On_ChangeDayMissionOK :" + ID);

            foreach (var t in PlayerInfomation.Instance.QuestList)
            {
                if (t.id == ID)
                {
                    t.id = trackinfo.id;
                    t.nowcount = trackinfo.nowcount;
                    t.finish = trackinfo.finish;
                    t.reward = trackinfo.reward;
                    t.newmission = trackinfo.newmission;
                    break;
                }
            }

            MenuObject.Instance.On_ChangeDayMissionOK(ID, trackinfo);
        }

        public void On_ChangeDayMissionFailed(EServerErrorType result)
        {
            LogManager.Log_Debug("On_ChangeDayMissionFailed :" + result.GetString());

            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
        }

        public void On_DecomposeGemResult(EServerErrorType result)
        {
            LogManager.Log_Debug("On_DecomposeGemResult :" + result.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            MenuObject.Instance.On_DecomposeGemResult(result);
        }

        /// <summary>
        /// After creating a guild, the panel changes to Clan_Panel and a success popup shows the
        /// guild name. The player's guild fields are then set, with privilege 1, and the menu gets
        /// the guild info.
        /// </summary>
        public void On_CreateGuildOK(SGuildInfo guildinfo)
        {
            LogManager.Log_Debug("On_CreateGuildOK()");
            PanelManagerCtrl.Replace("Clan_Panel");
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, string.Format(Localization.instance.Get("Success_GuildCreate"), guildinfo.guildName), null);

            PlayerInfomation.Instance.GuildID = guildinfo.guildID;
            PlayerInfomation.Instance.GuildPrivilege = 1;
            PlayerInfomation.Instance.GuildName = guildinfo.guildName;
            PlayerInfomation.Instance.GuildInfo = guildinfo;
            MenuObject.Instance.On_GetGuildInfo(guildinfo);
        }

        public void On_CreateGuildFailed(EServerErrorType result)
        {
            LogManager.Log_Debug("On_CreateGuildFailed: reason:" + result.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
        }

        /// <summary>
        /// Stores the new guild ID and name. For a non-zero ID it asks for the guild info and
        /// detail info. The chat channel list is refreshed either way, so channels tied to the
        /// guild follow the membership.
        /// </summary>
        public void On_UpdatePlayerGuildInfo(int guildID, string guildName)
        {
            LogManager.Log_Debug("On_UpdatePlayerGuildInfo()");

            PlayerInfomation.Instance.GuildID = guildID;
            PlayerInfomation.Instance.GuildName = guildName;

            if (guildID != 0)
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildInfo(guildID));
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildDetailInfo(guildID));
            }

            MenuObject.Instance.On_ChatRefreshChannels();
        }

        /// <summary>
        /// The apply result goes to the menu unchanged.
        /// </summary>
        public void On_ApplyGuildResult(int guildID, string guildname, EServerErrorType result)
        {
            LogManager.Log_Debug("On_ApplyGuildResult: reason:" + result.GetString());
            MenuObject.Instance.On_ApplyGuildResult(result);
        }

        public void On_ApproveGuildResult(int charID, bool agree, EServerErrorType result)
        {
            LogManager.Log_Debug("On_ApproveGuildResult: " + result.GetString());
            if (result.Get() == 0)
            {
                MenuObject.Instance.On_ApproveGuildResult(charID, agree);
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            }
        }

        /// <summary>
        /// The popup is shown for every result, including success, with the localized text for that
        /// result. Only on success is the menu told and the guild info fetched again.
        /// </summary>
        public void On_KickGuildResult(int charID, EServerErrorType result)
        {
            LogManager.Log_Debug("On_KickGuildResult: " + result.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            if (result.Get() == 0)
            {
                MenuObject.Instance.On_KickGuildResult(charID);
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildInfo(PlayerInfomation.Instance.GuildID));
            }
        }


        /// <summary>
        /// On success, the guild ID is set back to 0 and the name cleared, which matches how a
        /// guildID of 0 is treated elsewhere. The panel then changes to ClanEmpty_Panel.
        /// </summary>
        public void On_QuitGuildResult(EServerErrorType result)
        {
            LogManager.Log_Debug("On_QuitGuildResult: " + result.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            if (result.Get() == 0)
            {
                PlayerInfomation.Instance.GuildID = 0;
                PlayerInfomation.Instance.GuildName = string.Empty;
                PanelManagerCtrl.Replace("ClanEmpty_Panel");
            }
        }

        /// <summary>
        /// On success, the member list is fetched again so the new privilege shows. Results come
        /// back in On_GetGuildMemberInfoResult.
        /// </summary>
        public void On_AppointGuildPrivilegeResult(int charID, int privilege, EServerErrorType result)
        {
            LogManager.Log_Debug("On_AppointGuildPrivilegeResult: " + result.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            if (result.Get() == 0)
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildMemberInfo(PlayerInfomation.Instance.GuildID));
            }
        }

        public void On_DismissGuildPrivilegeResult(int charID, int privilege, EServerErrorType result)
        {
            LogManager.Log_Debug("On_DismissGuildPrivilegeResult: " + result.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            if (result.Get() == 0)
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildMemberInfo(PlayerInfomation.Instance.GuildID));
            }
        }

        /// <summary>
        /// After a leader handover, both the member list and the guild info are fetched again,
        /// because both hold the leader.
        /// </summary>
        public void On_HandoverGuildLeaderResult(int charID, EServerErrorType result)
        {
            LogManager.Log_Debug("On_HandoverGuildLeaderResult: " + result.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            if (result.Get() == 0)
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildMemberInfo(PlayerInfomation.Instance.GuildID));
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildInfo(PlayerInfomation.Instance.GuildID));
            }
        }

        /// <summary>
        /// On success, the panel changes to ClanEmpty_Panel. GuildID and GuildName are not changed
        /// here.
        /// </summary>
        public void On_DismissGuildResult(EServerErrorType result)
        {
            LogManager.Log_Debug("On_DismissGuildResult: " + result.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            if (result.Get() == 0)
            {
                PanelManagerCtrl.Replace("ClanEmpty_Panel");
            }
        }

        public void On_ChangeGuildBoardResult(EServerErrorType result, string content)
        {
            LogManager.Log_Debug("On_ChangeGuildBoardResult: " + result.GetString());
        }

        public void On_GetAllGuildInfoResult(int allcount, int startpos, vectorGuildInfos guildinfos)
        {
            LogManager.Log_Debug("On_GetAllGuildInfoResult  Count:" + guildinfos.Count);
            MenuObject.Instance.On_GetAllGuildInfoResult(allcount, startpos, guildinfos);
        }

        /// <summary>
        /// The fetched guild info is stored on PlayerInfomation before the menu is told, so menu
        /// code can read it from there.
        /// </summary>
        public void On_GetGuildInfoResult(SGuildInfo guidinfo)
        {
            LogManager.Log_Debug("On_GetGuildInfoResult");
            PlayerInfomation.Instance.GuildInfo = guidinfo;
            MenuObject.Instance.On_GetGuildInfo(guidinfo);
        }

        public void On_GetGuildMemberInfoResult(mapGuildPlayerInfos guildmembers)
        {
            LogManager.Log_Debug("On_GetGuildMemberInfoResult  Count:" + guildmembers.Count);
            MenuObject.Instance.On_GetGuildMemberInfoResult(guildmembers);
        }

        public void On_GetGuildApplyInfoResult(mapGuildApplyPlayerInfos applymembers)
        {
            LogManager.Log_Debug("On_GetGuildApplyInfoResult  Count:" + applymembers.Count);
            MenuObject.Instance.On_GetGuildApplyInfoResult(applymembers);
        }

        public void On_GetGuildLeaderboardInfosResult(vectorGuildLeaderboardInfos guildleaderboardinfos)
        {
            LogManager.Log_Debug("On_GetGuildLeaderboardInfosResult  Count:" + guildleaderboardinfos.Count);
            MenuObject.Instance.On_GetGuildLeaderboardInfosResult(guildleaderboardinfos);
        }

        /// <summary>
        /// Only a 0 result marks the player as in a tournament. That flag later decides how
        /// On_PlayerBeKicked reports a kick.
        /// </summary>
        public void On_JoinTournamentResult(int tournamentID, EServerErrorType result)
        {
            LogManager.Log_Debug("On_JoinTournamentResult :" + result.GetString());

            if (result.Get() == 0)
            {
                PlayerInfomation.Instance.InTournament = true;

                MenuObject.Instance.On_JoinTournamentOK(tournamentID);
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            }
        }

        public void On_LeaveTournamentResult(ETournamentResultType resultType, int score)
        {
            LogManager.Log_Debug("On_LeaveTournamentResult ");
            MenuObject.Instance.On_LeaveTournamentResult(resultType, score);
        }

        /// <summary>
        /// Creating or joining a team sets InTeam. Leaving clears it, but only when the leave
        /// result is 0.
        /// </summary>
        public void On_CreateTeamOK(STeamSettingInfo teamSetting, SRoomPlayerInfo teamPlayerInfo)
        {
            LogManager.Log_Debug("On_CreateTeamOK :" );
            PlayerInfomation.Instance.InTeam = true;

            MenuObject.Instance.On_CreateTeamOK(teamSetting, teamPlayerInfo);
        }

        public void On_CreateTeamFailed(STeamSettingInfo teamSetting, EServerErrorType errType)
        {
            LogManager.Log_Debug("On_CreateTeamFailed :" + errType.GetString());

            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(errType.GetString()), null);
        }

        /// <summary>
        /// The wait popup is hidden for every result. Team state changes only on success, and
        /// nothing is shown for a failure.
        /// </summary>
        public void On_LeaveTeamResult(EServerErrorType result)
        {
            LogManager.Log_Debug("On_LeaveTeamResult :" + result.GetString());

            GUI_PopUpManager.Instance.HideWaitPopup();
            if (result.Get() == 0)
            {
                PlayerInfomation.Instance.InTeam = false;
                MenuObject.Instance.On_LeaveTeamResult();
            }
        }

        public void On_JoinTeamOK(vectorRoomPlayerInfo teamPlayerInfoVec, STeamInfo teamInfo)
        {
            LogManager.Log_Debug("On_JoinTeamOK :");

            PlayerInfomation.Instance.InTeam = true;
            MenuObject.Instance.On_JoinTeamOK(teamPlayerInfoVec, teamInfo);
        }

        public void  On_JoinTeamFailed(EServerErrorType result)
        {
            LogManager.Log_Debug("On_JoinTeamFailed :" + result.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
        }

        public void On_KickTeamMemberOK(int index)
        {
        }

        public void On_KickTeamMemberFailed(int index, int result)
        {
        }

        public void On_UpdateTeamPlayerInfo(SRoomPlayerInfo teamPlayerInfo)
        {
            LogManager.Log_Debug("On_UpdateTeamPlayerInfo");
            MenuObject.Instance.On_UpdateTeamPlayerInfo(teamPlayerInfo);
        }

        public void On_UpdateTournamentInfo(int teamNum, int roomNum)
        {
            LogManager.Log_Debug("On_UpdateTournamentInfo count:" + teamNum);

            MenuObject.Instance.On_UpdateTournamentInfo(teamNum, roomNum);
        }

        public void On_TeamListResult(vectorTeamInfos teamrInfoVec)
        {
            LogManager.Log_Debug("On_TeamListResult count:" + teamrInfoVec.Count);

            MenuObject.Instance.On_TeamListResult(teamrInfoVec);
        }

        /// <summary>
        /// When a new tournament round is being prepared, InRoom is cleared, so the player is
        /// treated as out of any room until the next join.
        /// </summary>
        public void On_TournamentRoundPrepare(int roundNum, int msTime)
        {
            LogManager.Log_Debug("On_TournamentRoundPrepare round:" + roundNum + " time: " + msTime);

            PlayerInfomation.Instance.InRoom = false;

            MenuObject.Instance.On_TournamentRoundPrepare(roundNum, msTime);
        }

        /// <summary>
        /// The server time is passed to SyncTime, which other code reads for timing against the
        /// server.
        /// </summary>
        public void On_SyncServerTime(long serverTime)
        {
            LogManager.Log_Debug("On_SyncServerTime");
            SyncTime.Sync(serverTime);
        }

        /// <summary>
        /// On success, count becomes the new bag capacity. A failure goes through the menu's
        /// buy-failure path.
        /// </summary>
        public void On_ExtendBagResult(EServerErrorType reason, byte bagID, uint count)
        {
            LogManager.Log_Debug("On_ExtendBagResult :" + reason.GetString() + " " + count);
            if (reason.Get() == 0)
            {
                PlayerInfomation.Instance.BagCapacity = (int)count;
                MenuObject.Instance.On_ExtendBagResult();
            }
            else
            {
                MenuObject.Instance.On_BuyItemFailed(reason);
            }
        }

        /// <summary>
        /// An unbound item is shown through the same menu path as a crafted item.
        /// </summary>
        public void On_UnbindItemOK(byte bagID, SItemInfo iteminfo)
        {
            LogManager.Log_Debug("On_UnbindItemOK :" + iteminfo.ID);

            MenuObject.Instance.On_CraftingItemOK(bagID, iteminfo);
        }

        public void On_UnbindItemFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("On_UnbindItemFailed :" + reason.GetString());

            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
        }

        public void On_EnchantingItemResult(EServerErrorType reason)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
        }
        public void On_DecomposeArmorResult(EServerErrorType result)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
        }

        public void On_ChangeItemSkinResult(EServerErrorType reason)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
            MenuObject.Instance.On_ChangeItemSkinResult(reason);
        }

        /// <summary>
        /// Inside a tournament, a kick is reported as a system chat line. Otherwise a popup is
        /// shown only when the player is not busy. A busy player outside a tournament gets no
        /// message.
        /// </summary>
        public void On_PlayerBeKicked()
        {
            if (PlayerInfomation.Instance.InTournament)
            {
                MenuObject.Instance.On_ChatResponse(new EChatType((int)EChatType.Enum.Chat_System), string.Empty, Localization.instance.Get("Warn_BeKicked"));
            }
            else if (!PlayerInfomation.Instance.IsBusy)
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get("Warn_BeKicked"), null);
            }
        }

        public void On_CraftingWingOK(byte bagID, SItemInfo iteminfo)
        {
            GUI_PopUpManager.Instance.HideWaitPopup();

            MenuObject.Instance.On_CraftingWingOK(bagID, iteminfo);
        }

        public void On_CraftingWingFailed(EServerErrorType reason)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
        }

        public void On_CraftingEpicOK(byte bagID, SItemInfo iteminfo)
        {
            GUI_PopUpManager.Instance.HideWaitPopup();

            MenuObject.Instance.On_CraftingEpicOK(bagID, iteminfo);
        }

        public void On_CraftingEpicFailed(EServerErrorType reason)
        {
            LogManager.Log_Debug("On_CraftingEpicFailed" + reason.GetString());
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
        }

        public void On_UpdateFirstBuy(uint firstbuy)
        {
            PlayerInfomation.Instance.FirstBuy = firstbuy;
            MenuObject.Instance.On_UpdateFirstBuy();
        }

        /// <summary>
        /// The market money list is rebuilt on PlayerInfomation first, and then the menu redraws it
        /// from that list.
        /// </summary>
        public void On_SendMarketMoneys(vectorMarketMoneyInfo itemVec)
        {
            PlayerInfomation.Instance.On_SendMarketMoneys(itemVec);
            MenuObject.Instance.On_MarketMoneyItemUpdate();
        }

        /// <summary>
        /// A new money listing is added to the local list, and the wait popup is hidden after the
        /// redraw.
        /// </summary>
        public void On_SellMoneyToMarketSucceed(SMarketMoneyInfo marketmoneyIInfo)
        {
            PlayerInfomation.Instance.MarketMoneyItems.Add(marketmoneyIInfo);
            MenuObject.Instance.On_MarketMoneyItemUpdate();
            GUI_PopUpManager.Instance.HideWaitPopup();
        }

        public void On_SellMoneytoMarketFailed(EServerErrorType error)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(error.GetString()), null);
        }

        /// <summary>
        /// On success, removes the local listing with that slotID. FindIndex returns -1 when no
        /// listing matches, and the check makes that case a no-op, but the menu still redraws.
        /// </summary>
        public void On_CancelMarketSellMoneyResult(EServerErrorType result, int slotID)
        {
            if (result.Get() == 0)
            {
                int i = PlayerInfomation.Instance.MarketMoneyItems.FindIndex(x => x.slotID == slotID);
                if (i > -1)
                {
                    PlayerInfomation.Instance.MarketMoneyItems.RemoveAt(i);
                }

                MenuObject.Instance.On_MarketMoneyItemUpdate();
                GUI_PopUpManager.Instance.HideWaitPopup();
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            }
        }

        public void On_BuyMarketMoneyResult(EServerErrorType result, int sellerID, int slotID)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
        }

        /// <summary>
        /// A sold money listing is removed from the local list with the same missing-slot guard.
        /// </summary>
        public void On_NotifyMarketMoneySelled(int slotID)
        {
            LogManager.Log_Debug("On_NotifyMarketMoneySelled slotID=" + slotID);
            int i = PlayerInfomation.Instance.MarketMoneyItems.FindIndex(x => x.slotID == slotID);
            if (i > -1)
            {
                PlayerInfomation.Instance.MarketMoneyItems.RemoveAt(i);
            }

            MenuObject.Instance.On_MarketMoneyItemUpdate();
        }

        /// <summary>
        /// A timed-out money listing stays in the list with its state set to 1, unlike a sold
        /// listing, which is removed.
        /// </summary>
        public void On_NotifyMarketMoneyTimeout(int slotID)
        {
            LogManager.Log_Debug("On_NotifyMarketMoneyTimeout slotID=" + slotID);
            int i = PlayerInfomation.Instance.MarketMoneyItems.FindIndex(x => x.slotID == slotID);
            if (i > -1)
            {
                PlayerInfomation.Instance.MarketMoneyItems[i].state.Set(1);
            }

            MenuObject.Instance.On_MarketMoneyItemUpdate();
        }

        /// <summary>
        /// Search results reach the menu only with a 0 result code.
        /// </summary>
        public void On_SearchMarketMoneyItemsResult(EServerErrorType result, int curPageIdx, vectorMarketMoneyInfo itemInfoVec)
        {
            LogManager.Log_Debug("On_SearchMarketMoneyItemsResult " + result.GetString() + " pageIdx=" + curPageIdx);

            if (result.Get() == 0)
            {
                MenuObject.Instance.On_SearchMarketMoneyItemsResult(itemInfoVec, curPageIdx);
            }
        }

        /// <summary>
        /// Success does nothing here. Only a failure shows the localized error.
        /// </summary>
        public void On_RenewItemResult(EServerErrorType reason, int bagID, int slot, byte daysType)
        {
            LogManager.Log_Debug("On_RenewItemResult " + reason.GetString() + " slot=" + slot);

            if(reason.Get()==0)
            {

            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
            }

        }

        /// <summary>
        /// Writes into the AccountInfo stored at login, so it must come after On_UserLoginOK has
        /// set it.
        /// </summary>
        public void On_NotifyGoldCharNum(int goldcharNum)
        {
            PlayerInfomation.Instance.AccountInfo.goldcharNum = goldcharNum;
        }

        /// <summary>
        /// An empty charName produces no chat line. Otherwise the localized Text_KickMaster message
        /// is filled in with the name.
        /// </summary>
        public void On_VotekickMasterResult(string charName, int curNum)
        {
            if (charName != string.Empty)
            {
                MenuObject.Instance.On_ChatResponse(new EChatType((int)EChatType.Enum.Chat_System), string.Empty,
                                             string.Format(Localization.instance.Get("Text_KickMaster"), charName));
            }
        }

        /// <summary>
        /// An empty charName turns vote-kicking back on. On_JoinRoomOK also turns it on when a room
        /// is entered.
        /// </summary>
        public void On_CancelVotePlayerResult(string charName, int curNum)
        {
            LogManager.Log_Debug("On_CancelVotePlayerResult");

            if (charName == string.Empty)
            {
                PlayerInfomation.Instance.CanVoteKick = true;
            }
        }

        public void On_UpdateCharSpirit(uint spirit)
        {
            PlayerInfomation.Instance.Spirit = spirit;

            MenuObject.Instance.On_UpdateCharSpirit();
        }

        /// <summary>
        /// Guild detail info is stored before the menu is told, and On_UpdateGuildSpiritLimit later
        /// writes into this stored object.
        /// </summary>
        public void On_GetGuildDetailInfoResult(SGuildDetailsInfo guilddetailinfo)
        {
            LogManager.Log_Debug("On_GetGuildDetailInfoResult");
            
            PlayerInfomation.Instance.GuildDetailInfo = guilddetailinfo;

            MenuObject.Instance.On_GetGuildDetailInfoResult();
        }

        /// <summary>
        /// Only failures are reported, through the menu's buy-failure path. Success does nothing
        /// here.
        /// </summary>
        public void On_BuyGuildItemResult(EServerErrorType reason, uint itemID, uint count)
        {
            if (reason.Get() != 0)
            {
                MenuObject.Instance.On_BuyItemFailed(reason);
            }
        }

        /// <summary>
        /// On success, the guild detail info is fetched again so the unlocked item shows. The reply
        /// arrives in On_GetGuildDetailInfoResult.
        /// </summary>
        public void On_UnlockGuildItemResult(int itemID, EServerErrorType result)
        {
            if (result.Get() == 0)
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildDetailInfo(PlayerInfomation.Instance.GuildID));
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            }
        }

        /// <summary>
        /// For result 210, the message names a different talent: PrevLevel of the requested ability
        /// is looked up in ClanTalentData, and that talent's Name fills the localized message. If
        /// ability 5 has PrevLevel 4, talent 4's Name is shown.
        /// </summary>
        public void On_UnlockGuildAbilityResult(int abilityID, EServerErrorType result)
        {
            if (result.Get() == 0)
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildDetailInfo(PlayerInfomation.Instance.GuildID));
            }
            else if (result.Get() == 210)
            {
                int inputID = DataManager.Instance.ClanTalentData[abilityID].PrevLevel;
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty,  string.Format(Localization.instance.Get(result.GetString()), DataManager.Instance.ClanTalentData[inputID].Name), null);
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            }
        }

        public void On_UnlockGuildPvEMapResult(int mapID, EServerErrorType result)
        {
            if (result.Get() == 0)
            {
                CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.GetGuildDetailInfo(PlayerInfomation.Instance.GuildID));
            }
            else
            {
                GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(result.GetString()), null);
            }
        }

        /// <summary>
        /// Updates only the daily spirit limit inside the stored guild detail info and redraws the
        /// guild details. GuildDetailInfo must already be set by On_GetGuildDetailInfoResult.
        /// </summary>
        public void On_UpdateGuildSpiritLimit(SGuildSpiritLimitInfo dayguildSpiritlimit)
        {
            PlayerInfomation.Instance.GuildDetailInfo.dayguildSpiritlimit = dayguildSpiritlimit;

            MenuObject.Instance.On_GetGuildDetailInfoResult();
        }

        public void On_BroadcastGuildUnlock(GuildUnlockTypeEnum type, int id)
        {
        }

        /// <summary>
        /// Energy, its maximum and the time of the last energy update are stored together, so the
        /// menu can work from all three after the refresh.
        /// </summary>
        public void On_UpdateCharEnergy(uint energy, uint maxenergy, long lastupdateenergy)
        {
            PlayerInfomation.Instance.Energy = energy;
            PlayerInfomation.Instance.MaxEnergy = maxenergy;
            PlayerInfomation.Instance.EnergyUpdateTime = lastupdateenergy;

            MenuObject.Instance.On_UpdateCharEnergy();
        }

        public void On_UpdateCharVIP(SCharacterVIPData vipdata)
        {
            PlayerInfomation.Instance.VipData = vipdata;
        }

        /// <summary>
        /// The repair result is shown, success or not, and the menu then ends its repair state.
        /// </summary>
        public void On_RepairItemResult(EServerErrorType reason)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);

            MenuObject.Instance.On_RepairOver();
        }

        public void On_RepairEquipBagResult(EServerErrorType reason)
        {
            GUI_PopUpManager.Instance.ShowErrorPopup(string.Empty, Localization.instance.Get(reason.GetString()), null);
        }
    }
}
