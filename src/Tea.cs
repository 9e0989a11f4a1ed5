/*
 * Encrypts a byte range with TEA: Key must be set first, its first 16 bytes becoming four
 * big-endian words; Encode then copies the range, pads it to whole 8-byte blocks and runs 32
 * rounds on each block on its own.
 */
using System;

/// <summary>
/// TEA加密: 32 rounds over 8-byte blocks (big-endian words), the data padded PKCS#7-style to
/// whole blocks.
/// </summary>
public class Tea
{
    private const uint DELTA = 0x9E3779B9;
    private uint[] m_key = new uint[4];

    public byte[] Key
    {
        set
        {
            for (int i = 0; i < 4; i++)
            {
                // A key shorter than 16 bytes throws here, as ToUInt reads past its end.
                m_key[i] = ToUInt(value, i * 4);
            }
        }
    }

    public byte[] Encode(byte[] data, int offset, int length)
    {
        // pad runs from 1 to 8, never 0: a length of 16 adds a full block of eight 8s, and a
        // length of 5 adds three 3s.
        int pad = 8 - length % 8;
        byte[] result = new byte[length + pad];
        Array.Copy(data, offset, result, 0, length);
        for (int i = length; i < result.Length; i++)
        {
            result[i] = (byte)pad;
        }
        for (int i = 0; i < result.Length; i += 8)
        {
            uint v0 = ToUInt(result, i), v1 = ToUInt(result, i + 4), sum = 0;
            for (int round = 0; round < 32; round++)
            {
                sum += DELTA;
                v0 += ((v1 << 4) + m_key[0]) ^ (v1 + sum) ^ ((v1 >> 5) + m_key[1]);
                v1 += ((v0 << 4) + m_key[2]) ^ (v0 + sum) ^ ((v0 >> 5) + m_key[3]);
            }
            FromUInt(v0, result, i);
            FromUInt(v1, result, i + 4);
        }
        return result;
    }

    private static uint ToUInt(byte[] b, int i)
    {
        return (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);
    }

    private static void FromUInt(uint v, byte[] b, int i)
    {
        b[i] = (byte)(v >> 24);
        b[i + 1] = (byte)(v >> 16);
        b[i + 2] = (byte)(v >> 8);
        b[i + 3] = (byte)v;
    }
}
