using System;
using System.Text;

/// <summary>
/// Little-endian message buffer of the client protocol. Builders write a zero length, the crc and
/// the method id, then the payload, and Patch the length in at offset 0; received frames are read
/// back from the start. Strings are a ushort byte count followed by UTF-8 bytes; null writes as "".
/// </summary>
public class Packet
{
	private byte[] m_Buffer;
	private int m_Used;
	private int m_ReadPos;

	public Packet()
	{
		m_Buffer = new byte[64];
	}

	public Packet(byte[] data) : this(data, data.Length)
	{
	}

	public Packet(byte[] data, int size)
	{
		m_Buffer = new byte[Math.Max(size, 1)];
		// This throws when size exceeds data.Length. The bytes are copied, so later changes to
		// data do not reach the packet.
		Buffer.BlockCopy(data, 0, m_Buffer, 0, size);
		m_Used = size;
	}

	public int ReadPos
	{
		get { return m_ReadPos; }
		// The setter is unchecked, so a bad position only fails at the next read.
		set { m_ReadPos = value; }
	}

	public int get_used_size()
	{
		return m_Used;
	}

	public byte[] ToArray()
	{
		byte[] result = new byte[m_Used];
		Buffer.BlockCopy(m_Buffer, 0, result, 0, m_Used);
		return result;
	}

	public void Patch(int value, int offset)
	{
		// This overwrites 4 bytes in place and leaves the used size unchanged. If offset + 4
		// passes the buffer end, the Span constructor throws.
		BitConverter.TryWriteBytes(new Span<byte>(m_Buffer, offset, 4), value);
	}

	private Span<byte> Grow(int count)
	{
		if (m_Used + count > m_Buffer.Length)
			Array.Resize(ref m_Buffer, Math.Max(m_Buffer.Length * 2, m_Used + count));
		Span<byte> span = new Span<byte>(m_Buffer, m_Used, count);
		m_Used += count;
		return span;
	}

	private ReadOnlySpan<byte> Take(int count)
	{
		// The check runs before ReadPos moves, so a failed read leaves the position where it was.
		if (m_ReadPos + count > m_Used)
			throw new IndexOutOfRangeException("Packet read past its end");
		ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(m_Buffer, m_ReadPos, count);
		m_ReadPos += count;
		return span;
	}

	public void WriteBool(bool v) { Grow(1)[0] = (byte)(v ? 1 : 0); }
	public void WriteByte(byte v) { Grow(1)[0] = v; }
	public void WriteInt8(sbyte v) { Grow(1)[0] = (byte)v; }
	public void WriteShort(short v) { BitConverter.TryWriteBytes(Grow(2), v); }
	public void WriteUshort(ushort v) { BitConverter.TryWriteBytes(Grow(2), v); }
	public void WriteInt(int v) { BitConverter.TryWriteBytes(Grow(4), v); }
	public void WriteUint(uint v) { BitConverter.TryWriteBytes(Grow(4), v); }
	public void WriteLong(long v) { BitConverter.TryWriteBytes(Grow(8), v); }
	public void WriteUint64(ulong v) { BitConverter.TryWriteBytes(Grow(8), v); }
	public void WriteFloat(float v) { BitConverter.TryWriteBytes(Grow(4), v); }

	public void WriteString(string v)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(v ?? "");
		// The prefix counts UTF-8 bytes, not characters, so "é" is written with length 2.
		WriteUshort((ushort)bytes.Length);
		bytes.CopyTo(Grow(bytes.Length));
	}

	public void WriteNatureTime(NatureTime v) { NatureTime.Write(this, v); }

	public bool ReadBool() { return Take(1)[0] != 0; }
	public byte ReadByte() { return Take(1)[0]; }
	public sbyte ReadInt8() { return (sbyte)Take(1)[0]; }
	public short ReadShort() { return BitConverter.ToInt16(Take(2)); }
	public ushort ReadUshort() { return BitConverter.ToUInt16(Take(2)); }
	public int ReadInt() { return BitConverter.ToInt32(Take(4)); }
	public uint ReadUint() { return BitConverter.ToUInt32(Take(4)); }
	public long ReadLong() { return BitConverter.ToInt64(Take(8)); }
	public ulong ReadUint64() { return BitConverter.ToUInt64(Take(8)); }
	public float ReadFloat() { return BitConverter.ToSingle(Take(4)); }

	public string ReadString()
	{
		int count = ReadUshort();
		return Encoding.UTF8.GetString(Take(count));
	}

	public NatureTime ReadNatureTime()
	{
		NatureTime v;
		NatureTime.Read(this, out v);
		return v;
	}
}
