/*
 * Checks the wire format in both directions. A login request is built and its frame is read back
 * field by field, and a hand-written login reply is parsed into callbacks. RecordingReceiver
 * stands in for the callback interface through DispatchProxy, so each call Parse makes is kept, in
 * order, as a method name with its arguments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

// Records every callback a parser delivers, so a test can see what a frame was read into.
public class RecordingReceiver : DispatchProxy
{
	public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();

	protected override object Invoke(MethodInfo targetMethod, object[] args)
	{
		// Every call made on the proxy arrives here and is appended with its arguments; the result
		// given back is always null.
		Calls.Add(new KeyValuePair<string, object[]>(targetMethod.Name, args));
		return null;
	}

	public static T Create<T>(out RecordingReceiver recorder)
	{
		// The proxy's runtime type derives from RecordingReceiver, so the same object is cast
		// through object to reach Calls.
		T proxy = DispatchProxy.Create<T, RecordingReceiver>();
		recorder = (RecordingReceiver)(object)proxy;
		return proxy;
	}
}

public class WireTests
{
	[Fact]
	public void RequestFrameCarriesLengthCrcIdAndPayload()
	{
		Packet request = ProtocolGame_SendRequest.UserLogin("alice", new EUserType(EUserType.eUserType_Facebook), new EClientType(1), "secret", "tok");
		byte[] frame = request.ToArray();
		Packet reader = new Packet(frame);
		// The leading int counts the bytes after the 6-byte header, which is this 4-byte int plus
		// the 2-byte short read next; a 20-byte frame would carry 14.
		Assert.Equal(frame.Length - 6, reader.ReadInt());
		Assert.Equal(0, reader.ReadShort());
		Assert.Equal(ProtocolGame_METHOD.uMethodID_UserLogin, reader.ReadInt());
		Assert.Equal("alice", reader.ReadString());
		Assert.Equal(EUserType.eUserType_Facebook, reader.ReadInt());
		Assert.Equal(1, reader.ReadInt());
		Assert.Equal("secret", reader.ReadString());
		Assert.Equal("tok", reader.ReadString());
		// Reading ends exactly at the frame's end, so nothing follows the last string.
		Assert.Equal(frame.Length, reader.ReadPos);
	}

	[Fact]
	public void ReplyWrittenWithStructsIsParsedIntoTheSameValues()
	{
		Packet reply = new Packet();
		reply.WriteInt(ProtocolGame_METHOD.uMethodID_UserLoginOK);
		reply.WriteBool(true);
		SAccountInfo account = new SAccountInfo();
		account.userType = new EUserType(EUserType.eUserType_Facebook);
		account.account = "bob";
		account.gold = 1234u;
		SAccountInfo.Write(reply, account);
		vectorCharSimpleData chars = new vectorCharSimpleData();
		SCharacterSimpleData hero = new SCharacterSimpleData();
		hero.ID = 7;
		hero.nickName = "Hero";
		hero.level = 12;
		hero.simpleEquipmentlist = new vectorPlayerSimpleEquipment();
		chars.Add(hero);
		vectorCharSimpleData.Write(reply, chars);

		RecordingReceiver recorder;
		ProtocolGame_ICallbackReceiver receiver = RecordingReceiver.Create<ProtocolGame_ICallbackReceiver>(out recorder);
		// The reply has no header, so Parse starts at the method id and reads the arguments in the
		// order they were written.
		Assert.True(ProtocolGame_ReceiveCallback.Parse(receiver, new Packet(reply.ToArray())));

		// Exactly one callback is made, with the bool, the account and the character list as its
		// three arguments.
		KeyValuePair<string, object[]> call = Assert.Single(recorder.Calls);
		Assert.Equal("On_UserLoginOK", call.Key);
		Assert.Equal(true, call.Value[0]);
		SAccountInfo readAccount = (SAccountInfo)call.Value[1];
		Assert.Equal("bob", readAccount.account);
		Assert.Equal(1234u, readAccount.gold);
		SCharacterSimpleData readHero = (SCharacterSimpleData)Assert.Single((vectorCharSimpleData)call.Value[2]);
		Assert.Equal(7, readHero.ID);
		Assert.Equal("Hero", readHero.nickName);
		Assert.Equal(12, readHero.level);
	}

	[Fact]
	public void UnknownMethodIdIsLeftToTheCaller()
	{
		Packet frame = new Packet();
		frame.WriteInt(12345);
		RecordingReceiver recorder;
		// An id Parse doesn't know makes it return false without any callback.
		Assert.False(ProtocolGame_ReceiveCallback.Parse(RecordingReceiver.Create<ProtocolGame_ICallbackReceiver>(out recorder), frame));
		Assert.Empty(recorder.Calls);
	}
}
