using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class DataTests {

	private static readonly byte[] CHECK = Encoding.ASCII.GetBytes("123456789");

	[Fact]
	public void Crc32GivesTheStandardCheckValue() {
		Assert.Equal(0xCBF43926L, CRC32.GetValue(CHECK, CHECK.Length));
		Assert.Equal(0xCBF43926L, CRC32.GetValue(Encoding.ASCII.GetBytes("0123456789123456789"), 10, 9));
	}

	[Fact]
	public void Crc32UpdateInPartsEqualsOneShot() {
		CRC32 crc = new CRC32();
		crc.Update(CHECK, 0, 4);
		crc.Update(CHECK[4]);
		crc.Update(CHECK, 5, 4);
		Assert.Equal(CRC32.GetValue(CHECK, CHECK.Length), crc.GetValue());
		crc.Reset();
		crc.Update(CHECK, CHECK.Length);
		Assert.Equal(0xCBF43926L, crc.GetValue());
	}

	[Fact]
	public void Crc32RefusesEmptyOrOutOfRangeData() {
		Assert.Throws<ArgumentException>(() => CRC32.GetValue(new byte[0], 0));
		Assert.Throws<ArgumentException>(() => CRC32.GetValue(CHECK, 5, 9));
	}

	[Fact]
	public void DataInputStreamReadsBigEndianAndUtf8() {
		byte[] text = Encoding.UTF8.GetBytes("歯車");
		MemoryStream ms = new MemoryStream();
		ms.Write(new byte[] { 0x12, 0x34, 0xff, 0xff, 0xff, 0xfe, 0, 0, 0, 1, 0, 0, 0, 2, 1, 0, (byte)text.Length });
		ms.Write(text);
		ms.Position = 0;
		DataInputStream stream = new DataInputStream(ms);
		Assert.Equal(0x1234, stream.ReadShort(true));
		Assert.Equal(-2, stream.ReadInt(true));
		Assert.Equal(0x100000002L, stream.ReadLong(true));
		Assert.True(stream.ReadBoolean());
		Assert.Equal("歯車", stream.ReadUTF8(true));
		Assert.Equal(ms.Length, stream.Position);
	}

	[Fact]
	public void MasterDataIsCheckedAndDamageRefused() {
		DataManager dataManager = new DataManager();
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, dataManager.GetQuestIndexTable());
		byte[] bytes = Resources.Load<TextAsset>("Data/master").bytes;
		bytes[10] ^= 1;
		Assert.Throws<InvalidDataException>(() => dataManager.Load(bytes));
	}
}
