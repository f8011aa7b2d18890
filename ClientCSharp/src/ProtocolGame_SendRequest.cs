/*
 * Builds binary request packets for the game server, one static method per request. Each call
 * returns a fresh Packet, and no state is shared between calls. Every method takes the same path:
 * it writes an int length placeholder and a short crc of 0, then a fixed int constant that tags
 * the request. It then appends the arguments in a fixed order, either through Packet's own Write
 * methods or through a type's static Write helper. Last, it takes get_used_size minus 6 as the
 * body length and patches that value back at offset 0. Nothing here sends the packet; the caller
 * takes the returned Packet onward.
 */
using UnityEngine;

//封装 发给GameLogic的消息

public class ProtocolGame_SendRequest
{
    /// <summary>
    /// Serializes a login request. After the header and tag come the account string, the user type
    /// and client type (through their static Write helpers), and then the password and tocken
    /// strings. The body length varies with the string lengths, however WriteString encodes them.
    /// That is why the length is computed from the used size rather than fixed.
    /// </summary>
    public static Packet UserLogin(  string account, EUserType userType, EClientType clientType, string password, string tocken )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        // Reserves room for the length at the very start with a 0 value. The real length is known
        // only after every field is written, so Patch overwrites this slot at the end. Dropping
        // this write would shift every later field by its width and break the header layout.
        packet.WriteInt( total_len ); 
        short crc = 0;
        // The crc slot is written as 0 and is not updated anywhere in these methods. It still
        // takes up the bytes between the length and the tag, which the subtraction of 6 accounts
        // for.
        packet.WriteShort( crc );
        // Tags the packet with this request's constant. It comes right after the 6 header bytes,
        // so it is the first thing counted in total_len.
        packet.WriteInt( 216072932 );
        // Field order is the wire layout. Account, user type, client type, password and tocken
        // must be written in exactly this sequence, because the bytes carry no names to tell them
        // apart.
        packet.WriteString(account);
        EUserType.Write( packet, userType );
        EClientType.Write( packet, clientType );
        packet.WriteString(password);
        packet.WriteString(tocken);
        // The 6 removed covers the length field and crc field written first. So total_len counts
        // the tag and every argument but not the header. This has to run after the last field is
        // written, or the stored length would leave out trailing bytes.
        total_len  = packet.get_used_size() - 6;
        // Writes the computed length into the placeholder at offset 0, where the int reserved at
        // the start sits. This makes the first field of the returned packet describe the size of
        // what follows the header.
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Logout request with no arguments; the packet is just the header and the tag.
    /// </summary>
    public static Packet UserLogout()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 388370667 );
        // Taking WriteInt as four bytes and WriteShort as two, the used size here is 4+2+4=10. So
        // total_len is 10-6=4, and the stored length counts only the tag.
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Character selection request carrying one int character id after the tag. The body is tag
    /// plus id, so with four-byte ints total_len comes to 8.
    /// </summary>
    public static Packet UserSelectCharacter( int characterID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1161562840 );
        packet.WriteInt(characterID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Character creation request. All creation fields are serialized by
    /// SCharacterCreationData.Write, so this method's layout depends entirely on that helper's
    /// field order.
    /// </summary>
    public static Packet UserCreateCharacter( SCharacterCreationData createdata )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1249805672 );
        // The nested Write appends straight onto the same packet. Whatever it writes is counted by
        // get_used_size below, so no size needs to be passed back from it.
        SCharacterCreationData.Write( packet, createdata );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int character id, like UserSelectCharacter. Only the tag constant tells the two
    /// requests apart on the wire.
    /// </summary>
    public static Packet UserDelCharacter( int characterID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1075920487 );
        packet.WriteInt(characterID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Same shape as UserDelCharacter (one int id) but with its own tag constant. Swapping the
    /// constants would make one request read as the other.
    /// </summary>
    public static Packet UserRealDelCharacter( int characterID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1548516697 );
        packet.WriteInt(characterID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Request with an empty body. Only the header and the tag are written, so total_len is the
    /// width of one int.
    /// </summary>
    public static Packet UserGetData()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1547478855 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Channel entry request with no arguments; header plus tag only.
    /// </summary>
    public static Packet UserEnterChannel()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 448491324 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Channel leave request with no arguments. The receiver can tell it from UserEnterChannel only
    /// by its tag.
    /// </summary>
    public static Packet UserLeaveChannel()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 902506353 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Leave-world request with no arguments; header plus tag only.
    /// </summary>
    public static Packet UserLeaveWorld()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1392496704 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Sends one int tutorial value after the tag. The value is written as given, with no range
    /// check here.
    /// </summary>
    public static Packet SetPlayerTutorial ( int tutorial )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 713506595 );
        packet.WriteInt(tutorial);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Room join request. The int room id goes first and the password string second. Readers of the
    /// body must take the fixed-width id before the variable-length string.
    /// </summary>
    public static Packet JoinRoom ( int roomID,  string password )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1144641595 );
        packet.WriteInt(roomID);
        // The password is written as a string after the id. The total length therefore depends on
        // its encoded size and is only known after this write.
        packet.WriteString(password);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Room creation request whose whole body comes from SRoomSettingInfo.Write, so its layout
    /// lives in that type.
    /// </summary>
    public static Packet CreateRoom ( SRoomSettingInfo roomSettingInfo )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 863199977 );
        SRoomSettingInfo.Write( packet, roomSettingInfo );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Sends one int position after the tag, with no bounds check on pos here.
    /// </summary>
    public static Packet SelectPosition ( int pos )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1608266275 );
        packet.WriteInt(pos);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Combat start request, header plus tag only.
    /// </summary>
    public static Packet StartCombat ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 129138260 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Combat end request with no arguments; header plus tag only.
    /// </summary>
    public static Packet EndCombat ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 720204101 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Room leave request, header plus tag only.
    /// </summary>
    public static Packet LeaveRoom ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1911680188 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Kick request carrying one int position. Its body has the same shape as SelectPosition, so
    /// the tag alone decides which action is meant.
    /// </summary>
    public static Packet KickPlayer ( int pos )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 788928285 );
        packet.WriteInt(pos);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the game mode through EGameMode's static Write helper rather than as a raw int. The
    /// wire width of the mode is decided by that helper.
    /// </summary>
    public static Packet SetGameMode ( EGameMode gameMode )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 317937865 );
        EGameMode.Write( packet, gameMode );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Room list request. The int page index goes first, then the search condition through its own
    /// Write helper. The fixed-width page index must stay before the variable part so it sits at a
    /// fixed offset after the tag.
    /// </summary>
    public static Packet GetRoomList ( int pageIdx,  SRoomSearchCondition roomSearchCondition )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1198689421 );
        packet.WriteInt(pageIdx);
        SRoomSearchCondition.Write( packet, roomSearchCondition );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Same search condition as GetRoomList but with no page index before it, so the condition
    /// starts right after the tag.
    /// </summary>
    public static Packet GetRoomIDList ( SRoomSearchCondition roomSearchCondition )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 2089493300 );
        SRoomSearchCondition.Write( packet, roomSearchCondition );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Quick join request. The quick type is written through EQuickType's helper and the int map id
    /// follows it; the map id's offset depends on how wide that helper writes.
    /// </summary>
    public static Packet QuickJoinRoom ( EQuickType quickType,  int mapID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 732154020 );
        EQuickType.Write( packet, quickType );
        packet.WriteInt(mapID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet QuickBot ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 107525560 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request, header plus tag only.
    /// </summary>
    public static Packet TestQuickJoinRoom ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 2039458886 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Cancels quick waiting. It has no arguments and is identified only by its tag.
    /// </summary>
    public static Packet CancleQuickWaiting ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 240181366 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet CallPlayer ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 789396281 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request, paired by name with CallPlayer; the two differ only in their tag
    /// constant.
    /// </summary>
    public static Packet CancleCallPlayer ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 7889169 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Sends a list of room ids through vectorInt.Write. Whatever count and element encoding that
    /// helper uses all falls inside total_len.
    /// </summary>
    public static Packet GetRoomInfoList ( vectorInt roomIDVec )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1609425231 );
        vectorInt.Write( packet, roomIDVec );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request for channel player info; header plus tag only.
    /// </summary>
    public static Packet GetChannelPlayerInfoList ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 590155832 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int room id after the tag.
    /// </summary>
    public static Packet GetRoomPlayerList ( int roomID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 481827806 );
        packet.WriteInt(roomID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Ready request with no arguments.
    /// </summary>
    public static Packet RoomReady ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1903458350 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Cancels the ready state. It has no arguments and differs from RoomReady only by its tag.
    /// </summary>
    public static Packet CancleRoomReady()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 12297078 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes a single bool after the tag. Its width on the wire is whatever Packet.WriteBool uses,
    /// and total_len picks it up through get_used_size.
    /// </summary>
    public static Packet SetIsBusy ( bool isBusy )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1208472851 );
        packet.WriteBool(isBusy);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet VotekickMaster ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1268557836 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Sends a list of map ids through vectorInt.Write, the same helper GetRoomInfoList and
    /// DeleteMail use for their int lists.
    /// </summary>
    public static Packet ChangeMap ( vectorInt mapIDs )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1073979238 );
        vectorInt.Write( packet, mapIDs );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int character id after the tag.
    /// </summary>
    public static Packet GetCharDetailsInfo ( int charID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 10930050 );
        packet.WriteInt(charID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Death report whose body is produced by SDeathInfo.Write.
    /// </summary>
    public static Packet PlayerDeathInfo ( SDeathInfo deathInfo )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1437102695 );
        SDeathInfo.Write( packet, deathInfo );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Game over report with three parts in fixed order: the combat result, then the weapon list,
    /// then the toy list. Each part is written by its own helper onto the same packet. Reordering
    /// them would misalign every later part for the reader.
    /// </summary>
    public static Packet GameOver ( SCombatResult gameResult,  vectorWeaponCombatInfo weaponResult,  vectorToyCombatInfo toyResult )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1274330756 );
        SCombatResult.Write( packet, gameResult );
        vectorWeaponCombatInfo.Write( packet, weaponResult );
        // The last variable-size part. The length computed next covers all three parts, however
        // many entries the two lists hold.
        vectorToyCombatInfo.Write( packet, toyResult );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Leaderboard request. The board type is written through LeaderboardEnum's helper.
    /// </summary>
    public static Packet RequestLeaderboard ( LeaderboardEnum leaderboardtype )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1881764156 );
        LeaderboardEnum.Write( packet, leaderboardtype );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int character id after the tag.
    /// </summary>
    public static Packet VisitHome ( int charID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1052762592 );
        packet.WriteInt(charID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Sends the average ping as an int, exactly as the caller computed it.
    /// </summary>
    public static Packet ReportAveragePlayerPing ( int averagePing )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1826175058 );
        packet.WriteInt(averagePing);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Bag info request with no arguments.
    /// </summary>
    public static Packet RequestBagInfo ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 272573989 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Purchase request whose body comes from SBuyitemInfo.Write.
    /// </summary>
    public static Packet BuyItem ( SBuyitemInfo info )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1490811199 );
        SBuyitemInfo.Write( packet, info );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Gift purchase request. The int character id is written before the SBuyitemInfo fields, so
    /// the purchase data starts four bytes later than in BuyItem, taking WriteInt as four bytes.
    /// </summary>
    public static Packet GiftBuyItem ( int charID,  SBuyitemInfo info )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 122921339 );
        packet.WriteInt(charID);
        SBuyitemInfo.Write( packet, info );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Item sale request. Writes a one-byte bag id, then the uint slot, then the uint count; the
    /// byte bag id keeps the header of the body narrower than an int.
    /// </summary>
    public static Packet SaleItem ( byte bagID,  uint slot,  uint count )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1751587804 );
        packet.WriteByte(bagID);
        packet.WriteUint(slot);
        packet.WriteUint(count);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Split request. Writes the byte bag id, the source slot, the destination slot and the count,
    /// in that order. Slot and dstslot have the same type, so swapping their writes would go
    /// unnoticed at compile time but reverse their meaning.
    /// </summary>
    public static Packet SplitItem ( byte bagID,  uint slot,  uint dstslot,  uint count )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1188638835 );
        packet.WriteByte(bagID);
        packet.WriteUint(slot);
        packet.WriteUint(dstslot);
        packet.WriteUint(count);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Swap request with a byte bag id, then a source and a destination uint slot. The order of the
    /// two slots on the wire is the only thing that tells them apart.
    /// </summary>
    public static Packet SwapItem ( byte bagID,  uint srcslot,  uint desslot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1646794764 );
        packet.WriteByte(bagID);
        packet.WriteUint(srcslot);
        packet.WriteUint(desslot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Delete request carrying the byte bag id and uint slot, the same pair used by UseItem,
    /// RepairItem and OpenTreasureBox.
    /// </summary>
    public static Packet DelItem ( byte bagID,  uint slot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 634009508 );
        packet.WriteByte(bagID);
        packet.WriteUint(slot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Equip request. Writes the byte part, then the byte bag id, then the uint slot.
    /// </summary>
    public static Packet EquipItem ( byte part,  byte bagID,  uint slot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1935524621 );
        packet.WriteByte(part);
        packet.WriteByte(bagID);
        packet.WriteUint(slot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Unequip request. Writes the byte part, then the destination byte bag id, then the
    /// destination uint slot: the same widths as EquipItem but with destination meaning.
    /// </summary>
    public static Packet UnequipItem ( byte part,  byte dstbagID,  uint dstslot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1648921572 );
        packet.WriteByte(part);
        packet.WriteByte(dstbagID);
        packet.WriteUint(dstslot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Home item placement request. Writes the byte part, two ushort coordinates, the byte bag id
    /// and the uint slot. The ushort writes limit each coordinate to 0 to 65535, since the
    /// parameters are already ushort.
    /// </summary>
    public static Packet EquipHomeItem ( byte part,  ushort positionX,  ushort positionY,  byte bagID,  uint slot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1329039432 );
        packet.WriteByte(part);
        // X goes before Y. The reader sees two same-width values with nothing else to tell which
        // axis each belongs to.
        packet.WriteUshort(positionX);
        packet.WriteUshort(positionY);
        packet.WriteByte(bagID);
        packet.WriteUint(slot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Mirrors UnequipItem's layout (byte, byte, uint) under a different tag.
    /// </summary>
    public static Packet UnequipHomeItem ( byte part,  byte dstbagID,  uint dstslot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 934604367 );
        packet.WriteByte(part);
        packet.WriteByte(dstbagID);
        packet.WriteUint(dstslot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Moves a placed home item. Writes the byte part and the two ushort coordinates, the same
    /// prefix as EquipHomeItem but without the bag and slot.
    /// </summary>
    public static Packet SetHomeItemPosition ( byte part,  ushort positionX,  ushort positionY )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1913672015 );
        packet.WriteByte(part);
        packet.WriteUshort(positionX);
        packet.WriteUshort(positionY);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Rent request. Writes two ints (rentID, AddLevel), a byte attribute count, a bool set flag
    /// and a byte days type, in that order. The mix of widths makes the order essential for any
    /// reader of the body.
    /// </summary>
    public static Packet RentItem ( int rentID,  int AddLevel,  byte attributeCount,  bool set,  byte daysType )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1109528794 );
        packet.WriteInt(rentID);
        packet.WriteInt(AddLevel);
        packet.WriteByte(attributeCount);
        packet.WriteBool(set);
        packet.WriteByte(daysType);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Same fields as RentItem, with an int character id added in front. Everything after it sits
    /// one int further into the body.
    /// </summary>
    public static Packet GiftRentItem ( int charID,  int rentID,  int addlevel,  byte attributeCount,  bool set,  byte daysType )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 157099918 );
        packet.WriteInt(charID);
        packet.WriteInt(rentID);
        packet.WriteInt(addlevel);
        packet.WriteByte(attributeCount);
        packet.WriteBool(set);
        packet.WriteByte(daysType);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Renew request. Unlike most bag requests here, it writes the bag id and slot as ints rather
    /// than a byte and a uint, and then a byte days type. A reader must use int widths for this
    /// tag.
    /// </summary>
    public static Packet RenewItem ( int bagID,  int slot,  byte daysType )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1013307186 );
        packet.WriteInt(bagID);
        packet.WriteInt(slot);
        packet.WriteByte(daysType);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the byte bag id and uint slot of the box to open.
    /// </summary>
    public static Packet OpenTreasureBox ( byte bagID,  uint slot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 67568148 );
        packet.WriteByte(bagID);
        packet.WriteUint(slot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the uint source slot first and then the byte destination bag id, the reverse of the
    /// byte-then-uint order used by most bag requests.
    /// </summary>
    public static Packet MoveItemFromBox ( uint srcslot,  byte dstbagID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 977038617 );
        packet.WriteUint(srcslot);
        packet.WriteByte(dstbagID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet MoveAllItemFromBox ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 543641264 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request, header plus tag only.
    /// </summary>
    public static Packet CloseTreasureBox ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1741715258 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the uint item slot and then the gem list through vectorSCraftingGeminfo.Write. The
    /// list goes last, so its variable length does not move the slot field.
    /// </summary>
    public static Packet CraftingItem ( uint itemslot,  vectorSCraftingGeminfo gemlist )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 829239897 );
        packet.WriteUint(itemslot);
        vectorSCraftingGeminfo.Write( packet, gemlist );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Sends only the gem list; there is no slot in front of it.
    /// </summary>
    public static Packet CraftingWing ( vectorSCraftingGeminfo gemlist )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1971990335 );
        vectorSCraftingGeminfo.Write( packet, gemlist );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes an int epic id before the gem list, as CraftingItem does with its slot but using a
    /// signed int.
    /// </summary>
    public static Packet CraftingEpic ( int epicID,  vectorSCraftingGeminfo gemlist )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1931644165 );
        packet.WriteInt(epicID);
        vectorSCraftingGeminfo.Write( packet, gemlist );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Same layout as CraftingItem (uint slot, then gem list); only the tag differs.
    /// </summary>
    public static Packet UnbindItem ( uint itemslot,  vectorSCraftingGeminfo gemlist )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1519867761 );
        packet.WriteUint(itemslot);
        vectorSCraftingGeminfo.Write( packet, gemlist );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Same uint-slot-plus-gem-list layout as CraftingItem and UnbindItem, told apart by its tag.
    /// </summary>
    public static Packet EnchantingItem ( uint itemslot,  vectorSCraftingGeminfo gemlist )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1491191066 );
        packet.WriteUint(itemslot);
        vectorSCraftingGeminfo.Write( packet, gemlist );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument reward request.
    /// </summary>
    public static Packet RequestDailyLoginReward ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 167565888 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int map id after the tag.
    /// </summary>
    public static Packet UnlockMapCDTime ( int mapID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1393853548 );
        packet.WriteInt(mapID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the byte bag id and uint slot of the item to use.
    /// </summary>
    public static Packet UseItem ( byte bagID,  uint slot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1164095360 );
        packet.WriteByte(bagID);
        packet.WriteUint(slot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the byte bag id, the uint slot, the uint count and then an int decompose id. The last
    /// field is signed while the two before it are unsigned.
    /// </summary>
    public static Packet DecomposeGem ( byte bagID,  uint slot,  uint count,  int decomposeID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1642728744 );
        packet.WriteByte(bagID);
        packet.WriteUint(slot);
        packet.WriteUint(count);
        packet.WriteInt(decomposeID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the byte bag id and uint slot.
    /// </summary>
    public static Packet DecomposeArmor ( byte bagID,  uint slot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1259852448 );
        packet.WriteByte(bagID);
        packet.WriteUint(slot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the byte bag id and the uint count.
    /// </summary>
    public static Packet ExtendBag ( byte bagID,  uint count )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1960305304 );
        packet.WriteByte(bagID);
        packet.WriteUint(count);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes two uint slots, the weapon first and the skin second, with no bag id.
    /// </summary>
    public static Packet ChangeItemSkin ( uint weaponslot,  uint skinslot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1165546618 );
        packet.WriteUint(weaponslot);
        packet.WriteUint(skinslot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the int item id and then the uint count.
    /// </summary>
    public static Packet BuyGuildItem ( int itemID,  uint count )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 673034766 );
        packet.WriteInt(itemID);
        packet.WriteUint(count);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the byte bag id and uint slot of the item to repair.
    /// </summary>
    public static Packet RepairItem ( byte bagID,  uint slot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 215294666 );
        packet.WriteByte(bagID);
        packet.WriteUint(slot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet RepairEquipBag ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 786437707 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Chat request. Writes the chat type through EChatType's helper, then the target name string,
    /// the int item id and the message string. The item id's position depends on the encoded length
    /// of targetName before it.
    /// </summary>
    public static Packet ChatRequest ( EChatType chatType,  string targetName,  int itemID,  string chatMsg )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 657265013 );
        EChatType.Write( packet, chatType );
        packet.WriteString(targetName);
        packet.WriteInt(itemID);
        // The message is written last, so its variable length only affects total_len and no later
        // field's offset.
        packet.WriteString(chatMsg);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes one bool after the tag.
    /// </summary>
    public static Packet SetLobbyChat ( bool isNeed )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 2141896898 );
        packet.WriteBool(isNeed);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Friend request addressed by nickname string rather than by id.
    /// </summary>
    public static Packet AddFriend ( string nickname )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1130133733 );
        packet.WriteString(nickname);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int character id. Removal goes by id, while AddFriend goes by name.
    /// </summary>
    public static Packet DelFriend ( int characterID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 730523803 );
        packet.WriteInt(characterID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet RequestRelationInfo ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1116611655 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Same single-string layout as AddFriend under a different tag.
    /// </summary>
    public static Packet AddBlack ( string nickname )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1669384052 );
        packet.WriteString(nickname);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Same single-int layout as DelFriend under a different tag.
    /// </summary>
    public static Packet DelBlack ( int characterID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1518796550 );
        packet.WriteInt(characterID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the bool toFriend before the int character id.
    /// </summary>
    public static Packet ChangeRelation ( bool toFriend,  int characterID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1945793914 );
        packet.WriteBool(toFriend);
        packet.WriteInt(characterID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Mail request. The mail fields come from SMailInfo.Write, followed by the item positions from
    /// vectorItemPos.Write. The item list follows the mail's variable-size fields, so it has no
    /// fixed offset.
    /// </summary>
    public static Packet SendMail ( SMailInfo mailInfo,  vectorItemPos itemPosVec )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 556837537 );
        SMailInfo.Write( packet, mailInfo );
        vectorItemPos.Write( packet, itemPosVec );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Sends the mail ids as a vectorInt, so several mails go in one request.
    /// </summary>
    public static Packet DeleteMail ( vectorInt mailIDVec )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1464662328 );
        vectorInt.Write( packet, mailIDVec );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int mail id.
    /// </summary>
    public static Packet OpenMail ( int mailID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1596511463 );
        packet.WriteInt(mailID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int mail id, the same shape as OpenMail under a different tag.
    /// </summary>
    public static Packet GetMailMoney ( int mailID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1700613745 );
        packet.WriteInt(mailID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the int mail id, then the int item slot id.
    /// </summary>
    public static Packet GetMailItem ( int mailID,  int itemSlotID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 430292182 );
        packet.WriteInt(mailID);
        packet.WriteInt(itemSlotID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Market sale request. The bag id is written as a short here, unlike the byte used by most bag
    /// requests. Then come the uint slot, the byte destination slot, the money type, the uint min
    /// and max prices, and the timeout type.
    /// </summary>
    public static Packet SellToMarket ( short srcBagID,  uint srcSlot,  byte destSlot,  EMoneyType moneyType, uint minPrice, uint maxPrice,  EMarketTime timeoutType )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1470027067 );
        packet.WriteShort(srcBagID);
        packet.WriteUint(srcSlot);
        packet.WriteByte(destSlot);
        EMoneyType.Write( packet, moneyType );
        // Min goes before max. Both are uint, so only their order tells them apart on the wire.
        packet.WriteUint(minPrice);
        packet.WriteUint(maxPrice);
        EMarketTime.Write( packet, timeoutType );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes one byte slot id.
    /// </summary>
    public static Packet CancelMarketSell ( byte slotID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 54591474 );
        packet.WriteByte(slotID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes one byte slot.
    /// </summary>
    public static Packet MoveToBag ( byte slot )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 759715934 );
        packet.WriteByte(slot);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes three ints: seller id, slot id and price. The slot and price are signed ints here,
    /// while SellToMarket's prices are uint.
    /// </summary>
    public static Packet BuyMarketItem ( int sellerID,  int slotID,  int price )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1867801939 );
        packet.WriteInt(sellerID);
        packet.WriteInt(slotID);
        packet.WriteInt(price);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Search request whose body comes from SMarketSearch.Write.
    /// </summary>
    public static Packet SearchMarketItems ( SMarketSearch searchCondition )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 508516382 );
        SMarketSearch.Write( packet, searchCondition );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes one bool choosing the page direction.
    /// </summary>
    public static Packet SearchMarketPage ( bool isNextPage )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 806156873 );
        packet.WriteBool(isNextPage);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Money sale request. EMoneyType is written twice: first the type of money being sold, after
    /// it the uint amount and byte destination slot, then the type of payment, the uint price and
    /// the timeout. The two money types are told apart only by their position.
    /// </summary>
    public static Packet SellMoneyToMarket ( EMoneyType itemmoneyType, uint itemCount,  byte destSlot,  EMoneyType moneyType, uint price,  EMarketTime timeoutType )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1706855483 );
        EMoneyType.Write( packet, itemmoneyType );
        packet.WriteUint(itemCount);
        packet.WriteByte(destSlot);
        // Second money type write: the currency to be paid. Moving it before itemCount would make
        // the reader take the two money types the wrong way round.
        EMoneyType.Write( packet, moneyType );
        packet.WriteUint(price);
        EMarketTime.Write( packet, timeoutType );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes one byte slot id, the same layout as CancelMarketSell under a different tag.
    /// </summary>
    public static Packet CancelMarketSellMoney ( byte slotID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 378756686 );
        packet.WriteByte(slotID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes two ints, seller id then slot id, with no price, unlike BuyMarketItem.
    /// </summary>
    public static Packet BuyMarkeMoney ( int sellerID,  int slotID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1205047764 );
        packet.WriteInt(sellerID);
        packet.WriteInt(slotID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Search request whose body comes from SMarketMoneySearch.Write.
    /// </summary>
    public static Packet SearchMarketMoneys ( SMarketMoneySearch searchCondition )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 437869377 );
        SMarketMoneySearch.Write( packet, searchCondition );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes one bool; the same shape as SearchMarketPage under a different tag.
    /// </summary>
    public static Packet SearchMarketMoneyPage ( bool isNextPage )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 131583149 );
        packet.WriteBool(isNextPage);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet RequestCurrentActivity ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1767137943 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int id.
    /// </summary>
    public static Packet RequestActivityResult ( int ID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1525436297 );
        packet.WriteInt(ID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int id.
    /// </summary>
    public static Packet GetDayMissionReward ( int ID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 868321263 );
        packet.WriteInt(ID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int id.
    /// </summary>
    public static Packet ChangeDayMission ( int ID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 2049161898 );
        packet.WriteInt(ID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int id after the tag.
    /// </summary>
    public static Packet ChangeMissionNewState ( int ID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 4018739 );
        packet.WriteInt(ID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Guild creation request. Writes the name string, the int badge and the introduction string.
    /// The badge's offset depends on the encoded name length.
    /// </summary>
    public static Packet CreateGuild ( string guildname,  int guildbadge, string introduction )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 331417357 );
        packet.WriteString(guildname);
        packet.WriteInt(guildbadge);
        packet.WriteString(introduction);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes two ints, the start position and then the length.
    /// </summary>
    public static Packet GetAllGuildInfo ( int startpos,  int length )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 229064360 );
        packet.WriteInt(startpos);
        packet.WriteInt(length);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes one string of board content.
    /// </summary>
    public static Packet ChangeGuildBoard ( string content )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 268780041 );
        packet.WriteString(content);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the int guild id, then the bool forced flag.
    /// </summary>
    public static Packet ApplyGuild ( int guildID,  bool forced )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 509127639 );
        packet.WriteInt(guildID);
        packet.WriteBool(forced);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the int character id, then the bool agree flag.
    /// </summary>
    public static Packet ApproveGuild ( int charID,  bool agree )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1399808276 );
        packet.WriteInt(charID);
        packet.WriteBool(agree);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int character id.
    /// </summary>
    public static Packet KickGuild ( int charID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1195461619 );
        packet.WriteInt(charID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet QuitGuild ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 172244062 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request, header plus tag only.
    /// </summary>
    public static Packet DismissGuild ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 887643751 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the int character id, then the int privilege.
    /// </summary>
    public static Packet AppointGuildPrivilege ( int charID,  int privilege )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1655781033 );
        packet.WriteInt(charID);
        packet.WriteInt(privilege);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Same two-int layout as AppointGuildPrivilege under a different tag.
    /// </summary>
    public static Packet DismissGuildPrivilege ( int charID,  int privilege )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 922382162 );
        packet.WriteInt(charID);
        packet.WriteInt(privilege);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int character id.
    /// </summary>
    public static Packet HandoverGuildLeader ( int charID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 648045107 );
        packet.WriteInt(charID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int guild id.
    /// </summary>
    public static Packet GetGuildInfo ( int guildID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 831294021 );
        packet.WriteInt(guildID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int guild id.
    /// </summary>
    public static Packet GetGuildMemberInfo ( int guildID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1517976779 );
        packet.WriteInt(guildID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int guild id.
    /// </summary>
    public static Packet GetGuildApplyInfo ( int guildID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 2043095849 );
        packet.WriteInt(guildID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet GetGuildLeaderboardInfos ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1985047611 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int guild id. It shares its layout with the three guild queries above and
    /// differs only by tag.
    /// </summary>
    public static Packet GetGuildDetailInfo ( int guildID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 2076400810 );
        packet.WriteInt(guildID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int item id.
    /// </summary>
    public static Packet UnlockGuildItem ( int itemID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1530586144 );
        packet.WriteInt(itemID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int ability id.
    /// </summary>
    public static Packet UnlockGuildAbility ( int abilityID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 819189937 );
        packet.WriteInt(abilityID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int map id.
    /// </summary>
    public static Packet UnlockGuildPvEMap ( int mapID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 506331002 );
        packet.WriteInt(mapID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int step value.
    /// </summary>
    public static Packet TutorialComplete ( int step )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1186001681 );
        packet.WriteInt(step);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int tournament id.
    /// </summary>
    public static Packet JoinTournament ( int tournamentID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1942423469 );
        packet.WriteInt(tournamentID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet LeaveTournament ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 518816774 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Team creation request whose body comes from STeamSettingInfo.Write.
    /// </summary>
    public static Packet CreateTeam ( STeamSettingInfo teamSetting )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 867522715 );
        STeamSettingInfo.Write( packet, teamSetting );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet LeaveTeam ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1916002926 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request, header plus tag only.
    /// </summary>
    public static Packet GetTeamList ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1711789535 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Writes the int team id, then the password string, the same layout as JoinRoom under a
    /// different tag.
    /// </summary>
    public static Packet JoinTeam ( int teamID,  string password )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1148964333 );
        packet.WriteInt(teamID);
        packet.WriteString(password);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int index.
    /// </summary>
    public static Packet KickTeamMember ( int index )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 452121043 );
        packet.WriteInt(index);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Carries one int explore id.
    /// </summary>
    public static Packet JoinExplore ( int exploreID )
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 688069655 );
        packet.WriteInt(exploreID);
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// No-argument request; header plus tag only.
    /// </summary>
    public static Packet LeaveExplore ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 1858360114 );
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }
    
    /// <summary>
    /// Heartbeat request with an empty body. Like every other no-argument request here, it is 10
    /// bytes in total, taking WriteInt as four bytes and WriteShort as two, with a stored length of
    /// 4.
    /// </summary>
    public static Packet Heartbeat ()
    {
        // 一个封包
        Packet packet = new Packet();
        // 封包 长度
        int total_len = 0;
        packet.WriteInt( total_len ); 
        short crc = 0;
        packet.WriteShort( crc );
        packet.WriteInt( 688622430 );
        // Same length step as every method above: everything past the 6 header bytes, which here
        // is only the tag.
        total_len  = packet.get_used_size() - 6;
        packet.Patch( total_len, 0 );
        return packet;
    }

};
