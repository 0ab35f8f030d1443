/*
 * Computes the standard reflected CRC-32 (polynomial 0xEDB88320, with initial value and final XOR
 * both 0xFFFFFFFF), keeping every 32-bit value in a long so it never goes negative. A static
 * constructor fills a 256-entry lookup table that all instances share. Each instance keeps a
 * running crc32Value: Reset seeds it, the Update overloads fold bytes into it, and GetValue
 * finalizes it without changing it, so updates can continue afterwards. The static GetValue gives
 * the same result for one buffer in a single call; for example, ASCII "123456789" gives
 * 0xCBF43926.
 */
using System;

/**
 * CRC32クラス
 */
public class CRC32
{
    // '\xff'が符号付きの場合は、CRC32の計算が破綻する為、改めて定義を行っている。
    private const int UCHAR_MAX = 0xff;
    private const int CHAR_BIT = 8;

    // Creates a CRC32 table.
    private static long[] CRC_CRC32_TABLE;

    /// <summary>
    /// The running remainder, not yet inverted; only its low 32 bits are ever stored.
    /// </summary>
    private long crc32Value;

    static CRC32()
    {
        CRC_CRC32_TABLE = new long[256];
        for (int value = 0; value <= UCHAR_MAX; value++)
        {
            int j;
            long crc = value;
            // Each of the eight rounds shifts right by one bit and, when the bit dropped was 1,
            // XORs in the reflected polynomial.
            for (j = 0; j < CHAR_BIT; j++)
            {
                // crcを符号なし32bitで定義する為、論理積が0以外は正となる。
                if ((crc & 1) != 0)
                {
                    crc = (crc >> 1) ^ 0xedb88320;
                }
                else
                {
                    crc >>= 1;
                }
            }
            CRC_CRC32_TABLE[value] = crc & 0xffffffff;
        }
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CRC32()
    {
        // 初期化してる。
        // CRC32 Table初期化はstaticコンストラクタでやる。
        Reset();
    }

    /// <summary>
    /// CRCテーブルのリセット
    /// </summary>
    public void Reset()
    {
        crc32Value = 0xffffffff;
    }

    /// <summary>
    /// CRCテーブル更新
    /// </summary>
    /// <param name="data">更新するデータ</param>
    /// <param name="length">データの長さ</param>
    public void Update(byte[] data, int length)
    {
        // update(data, 0, length)と同じ
        Update(data, 0, length);
    }

    /// <summary>
    /// CRC32テーブル更新
    /// </summary>
    /// <param name="data">更新するデータ</param>
    /// <param name="offset">データの先頭位置</param>
    /// <param name="length">データの長さ</param>
    public void Update(byte[] data, int offset, int length)
    {
        int i, j;
        long crc;
        crc = crc32Value;
        j = offset;
        // For each byte, the low 8 bits of the running value XOR the data byte pick a table entry,
        // which is XORed into the value shifted right by 8; j starts at offset, so data[offset]
        // through data[offset+length-1] are read.
        for (i = 0; i < length; i++)
        {
            // CRC_CRC32_TABLE[((crc^(*data)) & 0xff)]
            // 式を二回に分けているのは、符号有りだと{CRC]^{data)が0以下になる可能性があるのでマスクを行っている。
            int tmp = (int)((crc & 0xff) ^ data[j]) & UCHAR_MAX;
            // ここでstaticで定義していたCRCのテーブルを参照してCRCを計算している。
            crc = (crc >> 8) ^ CRC_CRC32_TABLE[tmp];
            j++;
        }
        // crcは0x100000000以上になる可能性があるので、32bitでマスクする。
        crc32Value = crc & 0xffffffff;
    }

    /// <summary>
    /// crcを更新する。
    /// </summary>
    /// <param name="data">更新するdataの値</param>
    public void Update(int data)
    {
        // Folds in exactly one byte; because only the low 8 bits of data count, -1 and 255 give
        // the same result.
        long crc = crc32Value;
        // dataの値は0～255 (0x0～0xff)を想定しているので、dataは255でマスクをかける。
        data &= UCHAR_MAX;
        crc = (crc >> 8) ^ CRC_CRC32_TABLE[(int)(crc & 0xff) ^ data];
        // crcの計算結果は0x100000000以上になる可能性があるので32bitでマスクする。
        crc32Value = crc & 0xffffffff;
    }

    /// <summary>
    /// 計算したcrcの値を取得する。
    /// </summary>
    /// <returns>The value.</returns>
    public long GetValue()
    {
        // The final inversion turns the stored remainder into the published CRC; crc32Value itself
        // is left unchanged.
        return crc32Value ^ 0xffffffff;
    }

    public static long GetValue(byte[] data, int length)
    {
        return GetValue(data, 0, length);
    }

    /// <summary>
    /// Runs the same table loop over one range from a fresh all-ones start, independent of any
    /// instance; a null buffer, a zero length or a range ending past data.Length throws
    /// ArgumentException.
    /// </summary>
    public static long GetValue(byte[] data, int offset, int length)
    {
        // データが正しくない場合は例外を投げる。
        if (data == null || length == 0 || offset + length > data.Length)
        {
            throw new ArgumentException("Illigal argment");
        }
        int i;
        int j = offset;
        int tmp;

        // long型を32bitで表すのにはunsigned intで大丈夫。
        long crc = 0xffffffff;
        for (i = 0; i < length; i++)
        {
            tmp = (int)((crc & 0xff) ^ data[j]) & UCHAR_MAX;
            crc = (crc >> 8) ^ CRC_CRC32_TABLE[tmp];
            j++;
        }
        // crcの値が0xffffffffより大きくなる可能性があるので、32bitマスクしている。
        crc &= 0xffffffff;
        return crc ^ 0xffffffff;
    }
}
