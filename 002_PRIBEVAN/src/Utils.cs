using System;
using System.IO;
using System.Text;

/// <summary>
/// Simple utility class for utility methods
/// </summary>
public static class Utils
{
    /// <summary>
    /// Returns a UTF8 encoded string from a BinaryReader object
    /// </summary>
    public static string ReadCustomString(this BinaryReader reader)
    {
        // The prefix counts UTF-8 bytes, not characters.
        int count = (int)reader.ReadUInt32();
        byte[] buffer = reader.ReadBytes(count);
        return Encoding.UTF8.GetString(buffer);
    }

    /// <summary>
    /// Copies numBytes bytes in buffer-sized chunks. For example, a 4096-byte buffer and 10000
    /// bytes give reads of 4096, 4096 and 1808.
    /// </summary>
    public static void CopyToStream(Stream src, Stream dst, byte[] buffer, int numBytes)
    {
        while (numBytes > 0)
        {
            int count = Math.Min(buffer.Length, numBytes);
            int len = src.Read(buffer, 0, count);
            if (len <= 0)
                throw new EndOfStreamException();
            dst.Write(buffer, 0, len);
            numBytes -= len;
        }
    }
}
