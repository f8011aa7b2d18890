/*
 * Builds and decodes the battle messages exchanged with a server, and serializes the room and
 * game-setting records that travel alongside them. Each message is named by an int method id in
 * ProtocolBattle_METHOD. ProtocolBattle_SendRequest turns client actions into Packets: a header,
 * then the method id, then the fields in a fixed order. ProtocolBattle_ReceiveCallback.Parse reads
 * a method id from an incoming Packet, decodes that message's fields in its own fixed order and
 * passes them to one ProtocolBattle_ICallbackReceiver method. The record classes below pair a
 * static Write with a static Read that use the same field order, and the list classes put an int
 * count before their items.
 */
using System.Collections;
using System;

//////////////////////////////////////////////////// 以下都是包结构定义 ////////////////////////////////////////////////////
public class ProtocolBattle_METHOD
{
	/// <summary>
	/// Each constant is the numeric id sent on the wire for one message, with the message name in
	/// the trailing comment; both the request builders and the Parse switch use these ids, and
	/// because the switch uses them as case labels they must stay distinct compile-time constants.
	/// </summary>
	public const int uMethodID_AgentAPChange = 29226090; //"AgentAPChange"
	public const int uMethodID_AgentAddBuffer = 193562086; //"AgentAddBuffer"
	public const int uMethodID_AgentEnterWorld = 1670094853; //"AgentEnterWorld"
	public const int uMethodID_AgentGhostAction = 1257534002; //"AgentGhostAction"
	public const int uMethodID_AgentHPChange = 1166423223; //"AgentHPChange"
	public const int uMethodID_AgentInGameAchievement = 1457188373; //"AgentInGameAchievement"
	public const int uMethodID_AgentInfo = 1237331805; //"AgentInfo"
	public const int uMethodID_AgentJump = 1239700941; //"AgentJump"
	public const int uMethodID_AgentPosition = 523986860; //"AgentPosition"
	public const int uMethodID_AgentRemoveBuffer = 1782898791; //"AgentRemoveBuffer"
	public const int uMethodID_AgentSelectWeapon = 2093606887; //"AgentSelectWeapon"
	public const int uMethodID_AgentSetActive = 1538644969; //"AgentSetActive"
	public const int uMethodID_AgentSetShootAngle = 1354376523; //"AgentSetShootAngle"
	public const int uMethodID_AgentShoot = 1813374436; //"AgentShoot"
	public const int uMethodID_AgentSkip = 1259761626; //"AgentSkip"
	public const int uMethodID_AgentSpeak = 1831185711; //"AgentSpeak"
	public const int uMethodID_AgentStartCharging = 176163200; //"AgentStartCharging"
	public const int uMethodID_AgentSwitchDirection = 2136118244; //"AgentSwitchDirection"
	public const int uMethodID_AgentTrainingWeapon = 1944617193; //"AgentTrainingWeapon"
	public const int uMethodID_AgentTryMove = 986123657; //"AgentTryMove"
	public const int uMethodID_AgentTryShoot = 2084324375; //"AgentTryShoot"
	public const int uMethodID_AgentTrySwitchWeapon = 323460116; //"AgentTrySwitchWeapon"
	public const int uMethodID_AgentTryUseCard = 647080627; //"AgentTryUseCard"
	public const int uMethodID_AgentTryUseCardPosition = 1039384100; //"AgentTryUseCardPosition"
	public const int uMethodID_AgentTutorialState = 1451756936; //"AgentTutorialState"
	public const int uMethodID_AgentUpdateInfo = 1906429066; //"AgentUpdateInfo"
	public const int uMethodID_AgentUseCard = 177275368; //"AgentUseCard"
	public const int uMethodID_BulletExplode = 1197332445; //"BulletExplode"
	public const int uMethodID_BulletPosition = 179164181; //"BulletPosition"
	public const int uMethodID_ExplodeParams = 1215057557; //"ExplodeParams"
	public const int uMethodID_GameFinish = 2127622111; //"GameFinish"
	public const int uMethodID_GroundObjectDestroy = 1470294958; //"GroundObjectDestroy"
	public const int uMethodID_GroundObjectEnter = 1187667272; //"GroundObjectEnter"
	public const int uMethodID_GroundObjectPosition = 1061806045; //"GroundObjectPosition"
	public const int uMethodID_ImReady = 1153473809; //"ImReady"
	public const int uMethodID_NewRound = 1819757972; //"NewRound"
	public const int uMethodID_NextPlayer = 1810178122; //"NextPlayer"
	public const int uMethodID_RotateShootAngle = 1943810549; //"RotateShootAngle"
	public const int uMethodID_SetCurrentPlayer = 1385112302; //"SetCurrentPlayer"
	public const int uMethodID_StartCharging = 1525100193; //"StartCharging"
	public const int uMethodID_StartIntroduction = 911557190; //"StartIntroduction"
	public const int uMethodID_TeamGetExperience = 845629989; //"TeamGetExperience"
	public const int uMethodID_TryGhostAction = 918629456; //"TryGhostAction"
	public const int uMethodID_WeatherChange = 1262321322; //"WeatherChange"
}

/// <summary>
/// Every builder here follows the same pattern: reserve an int, write a zero short, write the
/// method id, append the arguments in order, then patch the reserved int with a size computed from
/// the packet's used size.
/// </summary>
public class ProtocolBattle_SendRequest
{
	/// <summary>
	/// Sends only the header and the method id, with no payload.
	/// </summary>
	public static Packet ImReady()
	{
		Packet pak = new Packet();
		// Placeholder for the size, written first so that Patch can fill it in once the whole body
		// has been written.
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		// This short is always written as 0 by these builders.
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		// The method id comes right after the header; Parse on the receiving side reads it as the
		// first int.
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_ImReady);
		// The stored size is the used size minus 6, which leaves out the int placeholder and the
		// short if they take four and two bytes; for ImReady that would be 4 + 2 + 4 = 10 bytes
		// used and a stored size of 4, just the method id.
		pak_ptr_0 = pak.get_used_size() - 6;
		// Patch receives the computed size and 0, the position of the placeholder written first;
		// this must run after the last field is written or the size would miss that field.
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// The payload is one signed byte; a direction outside -128..127 cannot be passed, since the
	/// parameter is already an sbyte.
	/// </summary>
	public static Packet AgentSwitchDirection(sbyte Direction)
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_AgentSwitchDirection);
		pak.WriteInt8(Direction);

		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// Sends a card slot as one signed byte after the method id.
	/// </summary>
	public static Packet AgentTryUseCard(sbyte CardIndex)
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_AgentTryUseCard);
		pak.WriteInt8(CardIndex);

		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// Payload order is Time, then Position.x, then Position.y, three floats; the reader on the
	/// other side must take them in exactly this order.
	/// </summary>
	public static Packet AgentJump(float Time, UnityEngine.Vector2 Position)
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_AgentJump);
		pak.WriteFloat(Time);
		pak.WriteFloat(Position.x);
		pak.WriteFloat(Position.y);

		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// Writes five floats: position x and y, direction x and y, then Power.
	/// </summary>
	public static Packet AgentTryShoot(UnityEngine.Vector2 Position, UnityEngine.Vector2 Direction, float Power)
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_AgentTryShoot);
		pak.WriteFloat(Position.x);
		pak.WriteFloat(Position.y);
		pak.WriteFloat(Direction.x);
		pak.WriteFloat(Direction.y);
		// Power goes out as a float here, while the AgentShoot message that Parse decodes carries
		// Power as a single byte.
		pak.WriteFloat(Power);

		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// No arguments, so the packet holds only the header and the method id.
	/// </summary>
	public static Packet AgentTrySwitchWeapon()
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_AgentTrySwitchWeapon);
		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// Like AgentTrySwitchWeapon, the packet carries no fields after the method id.
	/// </summary>
	public static Packet AgentSkip()
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_AgentSkip);
		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// The card index byte comes before the two position floats; swapping that order would shift
	/// every field the reader takes.
	/// </summary>
	public static Packet AgentTryUseCardPosition(sbyte CardIndex, UnityEngine.Vector2 Position)
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_AgentTryUseCardPosition);
		pak.WriteInt8(CardIndex);
		pak.WriteFloat(Position.x);
		pak.WriteFloat(Position.y);

		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// Position comes first here and the signed MoveState byte last, the opposite of
	/// AgentTryUseCardPosition where the byte leads.
	/// </summary>
	public static Packet AgentTryMove(UnityEngine.Vector2 Position, sbyte MoveState)
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_AgentTryMove);
		pak.WriteFloat(Position.x);
		pak.WriteFloat(Position.y);
		pak.WriteInt8(MoveState);

		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// Header and method id only.
	/// </summary>
	public static Packet StartCharging()
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_StartCharging);
		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// Sends a single float angle after the method id.
	/// </summary>
	public static Packet RotateShootAngle(float angle)
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_RotateShootAngle);
		pak.WriteFloat(angle);

		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// Writes position x, position y and angleY as floats, then ActionID as an unsigned byte, in
	/// that order.
	/// </summary>
	public static Packet TryGhostAction(UnityEngine.Vector2 Position, float angleY, byte ActionID)
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_TryGhostAction);
		pak.WriteFloat(Position.x);
		pak.WriteFloat(Position.y);
		pak.WriteFloat(angleY);
		// WriteByte takes an unsigned byte, so ActionID covers 0..255, unlike the sbyte fields
		// written with WriteInt8.
		pak.WriteByte(ActionID);

		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// Sends the weapon index as one unsigned byte.
	/// </summary>
	public static Packet AgentTrainingWeapon(byte WeaponIndex)
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_AgentTrainingWeapon);
		pak.WriteByte(WeaponIndex);

		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}

	/// <summary>
	/// Sends the tutorial state as one unsigned byte.
	/// </summary>
	public static Packet AgentTutorialState(byte State)
	{
		Packet pak = new Packet();
		int pak_ptr_0 = 0;
		pak.WriteInt(pak_ptr_0);
		short pak_id_0 = 0;
		pak.WriteShort(pak_id_0);
		pak.WriteInt(ProtocolBattle_METHOD.uMethodID_AgentTutorialState);
		pak.WriteByte(State);

		pak_ptr_0 = pak.get_used_size() - 6;
		pak.Patch(pak_ptr_0, 0);
		return pak;
	}
}

/// <summary>
/// Each private __parse__ method reads its message's fields from the packet in the order the sender
/// wrote them and then calls the receiver method of the same name once; Parse picks which one runs
/// from the method id.
/// </summary>
public sealed class ProtocolBattle_ReceiveCallback
{
	/// <summary>
	/// Reads, in order, a ushort id, two position floats, two signed bytes, a string, an unsigned
	/// weapon byte and an int head value before calling the receiver.
	/// </summary>
	private static void __parse__On_AgentEnterWorld(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		UnityEngine.Vector2 Position = new UnityEngine.Vector2();
		Position.x = ins.ReadFloat();
		Position.y = ins.ReadFloat();
		sbyte MotionState = ins.ReadInt8();
		sbyte Direction = ins.ReadInt8();
		// The string sits between fixed-size fields, so WeaponIndex and AgentHead can only be read
		// once ReadString has consumed the whole string.
		string AgentName = ins.ReadString();
		byte WeaponIndex = ins.ReadByte();
		int AgentHead = ins.ReadInt();
		receiver.On_AgentEnterWorld(AgentID, Position, MotionState, Direction, AgentName, WeaponIndex, AgentHead);
	}

	/// <summary>
	/// Reads id, state byte, HP and AP as ushorts, Kill and Pass as ints, and a float Time.
	/// </summary>
	private static void __parse__On_AgentInfo(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		byte AgentState = ins.ReadByte();
		UInt16 HP = ins.ReadUshort();
		UInt16 AP = ins.ReadUshort();
		int Kill = ins.ReadInt();
		int Pass = ins.ReadInt();
		float Time = ins.ReadFloat();
		receiver.On_AgentInfo(AgentID, AgentState, HP, AP, Kill, Pass, Time);
	}

	/// <summary>
	/// WeaponIndex is read as a signed byte here, while AgentEnterWorld reads its WeaponIndex with
	/// ReadByte as unsigned.
	/// </summary>
	private static void __parse__On_AgentSelectWeapon(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		sbyte WeaponIndex = ins.ReadInt8();
		receiver.On_AgentSelectWeapon(AgentID, WeaponIndex);
	}

	/// <summary>
	/// This message has no fields, so the receiver is called without reading anything more from the
	/// packet.
	/// </summary>
	private static void __parse__On_StartIntroduction(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		receiver.On_StartIntroduction();
	}

	/// <summary>
	/// Reads the agent id, two position floats and a signed motion state byte.
	/// </summary>
	private static void __parse__On_AgentPosition(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		UnityEngine.Vector2 Position = new UnityEngine.Vector2();
		Position.x = ins.ReadFloat();
		Position.y = ins.ReadFloat();
		sbyte MotionState = ins.ReadInt8();
		receiver.On_AgentPosition(AgentID, Position, MotionState);
	}

	/// <summary>
	/// Carries only the ushort id of an agent.
	/// </summary>
	private static void __parse__On_NewRound(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		receiver.On_NewRound(AgentID);
	}

	/// <summary>
	/// Carries only a float time value.
	/// </summary>
	private static void __parse__On_NextPlayer(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		float Time = ins.ReadFloat();
		receiver.On_NextPlayer(Time);
	}

	private static void __parse__On_SetCurrentPlayer(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		receiver.On_SetCurrentPlayer(AgentID);
	}

	/// <summary>
	/// Value is a signed Int16, so it can be negative, while Rest is read as an unsigned UInt16
	/// with range 0..65535.
	/// </summary>
	private static void __parse__On_AgentHPChange(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		Int16 Value = ins.ReadShort();
		UInt16 Rest = ins.ReadUshort();
		sbyte ChangeType = ins.ReadInt8();
		receiver.On_AgentHPChange(AgentID, Value, Rest, ChangeType);
	}

	/// <summary>
	/// Rest is read here as a signed Int16, whereas AgentInfo reads AP as an unsigned UInt16.
	/// </summary>
	private static void __parse__On_AgentAPChange(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		Int16 Rest = ins.ReadShort();
		receiver.On_AgentAPChange(AgentID, Rest);
	}

	/// <summary>
	/// Reads id, position x and y, direction x and y, then Power and Range as unsigned bytes and
	/// time as a ushort.
	/// </summary>
	private static void __parse__On_AgentShoot(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		UnityEngine.Vector2 Position = new UnityEngine.Vector2();
		Position.x = ins.ReadFloat();
		Position.y = ins.ReadFloat();
		UnityEngine.Vector2 Direction = new UnityEngine.Vector2();
		Direction.x = ins.ReadFloat();
		Direction.y = ins.ReadFloat();
		// Power arrives as a byte in 0..255, not as the float that AgentTryShoot sends.
		byte Power = ins.ReadByte();
		byte Range = ins.ReadByte();
		UInt16 time = ins.ReadUshort();
		receiver.On_AgentShoot(AgentID, Position, Direction, Power, Range, time);
	}

	/// <summary>
	/// Reads id and then two signed bytes, the card id and the card position.
	/// </summary>
	private static void __parse__On_AgentUseCard(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		sbyte CardID = ins.ReadInt8();
		sbyte CardPosition = ins.ReadInt8();
		receiver.On_AgentUseCard(AgentID, CardID, CardPosition);
	}

	/// <summary>
	/// Reads a ushort bullet id, two position floats and a float velocity.
	/// </summary>
	private static void __parse__On_BulletPosition(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 BulletID = ins.ReadUshort();
		UnityEngine.Vector2 Position = new UnityEngine.Vector2();
		Position.x = ins.ReadFloat();
		Position.y = ins.ReadFloat();
		float Velocity = ins.ReadFloat();
		receiver.On_BulletPosition(BulletID, Position, Velocity);
	}

	/// <summary>
	/// Reads a ushort bullet id and two position floats.
	/// </summary>
	private static void __parse__On_BulletExplode(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 BulletID = ins.ReadUshort();
		UnityEngine.Vector2 Position = new UnityEngine.Vector2();
		Position.x = ins.ReadFloat();
		Position.y = ins.ReadFloat();
		receiver.On_BulletExplode(BulletID, Position);
	}

	/// <summary>
	/// Reads the centre floats, a signed power byte, and then a float list through
	/// vectorFloat.Read, which must come last because it follows the power byte on the wire.
	/// </summary>
	private static void __parse__On_ExplodeParams(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UnityEngine.Vector2 Center = new UnityEngine.Vector2();
		Center.x = ins.ReadFloat();
		Center.y = ins.ReadFloat();
		sbyte ExplodePower = ins.ReadInt8();
		vectorFloat ExplodeRange;
		vectorFloat.Read(ins, out ExplodeRange);
		receiver.On_ExplodeParams(Center, ExplodePower, ExplodeRange);
	}

	/// <summary>
	/// Reads an unsigned state byte, a signed BestAgent byte and an int time.
	/// </summary>
	private static void __parse__On_GameFinish(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		byte State = ins.ReadByte();
		sbyte BestAgent = ins.ReadInt8();
		int time = ins.ReadInt();
		receiver.On_GameFinish(State, BestAgent, time);
	}

	/// <summary>
	/// Reads a type byte, an int value and a reason byte, in that order.
	/// </summary>
	private static void __parse__On_TeamGetExperience(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		byte ExpType = ins.ReadByte();
		int ExpVal = ins.ReadInt();
		byte ExpReason = ins.ReadByte();
		receiver.On_TeamGetExperience(ExpType, ExpVal, ExpReason);
	}

	/// <summary>
	/// The object type byte comes between the id and the position, and the velocity float sits
	/// between the position and the target floats.
	/// </summary>
	private static void __parse__On_GroundObjectEnter(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 ObjectID = ins.ReadUshort();
		sbyte ObjectType = ins.ReadInt8();
		UnityEngine.Vector2 Position = new UnityEngine.Vector2();
		Position.x = ins.ReadFloat();
		Position.y = ins.ReadFloat();
		float Velocity = ins.ReadFloat();
		UnityEngine.Vector2 Target = new UnityEngine.Vector2();
		Target.x = ins.ReadFloat();
		Target.y = ins.ReadFloat();
		receiver.On_GroundObjectEnter(ObjectID, ObjectType, Position, Velocity, Target);
	}

	/// <summary>
	/// Reads the object id and its two position floats.
	/// </summary>
	private static void __parse__On_GroundObjectPosition(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 ObjectID = ins.ReadUshort();
		UnityEngine.Vector2 Position = new UnityEngine.Vector2();
		Position.x = ins.ReadFloat();
		Position.y = ins.ReadFloat();
		receiver.On_GroundObjectPosition(ObjectID, Position);
	}

	/// <summary>
	/// Same layout as GroundObjectPosition plus one unsigned byte at the end.
	/// </summary>
	private static void __parse__On_GroundObjectDestroy(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 ObjectID = ins.ReadUshort();
		UnityEngine.Vector2 Position = new UnityEngine.Vector2();
		Position.x = ins.ReadFloat();
		Position.y = ins.ReadFloat();
		byte DestroyParam = ins.ReadByte();
		receiver.On_GroundObjectDestroy(ObjectID, Position, DestroyParam);
	}

	/// <summary>
	/// Reads the ushort id, a signed buffer id byte and a float time.
	/// </summary>
	private static void __parse__On_AgentAddBuffer(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 id = ins.ReadUshort();
		sbyte bufferID = ins.ReadInt8();
		float time = ins.ReadFloat();
		receiver.On_AgentAddBuffer(id, bufferID, time);
	}

	/// <summary>
	/// Same as AgentAddBuffer without the trailing time float.
	/// </summary>
	private static void __parse__On_AgentRemoveBuffer(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 id = ins.ReadUshort();
		sbyte bufferID = ins.ReadInt8();
		receiver.On_AgentRemoveBuffer(id, bufferID);
	}

	/// <summary>
	/// Reads two signed bytes, weather then wind.
	/// </summary>
	private static void __parse__On_WeatherChange(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		sbyte Weather = ins.ReadInt8();
		sbyte Wind = ins.ReadInt8();
		receiver.On_WeatherChange(Weather, Wind);
	}

	/// <summary>
	/// Reads the ushort id followed by one value through ReadBool.
	/// </summary>
	private static void __parse__On_AgentSetActive(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 id = ins.ReadUshort();
		bool state = ins.ReadBool();
		receiver.On_AgentSetActive(id, state);
	}

	/// <summary>
	/// Carries only the agent id.
	/// </summary>
	private static void __parse__On_AgentStartCharging(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		receiver.On_AgentStartCharging(AgentID);
	}

	/// <summary>
	/// Reads the agent id and one float angle.
	/// </summary>
	private static void __parse__On_AgentSetShootAngle(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		float Angle = ins.ReadFloat();
		receiver.On_AgentSetShootAngle(AgentID, Angle);
	}

	/// <summary>
	/// Reads the agent id and an unsigned achievement byte.
	/// </summary>
	private static void __parse__On_AgentInGameAchievement(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		byte AchievementID = ins.ReadByte();
		receiver.On_AgentInGameAchievement(AgentID, AchievementID);
	}

	/// <summary>
	/// Reads id, two position floats, a float angle and an unsigned action byte, the same field
	/// order TryGhostAction uses after its header.
	/// </summary>
	private static void __parse__On_AgentGhostAction(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		UnityEngine.Vector2 Position = new UnityEngine.Vector2();
		Position.x = ins.ReadFloat();
		Position.y = ins.ReadFloat();
		float angle = ins.ReadFloat();
		byte ActionID = ins.ReadByte();
		receiver.On_AgentGhostAction(AgentID, Position, angle, ActionID);
	}

	/// <summary>
	/// Reads id, an unsigned type byte, an int parameter and a float time.
	/// </summary>
	private static void __parse__On_AgentUpdateInfo(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		byte InfoType = ins.ReadByte();
		int InfoParam = ins.ReadInt();
		float InfoTime = ins.ReadFloat();
		receiver.On_AgentUpdateInfo(AgentID, InfoType, InfoParam, InfoTime);
	}

	/// <summary>
	/// Reads id and then two unsigned bytes, type and id.
	/// </summary>
	private static void __parse__On_AgentSpeak(Packet ins, ProtocolBattle_ICallbackReceiver receiver)
	{
		UInt16 AgentID = ins.ReadUshort();
		byte Type = ins.ReadByte();
		byte ID = ins.ReadByte();
		receiver.On_AgentSpeak(AgentID, Type, ID);
	}

	/// <summary>
	/// Dispatches one incoming message: reads its method id, runs the matching parser and returns
	/// true, or returns false for an id with no case here. The packet must be positioned at the
	/// method id when passed in.
	/// </summary>
	public static bool Parse(ProtocolBattle_ICallbackReceiver receiver, Packet pak)
	{
		int method = 0;
		// The int is consumed even when no case matches, so on a false return the read position
		// has already moved past the id.
		method = pak.ReadInt();
		switch (method)
		{
			case ProtocolBattle_METHOD.uMethodID_AgentEnterWorld: { __parse__On_AgentEnterWorld(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentInfo: { __parse__On_AgentInfo(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentSelectWeapon: { __parse__On_AgentSelectWeapon(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_StartIntroduction: { __parse__On_StartIntroduction(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentPosition: { __parse__On_AgentPosition(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_NewRound: { __parse__On_NewRound(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_NextPlayer: { __parse__On_NextPlayer(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_SetCurrentPlayer: { __parse__On_SetCurrentPlayer(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentHPChange: { __parse__On_AgentHPChange(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentAPChange: { __parse__On_AgentAPChange(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentShoot: { __parse__On_AgentShoot(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentUseCard: { __parse__On_AgentUseCard(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_BulletPosition: { __parse__On_BulletPosition(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_BulletExplode: { __parse__On_BulletExplode(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_ExplodeParams: { __parse__On_ExplodeParams(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_GameFinish: { __parse__On_GameFinish(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_TeamGetExperience: { __parse__On_TeamGetExperience(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_GroundObjectEnter: { __parse__On_GroundObjectEnter(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_GroundObjectPosition: { __parse__On_GroundObjectPosition(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_GroundObjectDestroy: { __parse__On_GroundObjectDestroy(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentAddBuffer: { __parse__On_AgentAddBuffer(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentRemoveBuffer: { __parse__On_AgentRemoveBuffer(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_WeatherChange: { __parse__On_WeatherChange(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentSetActive: { __parse__On_AgentSetActive(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentStartCharging: { __parse__On_AgentStartCharging(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentSetShootAngle: { __parse__On_AgentSetShootAngle(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentInGameAchievement: { __parse__On_AgentInGameAchievement(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentGhostAction: { __parse__On_AgentGhostAction(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentUpdateInfo: { __parse__On_AgentUpdateInfo(pak, receiver); return true; }
			case ProtocolBattle_METHOD.uMethodID_AgentSpeak: { __parse__On_AgentSpeak(pak, receiver); return true; }
			// Ids that are only sent by the client, such as ImReady or AgentTryMove, have no case
			// and land here too.
			default: return false;
		}
	}
}

//////////////////////////////////////////////////// 以下是 消息上下行包结构定义 ////////////////////////////////////////////////////

public class EGameType
{
	/// <summary>
	/// EGameType wraps a plain int; the constants are its known values, and Get and Set expose the
	/// raw int without checking it against them.
	/// </summary>
	public const int eGameType_Single = 0;
	public const int eGameType_Team = 1;
	public const int eGameType_Quick = 2;
	public const int eGameType_Tournament = 3;
	public const int eGameType_DemonRush = 4;
	public const int eGameType_Angel = 5;
	/// <summary>
	/// eGameType_Max equals the number of values from 0 to 5 listed above it.
	/// </summary>
	public const int eGameType_Max = 6;
	/// <summary>
	/// These aliases share values with the main constants: PVP equals eGameType_Team (1) and
	/// TYPE_SHOWDOWN equals eGameType_Single (0).
	/// </summary>
	public const int PVP = eGameType_Team, TYPE_SHOWDOWN = eGameType_Single;


	/// <summary>
	/// A default-constructed instance holds 0, the same value as eGameType_Single.
	/// </summary>
	public EGameType()
	{
		this._value = 0;
	}

	public EGameType(int v)
	{
		_value = v;
	}

	/// <summary>
	/// Serializes the wrapper as one int; it dereferences v, so a null argument throws
	/// NullReferenceException.
	/// </summary>
	public static void Write(Packet ins, EGameType v)
	{
		ins.WriteInt(v._value);
	}

	/// <summary>
	/// Always creates a new instance and fills it with the next int, whatever its value.
	/// </summary>
	public static void Read(Packet os, out EGameType v)
	{
		v = new EGameType();
		v._value = os.ReadInt();
	}

	public int Get()
	{
		return _value;
	}

	public void Set(int v)
	{
		_value = v;
	}

	/// <summary>
	/// Returns the decimal digits of the int, not a constant name; for example 3 gives "3".
	/// </summary>
	public string GetString()
	{
		return _value.ToString();
	}

	private int _value;
}

public class EGameMode
{
	/// <summary>
	/// EGameMode has the same int-wrapper shape as EGameType, and 0 is the default.
	/// </summary>
	public const int eGameMode_PvP = 0;
	public const int eGameMode_PvE = 1;
	public const int eGameMode_Train = 2;
	public const int eGameMode_Both = 3;
	/// <summary>
	/// Several aliases map to one value: TRAINING, MODE_TUTORIAL and storyMode all equal 2, EP and
	/// pve equal 1, FREE equals 0 and MODE_NONE equals 3.
	/// </summary>
	public const int FREE = eGameMode_PvP, EP = eGameMode_PvE, TRAINING = eGameMode_Train, MODE_TUTORIAL = eGameMode_Train, MODE_NONE = eGameMode_Both, pve = eGameMode_PvE, storyMode = eGameMode_Train;


	public EGameMode()
	{
		this._value = 0;
	}

	public EGameMode(int v)
	{
		_value = v;
	}

	public static void Write(Packet ins, EGameMode v)
	{
		ins.WriteInt(v._value);
	}

	public static void Read(Packet os, out EGameMode v)
	{
		v = new EGameMode();
		v._value = os.ReadInt();
	}

	public int Get()
	{
		return _value;
	}

	public void Set(int v)
	{
		_value = v;
	}

	public string GetString()
	{
		return _value.ToString();
	}

	private int _value;
}

/// <summary>
/// The constructor zeroes all four counters, and Write and Read move them as four ints.
/// </summary>
public class SGameRules
{
	public SGameRules()
	{
		kills = 0;
		lives = 0;
		flags = 0;
		heads = 0;
	}

	/// <summary>
	/// Order is kills, lives, flags, heads; Read below must keep the same order or every value
	/// would land in the wrong field.
	/// </summary>
	public static void Write(Packet os, SGameRules v)
	{
		os.WriteInt(v.kills);
		os.WriteInt(v.lives);
		os.WriteInt(v.flags);
		os.WriteInt(v.heads);
	}

	public static void Read(Packet ins, out SGameRules v)
	{
		v = new SGameRules();
		v.kills = ins.ReadInt();
		v.lives = ins.ReadInt();
		v.flags = ins.ReadInt();
		v.heads = ins.ReadInt();
	}

	public int kills;
	public int lives;
	public int flags;
	public int heads;

}

public class EGameSetting
{
	/// <summary>
	/// The values are distinct powers of two, so they can be combined in one int with bitwise OR;
	/// for example Wind | FriendDmg gives 1 + 4 = 5.
	/// </summary>
	public const int eGameSetting_Wind = 1;
	public const int eGameSetting_Item = 2;
	public const int eGameSetting_FriendDmg = 4;
	public const int eGameSetting_Robot = 8;
	public const int eGameSetting_DeadEye = 16;
	/// <summary>
	/// ENABLE_VOICE takes the next bit, 32, while the other aliases reuse existing bits: NO_ENTER
	/// is 1, NO_CHAT 2, NO_SKILL 4 and SNIPE 16.
	/// </summary>
	public const int ENABLE_VOICE = 32, NO_ENTER = eGameSetting_Wind, NO_CHAT = eGameSetting_Item, NO_SKILL = eGameSetting_FriendDmg, SNIPE = eGameSetting_DeadEye;


	public EGameSetting()
	{
		this._value = 0;
	}

	public EGameSetting(int v)
	{
		_value = v;
	}

	public static void Write(Packet ins, EGameSetting v)
	{
		ins.WriteInt(v._value);
	}

	public static void Read(Packet os, out EGameSetting v)
	{
		v = new EGameSetting();
		v._value = os.ReadInt();
	}

	public int Get()
	{
		return _value;
	}

	public void Set(int v)
	{
		_value = v;
	}

	public string GetString()
	{
		return _value.ToString();
	}

	private int _value;
}

/// <summary>
/// EQuickType is another int wrapper with the same Read, Write, Get, Set and GetString behaviour as
/// EGameType.
/// </summary>
public class EQuickType
{
	public const int eQuickType_Single = 0;
	public const int eQuickType_Team = 1;
	public const int eQuickType_PVE = 2;
	public const int eQuickType_Bot = 3;
	public const int eQuickType_Any = 4;
	public const int eQuickType_MapPvE = 5;
	/// <summary>
	/// eQuickType_Max equals the count of the values 0 to 5 above it.
	/// </summary>
	public const int eQuickType_Max = 6;
	/// <summary>
	/// QUICK_QUEST_PVE maps to eQuickType_MapPvE, value 5, not to eQuickType_PVE, value 2.
	/// </summary>
	public const int QUICK_SINGLE = eQuickType_Single, QUICK_TEAMPVP = eQuickType_Team, QUICK_PVE = eQuickType_PVE, QUICK_QUEST_PVE = eQuickType_MapPvE;


	public EQuickType()
	{
		this._value = 0;
	}

	public EQuickType(int v)
	{
		_value = v;
	}

	public static void Write(Packet ins, EQuickType v)
	{
		ins.WriteInt(v._value);
	}

	public static void Read(Packet os, out EQuickType v)
	{
		v = new EQuickType();
		v._value = os.ReadInt();
	}

	public int Get()
	{
		return _value;
	}

	public void Set(int v)
	{
		_value = v;
	}

	public string GetString()
	{
		return _value.ToString();
	}

	private int _value;
}

/// <summary>
/// The full room configuration, written as the two enum wrappers, the max count, the map id list,
/// the name, the money fields, the rules, the password, the level and the setting int.
/// </summary>
public class SRoomSettingInfo 
{
	/// <summary>
	/// Only the scalar fields and strings get defaults here; gameType, gameMode, mapIDs, moneyType
	/// and gameRules stay null until set or filled by Read.
	/// </summary>
	public SRoomSettingInfo()
	{
		maxNum = 4;
		roomName = string.Empty;
		moneyVal = 0;
		password = string.Empty;
		level = 1;
		setting = 7;
	}

	/// <summary>
	/// Each of those reference fields must be set before calling Write, because EGameType.Write,
	/// EGameMode.Write and SGameRules.Write dereference the object they are given.
	/// </summary>
	public static void Write(Packet os, SRoomSettingInfo v)
	{
		EGameType.Write(os, v.gameType);
		EGameMode.Write(os, v.gameMode);
		os.WriteInt(v.maxNum);
		vectorInt.Write(os, v.mapIDs);
		os.WriteString(v.roomName);
		EMoneyType.Write(os, v.moneyType);
		os.WriteInt(v.moneyVal);
		SGameRules.Write(os, v.gameRules);
		os.WriteString(v.password);
		os.WriteInt(v.level);
		os.WriteInt(v.setting);
	}

	/// <summary>
	/// Read creates a fresh instance, so the constructor defaults such as maxNum 4 and level 1 are
	/// overwritten by whatever the packet holds.
	/// </summary>
	public static void Read(Packet ins, out SRoomSettingInfo v)
	{
		v = new SRoomSettingInfo();
		EGameType.Read(ins, out v.gameType);
		EGameMode.Read(ins, out v.gameMode);
		v.maxNum = ins.ReadInt();
		vectorInt.Read(ins, out v.mapIDs);
		v.roomName = ins.ReadString();
		EMoneyType.Read(ins, out v.moneyType);
		v.moneyVal = ins.ReadInt();
		SGameRules.Read(ins, out v.gameRules);
		v.password = ins.ReadString();
		v.level = ins.ReadInt();
		v.setting = ins.ReadInt();
	}

	public EGameType gameType;
	public EGameMode gameMode;
	public int maxNum;
	public vectorInt mapIDs;
	public string roomName = string.Empty;
	public EMoneyType moneyType;
	public int moneyVal;
	public SGameRules gameRules;
	public string password = string.Empty;
	public int level;
	public int setting;

}

/// <summary>
/// ERoomState wraps an int room state with the same int layout as the other wrappers; a default
/// instance holds 0, equal to eRoomState_Idle.
/// </summary>
public class ERoomState
{
	public const int eRoomState_Idle = 0;
	public const int eRoomState_Prepare = 1;
	public const int eRoomState_Calling = 2;
	public const int eRoomState_InGame = 3;
	public const int eRoomState_WaitContinue = 4;
	public const int eRoomState_EndGame = 5;


	public ERoomState()
	{
		this._value = 0;
	}

	public ERoomState(int v)
	{
		_value = v;
	}

	public static void Write(Packet ins, ERoomState v)
	{
		ins.WriteInt(v._value);
	}

	public static void Read(Packet os, out ERoomState v)
	{
		v = new ERoomState();
		v._value = os.ReadInt();
	}

	public int Get()
	{
		return _value;
	}

	public void Set(int v)
	{
		_value = v;
	}

	public string GetString()
	{
		return _value.ToString();
	}

	private int _value;
}

/// <summary>
/// The constructor zeroes only the ping and master fields; roomIndex and curNum start at 0 anyway,
/// but roomState stays null and Write dereferences it through ERoomState.Write.
/// </summary>
public class SRoomChangeInfo
{
	public SRoomChangeInfo()
	{
		averagePing = 0;
		masterPower = 0;
		masterLevel = 0;
	}

	/// <summary>
	/// Layout is the room index int, the state int, one signed byte for curNum, then three ints.
	/// </summary>
	public static void Write(Packet os, SRoomChangeInfo v)
	{
		os.WriteInt(v.roomIndex);
		ERoomState.Write(os, v.roomState);
		// curNum is a single signed byte, so counts above 127 cannot be represented.
		os.WriteInt8(v.curNum);
		os.WriteInt(v.averagePing);
		os.WriteInt(v.masterPower);
		os.WriteInt(v.masterLevel);
	}

	public static void Read(Packet ins, out SRoomChangeInfo v)
	{
		v = new SRoomChangeInfo();
		v.roomIndex = ins.ReadInt();
		ERoomState.Read(ins, out v.roomState);
		v.curNum = ins.ReadInt8();
		v.averagePing = ins.ReadInt();
		v.masterPower = ins.ReadInt();
		v.masterLevel = ins.ReadInt();
	}

	public int roomIndex;
	public ERoomState roomState;
	public sbyte curNum;
	public int averagePing;
	public int masterPower;
	public int masterLevel;
}

/// <summary>
/// An untyped ArrayList whose Write and Read put an int count before the items.
/// </summary>
public class vectorRoomChangeInfos : System.Collections.ArrayList
{
	public static void Write(Packet os, vectorRoomChangeInfos v)
	{
		// The count comes from Count at the moment of writing, so the items that follow must match
		// it.
		os.WriteInt(v.Count);
		// foreach with an explicit SRoomChangeInfo type casts each element, so any other object in
		// the list throws InvalidCastException during Write.
		foreach (SRoomChangeInfo it in v)
		{
			SRoomChangeInfo.Write(os, it);
		}
	}

	public static void Read(Packet ins, out vectorRoomChangeInfos v)
	{
		v = new vectorRoomChangeInfos();
		// A count of zero or a negative count makes the loop run no times and returns an empty
		// list.
		int len0 = ins.ReadInt();
		for (int i_0 = 0; i_0 < len0; i_0++)
		{
			SRoomChangeInfo it;
			SRoomChangeInfo.Read(ins, out it);
			v.Add(it);
		}
	}
}

/// <summary>
/// A room entry that nests an SRoomChangeInfo first and then adds the map list, name, money, size,
/// password, level, mode and setting.
/// </summary>
public class SRoomInfo
{
	public SRoomInfo()
	{
		moneyVal = 0;
		// Only moneyVal and setting get defaults; roomChangeInfo and gameMode stay null until set
		// or read, and Write dereferences both.
		setting = 7;
	}

	public static void Write(Packet os, SRoomInfo v)
	{
		// The nested record is written inline with no count or size, so its exact field layout is
		// part of this record's layout.
		SRoomChangeInfo.Write(os, v.roomChangeInfo);
		vectorInt.Write(os, v.mapIDs);
		os.WriteString(v.roomName);
		EMoneyType.Write(os, v.moneyType);
		os.WriteInt(v.moneyVal);
		// maxNum is one signed byte here, while SRoomSettingInfo writes its maxNum as an int.
		os.WriteInt8(v.maxNum);
		os.WriteString(v.password);
		os.WriteInt(v.minLevel);
		EGameMode.Write(os, v.gameMode);
		os.WriteInt(v.setting);
	}

	public static void Read(Packet ins, out SRoomInfo v)
	{
		v = new SRoomInfo();
		SRoomChangeInfo.Read(ins, out v.roomChangeInfo);
		vectorInt.Read(ins, out v.mapIDs);
		v.roomName = ins.ReadString();
		EMoneyType.Read(ins, out v.moneyType);
		v.moneyVal = ins.ReadInt();
		v.maxNum = ins.ReadInt8();
		v.password = ins.ReadString();
		v.minLevel = ins.ReadInt();
		EGameMode.Read(ins, out v.gameMode);
		v.setting = ins.ReadInt();
	}

	public SRoomChangeInfo roomChangeInfo;
	public vectorInt mapIDs;
	public string roomName = string.Empty;
	public EMoneyType moneyType;
	public int moneyVal;
	public sbyte maxNum;
	public string password = string.Empty;
	public int minLevel;
	public EGameMode gameMode;
	public int setting;
}

/// <summary>
/// Same count-then-items layout as vectorRoomChangeInfos, but holding SRoomInfo entries.
/// </summary>
public class vectorRoomInfos : System.Collections.ArrayList
{
	public static void Write(Packet os, vectorRoomInfos v)
	{
		os.WriteInt(v.Count);
		foreach (SRoomInfo it in v)
		{
			SRoomInfo.Write(os, it);
		}
	}

	public static void Read(Packet ins, out vectorRoomInfos v)
	{
		v = new vectorRoomInfos();
		int len0 = ins.ReadInt();
		for (int i_0 = 0; i_0 < len0; i_0++)
		{
			SRoomInfo it;
			SRoomInfo.Read(ins, out it);
			v.Add(it);
		}
	}
}

/// <summary>
/// A small record with no constructor; mapName starts as string.Empty and the numeric fields start
/// at 0.
/// </summary>
public class SRoomNonChangeInfo
{
	public static void Write(Packet os, SRoomNonChangeInfo v)
	{
		os.WriteInt(v.roomIndex);
		os.WriteString(v.mapName);
		// maxNum is written as one signed byte after the map name string.
		os.WriteInt8(v.maxNum);
	}

	public static void Read(Packet ins, out SRoomNonChangeInfo v)
	{
		v = new SRoomNonChangeInfo();
		v.roomIndex = ins.ReadInt();
		v.mapName = ins.ReadString();
		v.maxNum = ins.ReadInt8();
	}

	public int roomIndex;
	public string mapName = string.Empty;
	public sbyte maxNum;
}
