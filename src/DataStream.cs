/*
 * Base for the stream readers; ConvertBytesEndian returns a reversed copy and leaves the caller's
 * array unchanged.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// データストリーム抽象クラス
/// </summary>
public abstract class DataStream
{

    /// <summary>
    /// コンストラクタ
    /// </summary>
    protected DataStream()
    {
    }

    protected byte[] ConvertBytesEndian(byte[] bytes)
    {
        byte[] buffer = new byte[bytes.Length];
        bytes.CopyTo(buffer, 0);
        Array.Reverse(buffer);
        return buffer;
    }
}
