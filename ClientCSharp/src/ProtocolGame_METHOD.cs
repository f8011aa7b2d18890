/// <summary>
/// Defines a fixed table of named integer identifiers, one public constant per message-style name
/// such as a request, its OK, Failed or Result reply, a Notify push or an Update. The class holds
/// no state and has no methods, so it is used only as a namespace for the values, written as
/// ProtocolGame_METHOD.uMethodID_Name. Each value is a C# const, so it is copied into every caller
/// when that caller is compiled. Entries are kept in ordinal, case-sensitive name order, and the
/// values follow no sequence, so each one has to be read from its own line and cannot be worked out
/// from its neighbours.
/// </summary>
public class ProtocolGame_METHOD
{
    /// <summary>
    /// Because this is a const and not a static readonly field, every assembly that reads it gets
    /// the literal 75403939 built into its own code at compile time. If the value is changed here,
    /// any code compiled earlier keeps the old number until it is rebuilt. Being a compile-time
    /// constant also lets these names be used as case labels in a switch statement, which a
    /// readonly field could not do.
    /// </summary>
    public const int uMethodID_AckActivityResult = 75403939;

    public const int uMethodID_AckCurrentActivity = 791460069;

    public const int uMethodID_AckDayMissionReward = 1765242986;

    public const int uMethodID_AckLeaderboard = 1664358698;

    /// <summary>
    /// Names that share a prefix do not share a numeric pattern. AddBlack is 1669384052,
    /// AddBlackFailed is 178344937 and AddBlackOK is 867862476, so no offset or bit flag turns a
    /// request ID into the ID of its reply. Code that pairs a request with its answer has to name
    /// both constants explicitly. Adding a new reply constant also means choosing its value by hand
    /// rather than working it out from the request.
    /// </summary>
    public const int uMethodID_AddBlack = 1669384052;

    public const int uMethodID_AddBlackFailed = 178344937;

    public const int uMethodID_AddBlackOK = 867862476;

    public const int uMethodID_AddFriend = 1130133733;

    public const int uMethodID_AddFriendFailed = 618407858;

    public const int uMethodID_AddFriendOK = 300177349;

    public const int uMethodID_ApplyGuild = 509127639;

    public const int uMethodID_ApplyGuildResult = 495167104;

    public const int uMethodID_AppointGuildPrivilege = 1655781033;

    public const int uMethodID_AppointGuildPrivilegeResult = 1453488258;

    public const int uMethodID_ApproveGuild = 1399808276;

    public const int uMethodID_ApproveGuildResult = 1172911669;

    public const int uMethodID_BroadCastCraftingItemOK = 556702700;

    public const int uMethodID_BroadcastGameResult = 545532762;

    public const int uMethodID_BroadcastGuildUnlock = 859548016;

    public const int uMethodID_BuyGuildItem = 673034766;

    public const int uMethodID_BuyGuildItemResult = 780613663;

    public const int uMethodID_BuyItem = 1490811199;

    public const int uMethodID_BuyItemFailed = 389706236;

    /// <summary>
    /// The sorted order depends on the exact spelling of each name. This entry and
    /// BuyMarketMoneyResult further down are separated by BuyMarketItem and BuyMarketItemResult, so
    /// related constants do not always sit next to each other. When looking for an entry's
    /// siblings, search the whole name list rather than scanning nearby lines, and keep every
    /// identifier spelled exactly as it stands, because callers bind to that exact text.
    /// </summary>
    public const int uMethodID_BuyMarkeMoney = 1205047764;

    public const int uMethodID_BuyMarketItem = 1867801939;

    public const int uMethodID_BuyMarketItemResult = 1416230044;

    public const int uMethodID_BuyMarketMoneyResult = 925415017;

    public const int uMethodID_CallPlayer = 789396281;

    public const int uMethodID_CancelMarketSell = 54591474;

    public const int uMethodID_CancelMarketSellMoney = 378756686;

    public const int uMethodID_CancelMarketSellMoneyResult = 1410398815;

    public const int uMethodID_CancelMarketSellResult = 1210403427;

    public const int uMethodID_CancelVotePlayerResult = 1288481196;

    public const int uMethodID_CancleCallPlayer = 7889169;

    public const int uMethodID_CancleQuickWaiting = 240181366;

    public const int uMethodID_CancleRoomReady = 12297078;

    public const int uMethodID_ChangeDayMission = 2049161898;

    public const int uMethodID_ChangeDayMissionFailed = 2005872303;

    public const int uMethodID_ChangeDayMissionOK = 622606002;

    public const int uMethodID_ChangeGuildBoard = 268780041;

    public const int uMethodID_ChangeGuildBoardResult = 243481826;

    public const int uMethodID_ChangeItemSkin = 1165546618;

    public const int uMethodID_ChangeItemSkinResult = 498518443;

    public const int uMethodID_ChangeMap = 1073979238;

    public const int uMethodID_ChangeMapFailed = 2089674251;

    public const int uMethodID_ChangeMapNotify = 1340655415;

    /// <summary>
    /// This is the smallest value in the table, 4018739, and it is still above zero. Every value
    /// shown is positive, so none of them takes the sign bit of a 32-bit int. Casting any of them
    /// to uint or long keeps the same number, and none of them can be mistaken for a negative
    /// sentinel such as -1.
    /// </summary>
    public const int uMethodID_ChangeMissionNewState = 4018739;

    public const int uMethodID_ChangeRelation = 1945793914;

    public const int uMethodID_ChangeRelationFailed = 1716484351;

    public const int uMethodID_ChangeRelationOK = 546125826;

    public const int uMethodID_ChatFailed = 1334378059;

    public const int uMethodID_ChatRequest = 657265013;

    public const int uMethodID_ChatResponse = 749317875;

    public const int uMethodID_ClearDaliyGotFreeItem = 238414171;

    public const int uMethodID_CloseTreasureBox = 1741715258;

    public const int uMethodID_CloseTreasureBoxResult = 1589658733;

    public const int uMethodID_CraftingEpic = 1931644165;

    public const int uMethodID_CraftingEpicFailed = 1239625110;

    public const int uMethodID_CraftingEpicOK = 387935461;

    public const int uMethodID_CraftingItem = 829239897;

    public const int uMethodID_CraftingItemFailed = 2051306416;

    public const int uMethodID_CraftingItemOK = 1360037193;

    public const int uMethodID_CraftingWing = 1971990335;

    public const int uMethodID_CraftingWingFailed = 350529044;

    public const int uMethodID_CraftingWingOK = 1278824175;

    public const int uMethodID_CreateGuild = 331417357;

    public const int uMethodID_CreateGuildFailed = 603643802;

    public const int uMethodID_CreateGuildOK = 916573997;

    public const int uMethodID_CreateRoom = 863199977;

    public const int uMethodID_CreateRoomFailed = 247525654;

    public const int uMethodID_CreateRoomOK = 32611817;

    public const int uMethodID_CreateTeam = 867522715;

    public const int uMethodID_CreateTeamFailed = 875625208;

    public const int uMethodID_CreateTeamOK = 1200674603;

    public const int uMethodID_DecomposeArmor = 1259852448;

    public const int uMethodID_DecomposeArmorResult = 331954657;

    public const int uMethodID_DecomposeGem = 1642728744;

    public const int uMethodID_DecomposeGemResult = 378479131;

    public const int uMethodID_DelBlack = 1518796550;

    public const int uMethodID_DelBlackFailed = 2114966699;

    public const int uMethodID_DelBlackOK = 58569198;

    public const int uMethodID_DelFriend = 730523803;

    public const int uMethodID_DelFriendFailed = 912788216;

    public const int uMethodID_DelFriendOK = 1656940331;

    public const int uMethodID_DelItem = 634009508;

    public const int uMethodID_DelItemFailed = 1932426393;

    public const int uMethodID_DeleteMail = 1464662328;

    public const int uMethodID_DestroyItemInBox = 1470997061;

    public const int uMethodID_DismissGuild = 887643751;

    public const int uMethodID_DismissGuildPrivilege = 922382162;

    public const int uMethodID_DismissGuildPrivilegeResult = 1468256963;

    public const int uMethodID_DismissGuildResult = 646918800;

    public const int uMethodID_EnchantingItem = 1491191066;

    public const int uMethodID_EnchantingItemResult = 1448208205;

    public const int uMethodID_EndCombat = 720204101;

    public const int uMethodID_EquipErrorFailed = 716504735;

    public const int uMethodID_EquipHomeItem = 1329039432;

    public const int uMethodID_EquipItem = 1935524621;

    public const int uMethodID_ExtendBag = 1960305304;

    public const int uMethodID_ExtendBagResult = 1001515801;

    public const int uMethodID_GameOver = 1274330756;

    public const int uMethodID_GetAllGuildInfo = 229064360;

    public const int uMethodID_GetAllGuildInfoResult = 324314281;

    public const int uMethodID_GetChannelPlayerInfoList = 590155832;

    public const int uMethodID_GetChannelPlayerInfoListResult = 1304786873;

    /// <summary>
    /// Reply naming is not uniform across the table. This request has both a Failed and a Result
    /// sibling, AddBlack has Failed and OK, and others such as ApplyGuild have only a Result. Code
    /// that handles replies therefore cannot assume that every request has exactly one success
    /// constant and one failure constant. It has to check which siblings actually exist before
    /// relying on them.
    /// </summary>
    public const int uMethodID_GetCharDetailsInfo = 10930050;

    public const int uMethodID_GetCharDetailsInfoFailed = 597416391;

    public const int uMethodID_GetCharDetailsInfoResult = 895460211;

    public const int uMethodID_GetDayMissionReward = 868321263;

    public const int uMethodID_GetGuildApplyInfo = 2043095849;

    public const int uMethodID_GetGuildApplyInfoResult = 877148418;

    public const int uMethodID_GetGuildDetailInfo = 2076400810;

    public const int uMethodID_GetGuildDetailInfoResult = 884558427;

    public const int uMethodID_GetGuildInfo = 831294021;

    public const int uMethodID_GetGuildInfoResult = 1285802942;

    public const int uMethodID_GetGuildLeaderboardInfos = 1985047611;

    public const int uMethodID_GetGuildLeaderboardInfosResult = 1633896260;

    public const int uMethodID_GetGuildMemberInfo = 1517976779;

    public const int uMethodID_GetGuildMemberInfoResult = 1767473492;

    public const int uMethodID_GetMailItem = 430292182;

    public const int uMethodID_GetMailItemResult = 1752134567;

    public const int uMethodID_GetMailMoney = 1700613745;

    public const int uMethodID_GetMailMoneyResult = 1979234570;

    public const int uMethodID_GetRoomIDList = 2089493300;

    public const int uMethodID_GetRoomIDListResult = 1731863381;

    public const int uMethodID_GetRoomInfoList = 1609425231;

    public const int uMethodID_GetRoomInfoListResult = 432906552;

    public const int uMethodID_GetRoomList = 1198689421;

    public const int uMethodID_GetRoomListResult = 1443713734;

    public const int uMethodID_GetRoomPlayerList = 481827806;

    public const int uMethodID_GetRoomPlayerListResult = 1444665711;

    public const int uMethodID_GetTeamList = 1711789535;

    public const int uMethodID_GiftBuyItem = 122921339;

    public const int uMethodID_GiftBuyItemResult = 687876740;

    public const int uMethodID_GiftRentItem = 157099918;

    public const int uMethodID_GiftRentItemResult = 1014387103;

    public const int uMethodID_HandoverGuildLeader = 648045107;

    public const int uMethodID_HandoverGuildLeaderResult = 162459260;

    /// <summary>
    /// Not every identifier belongs to a set of related names. Heartbeat has no Failed, OK or
    /// Result constant anywhere in the table. Code that builds lookups by stripping suffixes from
    /// names has to cope with entries that match nothing. Treat each constant as standing on its
    /// own unless a sibling really appears in the list.
    /// </summary>
    public const int uMethodID_Heartbeat = 688622430;

    public const int uMethodID_ItemSelledNotify = 1488027971;

    public const int uMethodID_ItemTimeoutNotify = 858492017;

    public const int uMethodID_JoinExplore = 688069655;

    public const int uMethodID_JoinRoom = 1144641595;

    public const int uMethodID_JoinRoomFailed = 721881496;

    public const int uMethodID_JoinRoomOK = 161493963;

    public const int uMethodID_JoinTeam = 1148964333;

    public const int uMethodID_JoinTeamFailed = 1349981050;

    public const int uMethodID_JoinTeamOK = 1329556749;

    public const int uMethodID_JoinTournament = 1942423469;

    public const int uMethodID_JoinTournamentResult = 745935078;

    public const int uMethodID_KickGuild = 1195461619;

    public const int uMethodID_KickGuildResult = 656167484;

    public const int uMethodID_KickPlayer = 788928285;

    public const int uMethodID_KickPlayerFailed = 2103389482;

    public const int uMethodID_KickPlayerOffline = 921239314;

    public const int uMethodID_KickTeamMember = 452121043;

    public const int uMethodID_KickTeamMemberFailed = 413246320;

    public const int uMethodID_KickTeamMemberOK = 2138292771;

    public const int uMethodID_LeaveExplore = 1858360114;

    public const int uMethodID_LeaveRoom = 1911680188;

    public const int uMethodID_LeaveRoomResult = 1743802269;

    public const int uMethodID_LeaveTeam = 1916002926;

    public const int uMethodID_LeaveTeamResult = 224418175;

    public const int uMethodID_LeaveTournament = 518816774;

    public const int uMethodID_LeaveTournamentResult = 2070436695;

    public const int uMethodID_MoveAllItemFromBox = 543641264;

    public const int uMethodID_MoveAllItemFromBoxFailed = 1542268527;

    public const int uMethodID_MoveAllItemFromBoxOK = 759581016;

    public const int uMethodID_MoveItemFromBox = 977038617;

    public const int uMethodID_MoveItemFromBoxFailed = 1140818032;

    public const int uMethodID_MoveToBag = 759715934;

    public const int uMethodID_MoveToBagResult = 1174446575;

    public const int uMethodID_NewBuyerNotify = 429756406;

    public const int uMethodID_NotifyGoldCharNum = 486567909;

    public const int uMethodID_NotifyItemDestroy = 257960904;

    public const int uMethodID_NotifyItemSwap = 1344490237;

    public const int uMethodID_NotifyItemTrialEnded = 894212062;

    public const int uMethodID_NotifyItemUpdate = 174697375;

    public const int uMethodID_NotifyMarketMoneySelled = 668868970;

    public const int uMethodID_NotifyMarketMoneyTimeout = 437199224;

    public const int uMethodID_OfflineFriend = 168638575;

    public const int uMethodID_OnCombatOver = 1121207173;

    public const int uMethodID_OnCombatStart = 2022686573;

    public const int uMethodID_OnlineFriend = 145891103;

    public const int uMethodID_OpenMail = 1596511463;

    public const int uMethodID_OpenTreasureBox = 67568148;

    public const int uMethodID_OpenTreasureBoxFailed = 192004659;

    public const int uMethodID_OpenTreasureBoxOK = 2044117980;

    public const int uMethodID_PlayerBeKicked = 769737155;

    public const int uMethodID_PlayerDeathInfo = 1437102695;

    public const int uMethodID_QuickBot = 107525560;

    public const int uMethodID_QuickJoinRoom = 732154020;

    public const int uMethodID_QuickJoinRoomFailed = 1969579417;

    public const int uMethodID_QuickJoinRoomOK = 1715806844;

    public const int uMethodID_QuitGuild = 172244062;

    public const int uMethodID_QuitGuildResult = 579921391;

    public const int uMethodID_RechargeGold = 1546426989;

    public const int uMethodID_RecvNewMail = 1681302155;

    public const int uMethodID_RenewItem = 1013307186;

    public const int uMethodID_RenewItemResult = 825458595;

    public const int uMethodID_RentItem = 1109528794;

    public const int uMethodID_RentItemFailed = 699747679;

    public const int uMethodID_RepairEquipBag = 786437707;

    public const int uMethodID_RepairEquipBagResult = 845749972;

    public const int uMethodID_RepairItem = 215294666;

    public const int uMethodID_RepairItemResult = 838835067;

    public const int uMethodID_ReportAveragePlayerPing = 1826175058;

    public const int uMethodID_RequestActivityResult = 1525436297;

    public const int uMethodID_RequestBagInfo = 272573989;

    public const int uMethodID_RequestCurrentActivity = 1767137943;

    public const int uMethodID_RequestDailyLoginReward = 167565888;

    public const int uMethodID_RequestDailyLoginRewardResult = 1216403075;

    public const int uMethodID_RequestLeaderboard = 1881764156;

    public const int uMethodID_RequestRelationInfo = 1116611655;

    public const int uMethodID_RoomReady = 1903458350;

    public const int uMethodID_RoomReadyFailed = 327597971;

    public const int uMethodID_SaleItem = 1751587804;

    public const int uMethodID_SaleItemFailed = 2001328145;

    public const int uMethodID_SearchMarketItems = 508516382;

    public const int uMethodID_SearchMarketItemsResult = 625519535;

    /// <summary>
    /// The Result name here does not begin with the same words as either request near it,
    /// SearchMarketMoneyPage or SearchMarketMoneys, so prefix matching would not link them. Ordinal
    /// sorting also puts this entry ahead of both of those names. Pairing by shared prefix is a
    /// convention that only some of the names in this table follow.
    /// </summary>
    public const int uMethodID_SearchMarketMoneyItemsResult = 104773115;

    public const int uMethodID_SearchMarketMoneyPage = 131583149;

    public const int uMethodID_SearchMarketMoneys = 437869377;

    public const int uMethodID_SearchMarketPage = 806156873;

    public const int uMethodID_SelectPosition = 1608266275;

    public const int uMethodID_SelectPositionFailed = 124041024;

    /// <summary>
    /// This is the largest value in the table, 2145195251. It sits 2288396 below int.MaxValue,
    /// which is 2147483647, so every constant fits in a signed 32-bit int without overflow. A new
    /// entry has to stay within that limit as well, or the declaration will not compile as an int
    /// const.
    /// </summary>
    public const int uMethodID_SelectPositionOK = 2145195251;

    public const int uMethodID_SellMoneyToMarket = 1706855483;

    public const int uMethodID_SellMoneyToMarketSucceed = 1763210327;

    /// <summary>
    /// Ordinal comparison puts uppercase letters before lowercase ones. That is why
    /// SellMoneyToMarket and SellMoneyToMarketSucceed, with a capital T, come before this name with
    /// a lowercase t, and why SellToMarket only follows afterwards. When adding a name, place it by
    /// ordinal character codes rather than by dictionary order, which would ignore case.
    /// </summary>
    public const int uMethodID_SellMoneytoMarketFailed = 1666967544;

    public const int uMethodID_SellToMarket = 1470027067;

    public const int uMethodID_SellToMarketFailed = 718306968;

    public const int uMethodID_SellToMarketSucceed = 1368495959;

    public const int uMethodID_SendBagInfo = 2043675604;

    public const int uMethodID_SendDayMissionTrackInfos = 1176183728;

    public const int uMethodID_SendMail = 556837537;

    /// <summary>
    /// If two constants were ever given the same value, a switch statement that listed both as case
    /// labels would fail to compile with a duplicate-label error. Code that looks them up through a
    /// dictionary built from these values would instead throw at runtime when the second key is
    /// added. Keep each value unique when adding entries or editing existing ones.
    /// </summary>
    public const int uMethodID_SendMailResult = 2119364026;

    public const int uMethodID_SendMarketItems = 1396917854;

    public const int uMethodID_SendMarketMoneys = 854345217;

    public const int uMethodID_SendRecvMails = 1199664524;

    public const int uMethodID_SendRelationInfo = 47185636;

    public const int uMethodID_SendSendMails = 1962022762;

    public const int uMethodID_SetGameMode = 317937865;

    public const int uMethodID_SetHomeItemPosition = 1913672015;

    public const int uMethodID_SetIsBusy = 1208472851;

    public const int uMethodID_SetLobbyChat = 2141896898;

    public const int uMethodID_SetPlayerTutorial = 713506595;

    public const int uMethodID_SetPlayerTutorialResult = 2131068396;

    public const int uMethodID_SplitItem = 1188638835;

    public const int uMethodID_SplitItemFailed = 359840016;

    public const int uMethodID_StartCombat = 129138260;

    public const int uMethodID_StartCombatFailed = 2050947017;

    public const int uMethodID_SwapItem = 1646794764;

    public const int uMethodID_SwapItemFailed = 502312129;

    public const int uMethodID_SyncServerTime = 1275868801;

    public const int uMethodID_TeamListResult = 1678440090;

    public const int uMethodID_TestQuickJoinRoom = 2039458886;

    public const int uMethodID_TournamentRoundPrepare = 763853732;

    public const int uMethodID_TutorialComplete = 1186001681;

    /// <summary>
    /// Capital E sorts before lowercase b, so UnEquipErrorFailed comes ahead of UnbindItem. The
    /// similar name UnequipItem, with a lowercase e, appears later, after UnequipHomeItem. Two
    /// names that differ only in the case of one letter are separate constants with unrelated
    /// values: this one is 1137189500, while UnequipItem is 1648921572.
    /// </summary>
    public const int uMethodID_UnEquipErrorFailed = 1137189500;

    public const int uMethodID_UnbindItem = 1519867761;

    public const int uMethodID_UnbindItemFailed = 237202696;

    public const int uMethodID_UnbindItemOK = 1534187307;

    public const int uMethodID_UnequipHomeItem = 934604367;

    public const int uMethodID_UnequipItem = 1648921572;

    public const int uMethodID_UnlockGuildAbility = 819189937;

    public const int uMethodID_UnlockGuildAbilityResult = 1403562314;

    public const int uMethodID_UnlockGuildItem = 1530586144;

    public const int uMethodID_UnlockGuildItemResult = 672894817;

    public const int uMethodID_UnlockGuildPvEMap = 506331002;

    public const int uMethodID_UnlockGuildPvEMapResult = 1716599979;

    public const int uMethodID_UnlockMapCDTime = 1393853548;

    public const int uMethodID_UnlockMapCDTimeFailed = 1023444683;

    public const int uMethodID_UnlockMapCDTimeOK = 1248682228;

    public const int uMethodID_UpdateChannelPlayerInfo = 1301907435;

    public const int uMethodID_UpdateCharEnergy = 1255234133;

    public const int uMethodID_UpdateCharSpirit = 800202414;

    public const int uMethodID_UpdateCharVIP = 2040993492;

    /// <summary>
    /// Capital W sorts before lowercase a in ordinal order. That explains why UpdateCharWing comes
    /// before UpdateCharacterAttribute even though Char is the shorter prefix. The same rule also
    /// puts UpdateCharVIP ahead of every UpdateCharacter name. Keep to this rule when inserting new
    /// entries into the middle of the list.
    /// </summary>
    public const int uMethodID_UpdateCharWing = 1084976376;

    public const int uMethodID_UpdateCharacterAttribute = 623723722;

    public const int uMethodID_UpdateCharacterCombatstatistics = 1273387221;

    public const int uMethodID_UpdateCharacterExp = 292477483;

    public const int uMethodID_UpdateCharacterLeaderboardInfo = 823346045;

    public const int uMethodID_UpdateCharacterSimpleData = 1257656174;

    public const int uMethodID_UpdateDaliyGotFreeItem = 1485409403;

    public const int uMethodID_UpdateDaliyGotFreeItemList = 1651419373;

    public const int uMethodID_UpdateDayMissionTrackInfo = 897213426;

    public const int uMethodID_UpdateFirstBuy = 616470973;

    public const int uMethodID_UpdateGuildSpiritLimit = 474569762;

    public const int uMethodID_UpdateMapCDTime = 1887795917;

    public const int uMethodID_UpdateMapCDTimeList = 1375607779;

    public const int uMethodID_UpdateMoneyInfo = 235951099;

    public const int uMethodID_UpdatePlayerGuildInfo = 1630990621;

    public const int uMethodID_UpdatePvPExp = 171044638;

    public const int uMethodID_UpdateRoomInfo = 404524516;

    public const int uMethodID_UpdateRoomPlayerInfo = 462462749;

    public const int uMethodID_UpdateTeamPlayerInfo = 243559327;

    public const int uMethodID_UpdateTournamentInfo = 868205534;

    public const int uMethodID_UseItem = 1164095360;

    public const int uMethodID_UseItemFailed = 2034247359;

    /// <summary>
    /// Entries in the user and character group, such as UserCreateCharacter, UserDelCharacter and
    /// UserSelectCharacter, each come with their own OK and Failed or Result constants. Here too,
    /// none of the values can be derived from another. For example, UserLogin is 216072932 and
    /// UserLoginOK is 1470820028.
    /// </summary>
    public const int uMethodID_UserCharacterInfo = 2119392670;

    public const int uMethodID_UserCreateCharacter = 1249805672;

    public const int uMethodID_UserCreateCharacterFailed = 492966845;

    public const int uMethodID_UserCreateCharacterOK = 995955040;

    public const int uMethodID_UserDelCharacter = 1075920487;

    public const int uMethodID_UserDelCharacterFailed = 1201752292;

    public const int uMethodID_UserDelCharacterOK = 1954565975;

    public const int uMethodID_UserEnterChannel = 448491324;

    public const int uMethodID_UserGetData = 1547478855;

    public const int uMethodID_UserLeaveChannel = 902506353;

    public const int uMethodID_UserLeaveChannelResult = 125348362;

    public const int uMethodID_UserLeaveWorld = 1392496704;

    public const int uMethodID_UserLeaveWorldResult = 390010497;

    public const int uMethodID_UserLogin = 216072932;

    public const int uMethodID_UserLoginFailed = 1964017113;

    public const int uMethodID_UserLoginOK = 1470820028;

    public const int uMethodID_UserLogout = 388370667;

    public const int uMethodID_UserRealDelCharacter = 1548516697;

    public const int uMethodID_UserRealDelCharacterResult = 1433269170;

    public const int uMethodID_UserRecoverCharacter = 1086838314;

    public const int uMethodID_UserSelectCharacter = 1161562840;

    public const int uMethodID_UserSelectCharacterFailed = 1874001837;

    public const int uMethodID_UserSelectCharacterOK = 636686928;

    public const int uMethodID_VisitHome = 1052762592;

    public const int uMethodID_VisitHomeFailed = 157462485;

    public const int uMethodID_VisitHomeOK = 472952312;

    public const int uMethodID_VotekickMaster = 1268557836;

    public const int uMethodID_VotekickMasterResult = 1186104941;

    /// <summary>
    /// Names that start with a lowercase letter sort after every name that starts with an uppercase
    /// letter under ordinal comparison. That is why createRoomNotify, deleteRoomNotify,
    /// kickPlayerOK and updateRoomNotify form their own block at the end instead of sitting next to
    /// CreateRoom, DelBlack, KickPlayer and UpdateRoomInfo. kickPlayerOK and KickPlayer are
    /// separate constants whose names differ in the case of their first letter.
    /// </summary>
    public const int uMethodID_createRoomNotify = 1368625058;

    public const int uMethodID_deleteRoomNotify = 86761329;

    public const int uMethodID_kickPlayerOK = 408305437;

    /// <summary>
    /// This is the last entry in ordinal order. A new name beginning with a lowercase letter later
    /// than u would go after it, while any name beginning with an uppercase letter belongs
    /// somewhere in the earlier block. A new constant needs its own positive value that fits in an
    /// int and is not already used in this table.
    /// </summary>
    public const int uMethodID_updateRoomNotify = 1050506979;
}
