/*
 * Builds one framed message at a time in memory and writes it to a stream. BeginMessage sets the
 * message id and empties the buffer, and the Write methods append little-endian values through
 * BinaryWriter. EndMessage then writes the frame and resets the id to Invalid.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class PacketWriter {
    private BinaryWriter writer;
    private MemoryStream packet;
    private RemoteMessage message;
    /// <summary>
    /// Scratch space handed to Utils.CopyToStream for copying the payload.
    /// </summary>
    private byte[] buffer = new byte[1024 * 128];

    public PacketWriter() {
        this.packet = new MemoryStream();
        this.writer = new BinaryWriter(packet);
        this.message = RemoteMessage.Invalid;
    }

    public void BeginMessage(RemoteMessage message) {
        this.message = message;
        packet.Position = 0;
        packet.SetLength(0);
    }

    public void EndMessage(Stream stream) {
        // Frame layout: one byte of message id, a four-byte little-endian payload length, then the
        // payload; for example, a 300-byte payload gives the length bytes 2C 01 00 00.
        stream.WriteByte((byte)message);
        uint length = (uint)packet.Length;
        stream.WriteByte((byte)(length & 0xFF));
        stream.WriteByte((byte)((length >> 8) & 0xFF));
        stream.WriteByte((byte)((length >> 16) & 0xFF));
        stream.WriteByte((byte)((length >> 24) & 0xFF));
        packet.Position = 0;
        Utils.CopyToStream(packet, stream, buffer, (int)packet.Length);
        message = RemoteMessage.Invalid;
    }

    public void Write(bool value) {
        writer.Write(value);
    }

    public void Write(int value) {
        writer.Write(value);
    }

    public void Write(uint value) {
        writer.Write(value);
    }

    public void Write(long value) {
        writer.Write(value);
    }

    public void Write(ulong value) {
        writer.Write(value);
    }

    public void Write(float value) {
        writer.Write(value);
    }

    public void Write(double value) {
        writer.Write(value);
    }

    /// <summary>
    /// Writes the raw bytes with no length prefix, so the reader must already know the count.
    /// </summary>
    public void Write(byte[] value) {
        writer.Write(value);
    }

    public void Write(string value) {
        // The prefix is the UTF-8 byte count that follows. A null string throws.
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        writer.Write((uint)bytes.Length);
        writer.Write(bytes);
    }
}
