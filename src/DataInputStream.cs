/*
 * Reads primitive values and length-prefixed UTF-8 strings from a MemoryStream through one
 * BinaryReader, so every Read call advances the same stream position that Position reports.
 * Multi-byte reads take raw bytes and convert them with BitConverter in host byte order, reversing
 * them first when convertBytesEndianFlg is true. On a little-endian host, that flag therefore
 * selects big-endian input.
 */
using UnityEngine;

using System;
using System.IO;
using System.Text;

/// <summary>
/// データ入力ストリームクラス
/// </summary>
public class DataInputStream : DataStream
{
    private BinaryReader binaryReader;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public DataInputStream(MemoryStream ms) : base()
    {
        binaryReader = new BinaryReader (ms, Encoding.UTF8);
    }

    public long Position {
        get { return binaryReader.BaseStream.Position; }
    }

    /// <summary>
    /// 1バイトが0以外ならtrueが得られるものと考えて簡単のために実装しています。
    /// よって、返し値は0か1。
    /// </summary>
    /// <returns>0か1</returns>
    public bool ReadBoolean()
    {
        return binaryReader.ReadBoolean();
    }

    /// <summary>
    /// 整数値が得られます。
    /// </summary>
    /// <returns>0から255。</returns>
    public byte ReadByte()
    {
        return binaryReader.ReadByte();
    }

    /// <summary>
    /// スレッドを実行しているCPUのリトルエンディアン順に応じた読み込み。
    /// </summary>
    /// <returns>The bytes.</returns>
    /// <param name="size">Size.</param>
    /// <param name="convertBytesEndianFlg">バイトオーダ変更フラグ</param>
    public byte[] ReadBytes(int size, bool convertBytesEndianFlg)
    {
        byte[] bytes = binaryReader.ReadBytes(size);

        return convertBytesEndianFlg ? ConvertBytesEndian(bytes) : bytes;
    }

    /// <summary>
    /// Reads two bytes: 0x12 0x34 with the flag true on a little-endian host gives 0x1234; if fewer
    /// than two bytes remain, ReadBytes returns a shorter array and BitConverter throws.
    /// </summary>
    public short ReadShort(bool convertBytesEndianFlg)
    {
        byte[] bytes = binaryReader.ReadBytes(2);
        return BitConverter.ToInt16((convertBytesEndianFlg ? ConvertBytesEndian(bytes) : bytes), 0);
    }

    public int ReadInt(bool convertBytesEndianFlg)
    {
        byte[] bytes = binaryReader.ReadBytes(4);
        return BitConverter.ToInt32((convertBytesEndianFlg ? ConvertBytesEndian(bytes) : bytes), 0);
    }

    public long ReadLong(bool convertBytesEndianFlg)
    {
        byte[] bytes = binaryReader.ReadBytes(8);
        return BitConverter.ToInt64((convertBytesEndianFlg ? ConvertBytesEndian(bytes) : bytes), 0);
    }

    /// <summary>
    /// ビッグエンディアン順に文字列を読み込む。
    /// </summary>
    /// <returns>The text.</returns>
    public string ReadUTF8(bool convertBytesEndianFlg)
    {
        // The length is an unsigned 16-bit prefix (0 to 65535).
        int length = (ushort)ReadShort(convertBytesEndianFlg);
        // The string takes exactly the prefixed number of bytes; a prefix of 0x00 0x05 (flag true,
        // little-endian host) decodes the next five bytes.
        return Encoding.UTF8.GetString(binaryReader.ReadBytes(length));
    }

    /// <summary>
    /// 後始末
    /// </summary>
    public void Close()
    {
        // BinaryReader.Close also closes the wrapped MemoryStream, so no further reads are
        // possible through it.
        binaryReader.Close();
    }
}
