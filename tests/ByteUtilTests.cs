using System;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ByteUtilTests
{
	[Fact]
	public void ReadSignedIntMovesPastFourBytes()
	{
		byte[] bytes = new byte[6];
		BitConverter.GetBytes(-70000).CopyTo(bytes, 1);
		int index = 1;
		Assert.Equal(-70000, ByteUtil.ReadSignedInt(bytes, ref index));
		Assert.Equal(5, index);
	}

	[Fact]
	public void ReadUnsignedIntKeepsHighBit()
	{
		int index = 0;
		Assert.Equal(0x80000001u, ByteUtil.ReadUnsignedInt(BitConverter.GetBytes(0x80000001u), ref index));
		Assert.Equal(4, index);
	}

	[Fact]
	public void ReadShortsSignedAndUnsigned()
	{
		byte[] bytes = new byte[4];
		BitConverter.GetBytes((short)-2).CopyTo(bytes, 0);
		BitConverter.GetBytes((ushort)65534).CopyTo(bytes, 2);
		int index = 0;
		Assert.Equal(-2, ByteUtil.ReadSignedShort(bytes, ref index));
		Assert.Equal(65534u, ByteUtil.ReadUnsignedShort(bytes, ref index));
		Assert.Equal(4, index);
	}

	[Fact]
	public void ReadByteAndBoolean()
	{
		byte[] bytes = { 200, 0, 3 };
		int index = 0;
		Assert.Equal(200, ByteUtil.ReadUnsignedByte(bytes, ref index));
		Assert.False(ByteUtil.ReadBoolean(bytes, ref index));
		Assert.True(ByteUtil.ReadBoolean(bytes, ref index));
		Assert.Equal(3, index);
	}

	[Fact]
	public void ReadFloat()
	{
		int index = 0;
		Assert.Equal(1.5f, ByteUtil.ReadFloat(BitConverter.GetBytes(1.5f), ref index));
		Assert.Equal(4, index);
	}

	[Fact]
	public void ReadUTFByteTrimsPaddingButSkipsWholeField()
	{
		byte[] text = Encoding.UTF8.GetBytes("摩尔");
		byte[] bytes = new byte[10];
		text.CopyTo(bytes, 0);
		int index = 0;
		Assert.Equal("摩尔", ByteUtil.ReadUTFByte(bytes, 8, ref index));
		Assert.Equal(8, index);
		Assert.Equal("", ByteUtil.ReadUTFByte(bytes, 2, ref index));
	}

	[Fact]
	public void BitHelpers()
	{
		Assert.True(ByteUtil.GetBit(6, 1));
		Assert.False(ByteUtil.GetBit(6, 0));
		Assert.Equal(0x80000006u, ByteUtil.SetBit(6, 31, true));
		Assert.Equal(4u, ByteUtil.SetBit(6, 1, false));
		Assert.Equal(new[] { false, true, true, false }, ByteUtil.ToBitArray(6, 4));
	}
}
