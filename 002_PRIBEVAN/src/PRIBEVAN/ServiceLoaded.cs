/*
 * Packet data for service loading: one struct holds a total count, the other a single path plus a
 * path array.
 */
namespace PRIBEVAN
{
    public struct ServicesLoaded : IMessagePacketData
    {
        public int Total;
    }

    public struct ServiceLoaded : IMessagePacketData
    {
        public string Path;
        public string[] Paths;
    }
}
