/// <summary>
/// Identifies a message frame written by PacketWriter; Invalid marks a frame not yet begun.
/// </summary>
public enum RemoteMessage : byte
{
    Invalid = 0,
}
