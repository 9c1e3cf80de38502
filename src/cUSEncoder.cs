/*
 * Converts a string to Shift JIS bytes by mapping each big-endian UTF-16 code unit through
 * ToSJISString.GetCode.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

public static partial class cUSEncoder
{
    public partial class ToSJISString
    {
    }

    public static byte[] ToSJIS(string unicode_str)
    {
        byte[] bytes = System.Text.Encoding.BigEndianUnicode.GetBytes(unicode_str);
        System.Collections.Generic.List<byte> sjis = new System.Collections.Generic.List<byte>();

        for (int i = 0; i < bytes.Length; ++i)
        {
            ushort part1 = (ushort)(bytes[i] << 8);
            // The prefix increment consumes the second byte, so each pass reads one two-byte code
            // unit.
            part1 += bytes[++i];
            ushort part2 = ToSJISString.GetCode(part1);
            byte high = (byte)(part2 >> 8);
            byte low = (byte)(part2 & 0xff);

            // Only a high byte in 0x81–0x9F or 0xE0–0xEA keeps both bytes; otherwise only the low
            // byte is kept, so 0x0041 yields 0x41.
            if (high >= 0x81 && high <= 0x9f || high >= 0xe0 && high <= 0xea)
            {
                sjis.Add(high);
                sjis.Add(low);
            }
            else
            {
                sjis.Add(low);
            }
        }

        return sjis.ToArray();
    }
}
